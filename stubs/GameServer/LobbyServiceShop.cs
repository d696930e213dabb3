// Stand-in server: the shop. Its rows are the server's own (the client has no shop table), of props in prop.xml: props,
// the month card, heroes (a hero's card, which opens the hero of hero_attr.xml) and equipment:
//   at hall login: RpcGetShopItemBack(rows) and the VIP state "lvl,value,days" (RpcNotifyPersonInfo)
//   RpcShopBuy(shopId, buyCnt, timeIdx, moneyType) -> money, bag (a hero: RpcOpenAvatorPush), RpcShopBuyBack(shopId,
//   limit left, error)
//   RpcShopBuyHeroEquip(heroShopId or hero, "shopId,...", moneyType, timeIdx): a hero not yet opened and equipment in one
//   payment -> money, bag, RpcOpenAvatorPush, RpcShopBuyHeroEquipBack("shopId,...", error)
namespace GameServer
{
    using System;
    using System.Collections.Generic;

    public static partial class LobbyService
    {
        public const int COIN_RMB = 3; // GAME_COIN_TYPE: 1 money, 3 diamonds
        private const int TAB_HERO = 1, TAB_EQUIPS = 9, TAB_PAY = 13; // SHOP_UI_TYPE

        // id, ui tab (1 heroes, 9 equipment, 12 props, 13 recharge), money types, prices, propId, least and most a buy,
        // limit per account (-1 none), recharge diamonds (propEffectMoney), the hero a hero card opens (propEffectValue)
        private static readonly object[][] SHOP =
        {
            new object[] { 1, 12, "1", "50", 5001, 1, 99, -1, 0, 0 },
            new object[] { 2, 12, "1,3", "200,20", 7001, 1, 10, -1, 0, 0 },
            new object[] { 3, 12, "3", "5", 14002, 1, 5, 5, 0, 0 },
            new object[] { 4, 13, "3", "30", 19001, 1, 1, -1, 300, 0 },
            new object[] { 5, 1, "1,3", "8000,80", 15001, 1, 1, 1, 0, 1 },
            new object[] { 6, 1, "1,3", "8000,80", 15002, 1, 1, 1, 0, 2 },
            new object[] { 7, 9, "1,3", "600,6", 1101, 1, 1, -1, 0, 0 },
            new object[] { 8, 9, "1,3", "500,5", 1104, 1, 1, -1, 0, 0 },
            new object[] { 9, 9, "1,3", "600,6", 1201, 1, 1, -1, 0, 0 },
            new object[] { 10, 9, "1,3", "500,5", 1204, 1, 1, -1, 0, 0 },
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
                    now, s[9], s[8], "0", 1));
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
                string error = BuyError(a, row, cnt, moneyType, 0);
                if (error.Length > 0)
                {
                    peer.Send("RpcShopBuyBack", shopId, row == null ? 0 : LimitLeft(a, row), error);
                    return;
                }
                Dictionary<Item, int> changed = new Dictionary<Item, int>();
                Pay(a, moneyType, ShopPrice(shopId, moneyType) * cnt);
                Give(peer, a, row, cnt, changed);
                SendMoney(peer, a);
                if (changed.Count > 0)
                {
                    SendBag(peer, changed);
                }
                peer.Send("RpcShopBuyBack", shopId, LimitLeft(a, row), string.Empty);
            }
        }

        // RpcShopBuyHeroEquip(heroShopId or hero, "shopId,...", moneyType, timeIdx): the hero row (when its hero is not open
        // yet) and the equipment rows, one of each, paid together in the chosen money
        private static void RpcShopBuyHeroEquip(Peer peer, object[] args)
        {
            Account a = peer.account;
            int moneyType = EconomyArg.Int(args, 2);
            object[] hero = Array.Find(SHOP, s => (int)s[0] == EconomyArg.Int(args, 0) && (int)s[1] == TAB_HERO);
            lock (a)
            {
                List<object[]> rows = new List<object[]>();
                if (hero != null && !a.Heroes().Contains((int)hero[9]))
                {
                    rows.Add(hero);
                }
                foreach (string id in Arg.Str(args, 1).Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    rows.Add(Array.Find(SHOP, s => s[0].ToString() == id && (int)s[1] == TAB_EQUIPS));
                }
                string error = rows.Count == 0 ? "SELL_NO_SUPPORT" : string.Empty;
                int total = 0;
                foreach (object[] row in rows)
                {
                    error = error.Length > 0 ? error : BuyError(a, row, 1, moneyType, total);
                    total += error.Length > 0 ? 0 : ShopPrice((int)row[0], moneyType);
                }
                if (error.Length > 0)
                {
                    peer.Send("RpcShopBuyHeroEquipBack", string.Empty, error);
                    return;
                }
                Dictionary<Item, int> changed = new Dictionary<Item, int>();
                Pay(a, moneyType, total);
                rows.ForEach(row => Give(peer, a, row, 1, changed));
                SendMoney(peer, a);
                if (changed.Count > 0)
                {
                    SendBag(peer, changed);
                }
                peer.Send("RpcShopBuyHeroEquipBack", string.Join(",", rows.ConvertAll(row => row[0])), string.Empty);
            }
        }

        // why cnt of a row cannot be bought in that money after spent of it ("" when it can): the row is not sold so (none,
        // a recharge row, no price in that money, a count outside the row's least and most, a hero already open), past the
        // account's limit, or more than the money held
        private static string BuyError(Account a, object[] row, int cnt, int moneyType, int spent)
        {
            int price = row == null || (int)row[1] == TAB_PAY ? 0 : ShopPrice((int)row[0], moneyType) * cnt;
            int left = row == null ? 0 : LimitLeft(a, row);
            if (price <= 0 || cnt < (int)row[5] || cnt > (int)row[6] || a.Heroes().Contains((int)row[9]))
            {
                return "SELL_NO_SUPPORT";
            }
            if (left >= 0 && cnt > left)
            {
                return "NO_TIME";
            }
            if ((moneyType == COIN_RMB ? a.rmb : a.money) < spent + price)
            {
                return moneyType == COIN_RMB ? "MONEY_COIN_RMB" : "MONEY_MONEY";
            }
            return string.Empty;
        }

        private static void Pay(Account a, int moneyType, int price)
        {
            if (moneyType == COIN_RMB)
            {
                a.rmb -= price;
            }
            else
            {
                a.money -= price;
            }
        }

        // what a bought row gives: a hero card opens its hero (RpcOpenAvatorPush(openAvator, its skills, showTip, hero, its
        // worn equipment)), another prop goes to the bag (changed)
        private static void Give(Peer peer, Account a, object[] row, int cnt, Dictionary<Item, int> changed)
        {
            int bought, hero = (int)row[9];
            a.shopBought.TryGetValue((int)row[0], out bought);
            a.shopBought[(int)row[0]] = bought + cnt;
            if (hero > 0)
            {
                string skills = a.OpenAvatar(hero);
                peer.Send("RpcOpenAvatorPush", a.openAvator, skills, false, hero.ToString(), a.WornRow(hero));
                return;
            }
            Item it = a.AddItem((int)row[4], cnt);
            int had;
            changed.TryGetValue(it, out had);
            changed[it] = had + cnt;
        }
    }
}
