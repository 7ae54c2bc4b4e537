// The game's namespace of its 2D helpers: NmMainFrameWork and its sample view import it and take
// nothing from it, so it is declared here for their using directives to stand.
namespace _2D { }
