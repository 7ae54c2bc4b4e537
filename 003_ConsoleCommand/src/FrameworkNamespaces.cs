// Namespaces of the game's framework libraries that files import without taking a class from
// them: declared here so that their using directives stand.
namespace TsLibs { }
namespace TsCommon { }
namespace TsBase { }
namespace TsGame { }
namespace TsSDKDefine { }
namespace TsXmlSerializer { }
namespace Teldetec.App { }
namespace Teldetec.Assets.goods.se_root.goods.Script { }
namespace Teldetec.Base { }
namespace Teldetec.EnumLinkTable { }
namespace Teldetec.FSM { }
namespace Teldetec.GambleGame { }
namespace Teldetec.MainMenu { }
namespace Teldetec.MissionBase { }
namespace Teldetec.Framework.IO { }
namespace Teldetec.Framework.Iview { }
namespace Teldetec.Framework.PacketProc { }
namespace Teldetec.Framework.Stage.Collections { }
namespace Teldetec.Framework.Stage.Sprites { }
