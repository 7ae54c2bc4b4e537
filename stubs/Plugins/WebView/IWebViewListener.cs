// Stand-in for the web view plug-in's listener interface: the page asks the game whether a call
// (a URL it loads) is handled.
public interface IWebViewListener
{
    bool OnWebCall(string webCall);
}
