// Namespaces of the tutorial code that the tutorial steps import without taking a class from
// them: declared here so that their using directives stand.
namespace NewTutorial { }
namespace TutorialLogic { }
