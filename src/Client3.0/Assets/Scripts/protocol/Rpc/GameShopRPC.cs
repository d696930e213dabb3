/*
 * Loads the shop item list from the server, sends purchase requests, and applies purchase replies
 * to ShopItemHelper with tips. After a normal purchase reply the wait tip and mask collider are
 * closed whether the purchase succeeded or failed. The hero equipment reply updates each listed
 * shop id and shows a success or error tip.
 */
using System;

using JALMENO.Core;
using JALMENO.Rpc;
using JALMENO.UnityApi;


namespace JALMENO
{
    namespace RPC
    {
        public class GameShopAction
        {
            [RPCClient]
            static void RpcGetShopItemBack(string shopStrs)
            {
                // Items are separated by '|' and fields by '~'. Each item needs at least 15
                // fields, and fields 0, 1, 4 to 7, 11, 12 and 14 must parse as int, otherwise
                // int.Parse throws and the remaining items are not loaded.
                string[] totalItems = StringUtil.Split(shopStrs, '|', true);

                foreach (string itemStr in totalItems)
                {
                    string[] perItem = StringUtil.Split(itemStr, '~', false);
                    ShopItemHelper.InitGameShopItem(
                            int.Parse(perItem[0]),
                            int.Parse(perItem[1]),
                            perItem[2],
                            perItem[3],
                            int.Parse(perItem[4]),
                            int.Parse(perItem[5]),
                            int.Parse(perItem[6]),
                            int.Parse(perItem[7]),
                            perItem[8],
                            perItem[9],
                            perItem[10],
                            int.Parse(perItem[11]),
                            int.Parse(perItem[12]),
                            perItem[13],
                            int.Parse(perItem[14])
                        );
                }
            }

            public static void SendBuy(int shopId, string buyCnt, int timeIdx, GameValueDefine.GAME_COIN_TYPE moneyType)
            {
                RpcNetwork.RPC("RpcShopBuy", null, new object[] { shopId, buyCnt, timeIdx, moneyType });
            }
            [RPCClient]
            static void RpcShopBuyBack(int shopId, int subCnt, string error)
            {
                // An empty error string means success. The shop item is then updated with subCnt
                // and BUY_RESULT carries its id.
                if (string.IsNullOrEmpty(error))
                {
                    ShopItemHelper.ChangeShopItem(shopId, subCnt);
                    WindowHelper.SendNotifyEvent(GameEnum.SHOP_EVENT.BUY_RESULT, null, shopId);
                }
                else
                {
                    PopupTipInfoMsg.SetMsg(error, 0f);
                }

                // These run on both paths so the wait tip and mask collider are closed after every
                // normal purchase reply.
                WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP_NO_TIME, null, false);
                WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_COLLIDER, null, false);
            }
            //buy hero equip
            public static void SendBuyHeroEquip(int heroShopId, string buyEquips, GameValueDefine.GAME_COIN_TYPE moneyType, int timeIdx)
            {
                RpcNetwork.RPC("RpcShopBuyHeroEquip", null, new object[] { heroShopId, buyEquips, moneyType, timeIdx });
            }
            [RPCClient]
            static void RpcShopBuyHeroEquipBack(string shopIds, string error)
            {
                if (string.IsNullOrEmpty(error))
                {
                    // Ids arrive comma-separated, for example "3,7" updates shop items 3 and 7
                    // through the single-argument ChangeShopItem.
                    int[] shopIdArr = StringUtil.toInt(StringUtil.Split(shopIds, ',', true));
                    foreach (int shopId in shopIdArr)
                    {
                        ShopItemHelper.ChangeShopItem(shopId);
                    }
                    PopupTipInfoMsg.SetMsg("BUY_SUCC", 0f);
                }
                else
                {
                    PopupTipInfoMsg.SetMsg(error, 0f);
                }
            }

            [RPCClient]
            static void RpcShopBuyTip(string name, string tipCode)
            {
                PopupTipInfoMsg.SetMsg("%s: " + name, "%s", tipCode, 0f);
            }
        }
    }
}
