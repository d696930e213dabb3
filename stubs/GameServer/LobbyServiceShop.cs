// Stand-in server: the shop. Its rows are the server's own (the client has no shop table), of props in prop.xml:
//   at hall login: RpcGetShopItemBack(rows) and the VIP state "lvl,value,days" (RpcNotifyPersonInfo)
//   RpcShopBuy(shopId, buyCnt, timeIdx, moneyType) -> money, bag, RpcShopBuyBack(shopId, limit left, error)
namespace GameServer
{
    using System;
    using System.Collections.Generic;

    public static partial class LobbyService
    {
        public const int COIN_RMB = 3; // GAME_COIN_TYPE: 1 money, 3 diamonds

        // id, ui tab (12 props, 13 recharge), money types, prices, propId, least and most a buy, limit per account (-1
        // none), recharge diamonds (propEffectMoney)
        private static readonly object[][] SHOP =
        {
            new object[] { 1, 12, "1", "50", 5001, 1, 99, -1, 0 },
            new object[] { 2, 12, "1,3", "200,20", 7001, 1, 10, -1, 0 },
            new object[] { 3, 12, "3", "5", 14002, 1, 5, 5, 0 },
            new object[] { 4, 13, "3", "30", 19001, 1, 1, -1, 300 },
        };

        private static void HallDataShop(Peer peer)
        {
            Account a = peer.account;
            List<string> rows = new List<string>();
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            foreach (object[] s in SHOP)
            {
                // id~sellType~moneyType~sellPrice~propId~amount~amountMax~amountLimit~timeStart~timeEnd~serverTime~
                // propEffectValue~propEffectMoney~limitTime~sellStatus
                rows.Add(string.Join("~", s[0], s[1], s[2], s[3], s[4], s[5], s[6], LimitLeft(a, s), string.Empty, string.Empty,
                    now, 0, s[8], "0", 1));
            }
            peer.Send("RpcGetShopItemBack", string.Join("|", rows));
            peer.Send("RpcNotifyPersonInfo", false, false, -1, -1, a.VipLevel() + "," + a.recharged + ",0", string.Empty, -1);
        }

        private static int LimitLeft(Account a, object[] row)
        {
            int bought;
            a.shopBought.TryGetValue((int)row[0], out bought);
            return (int)row[7] < 0 ? -1 : (int)row[7] - bought;
        }

        /// <summary>A shop row's price in that money, 0 when it does not sell for it.</summary>
        public static int ShopPrice(int shopId, int moneyType)
        {
            object[] row = Array.Find(SHOP, s => (int)s[0] == shopId);
            string[] types = ((string)row[2]).Split(',');
            int i = Array.IndexOf(types, moneyType.ToString());
            return i < 0 ? 0 : int.Parse(((string)row[3]).Split(',')[i]);
        }

        // RpcShopBuy(shopId, buyCnt, timeIdx, moneyType): buyCnt pieces within the row's least and most, priced in the
        // chosen money, within the account's limit; the recharge rows are not sold for game money
        private static void RpcShopBuy(Peer peer, object[] args)
        {
            Account a = peer.account;
            int shopId = EconomyArg.Int(args, 0);
            int cnt = EconomyArg.Int(args, 1);
            int moneyType = EconomyArg.Int(args, 3);
            object[] row = Array.Find(SHOP, s => (int)s[0] == shopId);
            lock (a)
            {
                string error = string.Empty;
                int price = row == null || (int)row[1] == 13 ? 0 : ShopPrice(shopId, moneyType) * cnt;
                int left = row == null ? 0 : LimitLeft(a, row);
                if (price <= 0 || cnt < (int)row[5] || cnt > (int)row[6])
                {
                    error = "SELL_NO_SUPPORT";
                }
                else if (left >= 0 && cnt > left)
                {
                    error = "NO_TIME";
                }
                else if ((moneyType == COIN_RMB ? a.rmb : a.money) < price)
                {
                    error = moneyType == COIN_RMB ? "MONEY_COIN_RMB" : "MONEY_MONEY";
                }
                if (error.Length > 0)
                {
                    peer.Send("RpcShopBuyBack", shopId, left, error);
                    return;
                }
                if (moneyType == COIN_RMB)
                {
                    a.rmb -= price;
                }
                else
                {
                    a.money -= price;
                }
                int bought;
                a.shopBought.TryGetValue(shopId, out bought);
                a.shopBought[shopId] = bought + cnt;
                Item it = a.AddItem((int)row[4], cnt);
                SendMoney(peer, a);
                SendBag(peer, Changed(it, cnt));
                peer.Send("RpcShopBuyBack", shopId, LimitLeft(a, row), string.Empty);
            }
        }
    }
}
