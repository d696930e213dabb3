// The namespaces that the scripts import and that held nothing they still use (the lobby's libraries, proto
// packages, tools of other projects): declared here so that their using directives resolve. JALMENO is the
// project's own framework; its network classes are global, as their callers use them.
namespace GameProtocol { namespace PeakArena { } }
namespace JALMENO { namespace Rpc { } namespace Core { } namespace Lib { } namespace Net { } namespace UnityApi { } namespace Lobby { } namespace GUI { } namespace Manager { } namespace Effect { } }
namespace HLProto { }
namespace HLMSG { }
namespace ProtoBuf { }
namespace LibHsProtocal { }
namespace Com.Game.Data { }
namespace Net { }
namespace Lobby { }
namespace Utilities { }
namespace StoneAge { }
namespace GameLogic { }
namespace GameDefine { }
namespace Tables { }
namespace HL { namespace Util { } namespace UDPSender { } }
namespace Games.LogicObj { }
namespace GameLoader.Utils { }
namespace GameFramework { }
namespace GCGame.Table { }
namespace Effect { }
namespace com.nucleus.igo.client { }
namespace com.nucleus.h1.logic.core.dataloader.impls.parsers.player.showgeventtempl { }
namespace Utils { }
namespace UC { }
namespace RF_Action { }
namespace PCEvent { }
namespace ObjectPool { }
namespace Logic { }
namespace LogManagerBpsw { }
namespace LobbyTxt { }
namespace HeroFSM { }
namespace Game.LobbyModel.Item { }
namespace GUIPackage { }
namespace EventLogHelper { }
namespace DBEntity { }
namespace Config { }
namespace Common.ClientHandler { }

namespace Ghost.Utilities
{
    // the game's tips under the name that Room.cs calls them by
    public static class GameTip
    {
        public static string GetTip(string key) { return global::GameTip.GetTip(key); }
    }
}
