// Namespaces of the game that files import without taking a class from them: declared here so
// that their using directives stand.
namespace _2D { }
namespace Core { }
namespace DataStructure { }
namespace DBDATA { }
namespace Debris { }
namespace Docker { }
namespace Functions { }
namespace GameStructType { }
namespace GUIDefine { }
namespace IGC { }
namespace JDefine { }
namespace JIT.Log { }
namespace Master_Server { }
namespace PacketStruct { }
namespace PublicInfo { }
namespace SERVICE { }
namespace Shared.Regulation { }
namespace StageDefine { }
namespace TownData { }
namespace UI.GuildStore { }
