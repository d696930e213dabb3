/*
 * Reports guide completion and completed steps, and starts a quick single-player game on a map
 * with a PvP flag. GuideActiveCheck makes no server call and only hides every tip window.
 */
using JALMENO.Core;
using JALMENO.Rpc;
using JALMENO.UnityApi;

namespace JALMENO
{
    namespace RPC
    {
        public class GuideAction
        {
            public static void SendCompleteGuide(int guideID)
            {
                RpcNetwork.RPC("RpcGameGuideComplete", null, new object[] { guideID });
            }

            public static void SendCompleteGuideStep(int guideID, int step)
            {
                RpcNetwork.RPC("RpcGameGuideStepOK", null, new object[] { guideID, step });
            }

            
            public static void SendQuickStartPersonGame( int mapId, bool isPvp  )
            {
                RpcNetwork.RPC("RpcQuickStartPersonGame", null, new object[] { mapId, isPvp });
            }

            public static void GuideActiveCheck()
            {
                TipPopupWindowHelper.HideAllTipWindow();
            }
        }
    }
}
