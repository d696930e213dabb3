using System.Collections.Generic;
using JALMENO.RPC;
using UnityEngine;
using Xunit;

// J26, J27: the shop the server lists, purchases with gold and diamonds, and the recharge the billing stand-in leaves unpaid
public class ShopTests
{
    // J26: the prop tab lists the server's rows; a buy with gold and one with diamonds change money and bag; too few
    // diamonds stops the buy in the client; the hero tab lists the heroes and the one not open yet is bought in its buy
    // dialog; the equipment tab lists that hero's pieces and one is bought; a set of pieces is bought in one payment
    [Fact]
    public void ShopListsAndBuysWithGoldAndDiamonds()
    {
        // The account starts with 10 diamonds, and its gold is 5000, as the price theory's rows
        // show.
        EconomyTests.Enter("eco26", a => a.rmb = 10);
        ShopPropPanel shop = Placeholder.Create<ShopPropPanel>(null, p =>
        {
            // Each price label goes under its own node, the price group a prefab row has.
            Under(p.shopProp.sellPriceGold, "Gold");
            Under(p.shopProp.sellPriceRMB, "Rmb");
        });
        ShopBuy buy = Placeholder.Create<ShopBuy>(null, b =>
        {
            b.gameObject.AddComponent<BoxCollider>();
            foreach (GameObject button in new[] { b.addCnt, b.subCnt })
            {
                // A null node leaves the new object in place to be parented under the button right
                // after.
                Under(new GameObject("Label").AddComponent<UILabel>(), null).transform.parent = button.transform;
                Under(new GameObject("Sprite").AddComponent<UISprite>(), null).transform.parent = button.transform;
            }
            foreach (Component c in new Component[] { Under(b.rmb, "Rmb"), Under(b.money, "Money"), b.buyInput })
                c.gameObject.AddComponent<BoxCollider>();
            // The parents of the rmb and money labels are the coin choices clicked later.
            foreach (GameObject go in new[] { b.addCnt, b.subCnt, b.buyBtn, b.rmb.transform.parent.gameObject, b.money.transform.parent.gameObject })
                if (!go.GetComponent<Collider>()) go.AddComponent<BoxCollider>();
        });
        BuyResult result = Placeholder.Create<BuyResult>(null, r => r.gameObject.AddComponent<BoxCollider>());
        shop.OnOpenContent(null);
        Assert.True(World.Until(() => shop.contentGrid.transform.childCount == 3));
        Assert.Equal("50", Row(shop, 5001).sellPriceGold.text);
        Assert.Equal("20", Row(shop, 7001).sellPriceRMB.text);
        World.Step(0.1f);

        Row(shop, 5001).buyBtn.SendMessage("OnClick");
        Assert.Equal("生命药水", buy.propName.text);
        buy.buyBtn.SendMessage("OnClick");
        // The result label is set only after money and bag change.
        Assert.True(World.Until(() => result.propName.text == "【生命药水】"));   // the buy's answer, after money and bag
        // 5000 gold less one potion at 50 leaves 4950.
        Assert.Equal(4950, EconomyTests.Money());
        Assert.Equal(6, PacketItemHelper.GetItemAllCnt(5001));

        Row(shop, 7001).buyBtn.SendMessage("OnClick");                       // 20 diamonds, 10 held
        buy.buyBtn.SendMessage("OnClick");
        // 20 diamonds exceed the 10 held, so the client stops the buy and shows this tip.
        Assert.Contains("NO_MORE:MONEY_COIN_RMB", EconomyTests.Tips());
        Row(shop, 14002).buyBtn.SendMessage("OnClick");                      // 5 diamonds
        buy.buyBtn.SendMessage("OnClick");
        Assert.True(World.Until(() => PacketItemHelper.GetItemAllCnt(14002) == 1));
        // 10 diamonds less 5 leaves 5.
        Assert.Equal(5, EconomyTests.Money(GameValueDefine.GAME_COIN_TYPE.COIN_RMB));
        Assert.Equal(3, PacketItemHelper.GetItemAllCnt(7001));
        Assert.Equal(4, ShopItemHelper.GetGameShopItem(3).amountLimit);      // 5 a player, 1 bought

        // The GM command sets the diamonds to 100 for the hero buy.
        SystemAction.SendGMCommond("rmb", "100");
        Assert.True(World.Until(() => EconomyTests.Money(GameValueDefine.GAME_COIN_TYPE.COIN_RMB) == 100));
        if (CharactarSwitch.Instance(true) == null) Placeholder.Create<CharactarSwitch>();   // the lobby's 3D hero view
        ShopHeroPanel heroes = Placeholder.Create<ShopHeroPanel>(null, p =>
        {
            foreach (string part in new[] { "Side", "BG" }) new GameObject(part).AddComponent<UISprite>().transform.parent = p.buyBtn.transform;
            new GameObject("Label").AddComponent<UILabel>().transform.parent = p.buyBtn.transform;
            p.buyBtn.AddComponent<BoxCollider>();
            p.skills = new[] { SkillIcon(p.transform), SkillIcon(p.transform) };
        });
        heroes.OnOpenContent(null);
        Assert.True(World.Until(() => heroes.contentGrid.transform.childCount == 2));
        Assert.Equal("伊拉塔", heroes.heroName.text);                           // the first row's hero, not open yet
        heroes.buyBtn.SendMessage("OnClick");
        // 100 less 80 leaves the 20 checked below.
        buy.buyBtn.SendMessage("OnClick");                                   // 80 diamonds
        Assert.True(World.Until(() => result.propName.text == "【伊拉塔英雄卡】"));
        Assert.True(UserDataHelper.GetPrivateUserData().openAvator.ContainsKey(StaticData.RoleAct.CannonMan));
        Assert.Equal(20, EconomyTests.Money(GameValueDefine.GAME_COIN_TYPE.COIN_RMB));

        ShopHeroEquipPanel equips = Placeholder.Create<ShopHeroEquipPanel>(null, p =>
        {
            Under(p.shopProp.sellPriceGold, "Gold");
            Under(p.shopProp.sellPriceRMB, "Rmb");
        });
        equips.LoadEquips(StaticData.RoleAct.CannonMan);
        Assert.True(World.Until(() => equips.contentGrid.transform.childCount == 2));   // its weapon and breastplate
        // Rows are named by prop id.
        equips.contentGrid.transform.Find("1101").GetComponent<ShopProp>().buyBtn.SendMessage("OnClick");
        buy.money.transform.parent.gameObject.SendMessage("OnClick");       // gold
        buy.buyBtn.SendMessage("OnClick");
        Assert.True(World.Until(() => PacketItemHelper.GetItemAllCnt(1101) == 1));
        // The piece costs 600 gold on top of the earlier 50.
        Assert.Equal(4950 - 600, EconomyTests.Money());

        BuyEquip set = Placeholder.Create<BuyEquip>(null, b =>
        {
            new GameObject("Mask").transform.parent = b.timeSelect.transform;
            foreach (GameObject button in new[] { b.buyBtn, b.cancelBtn, b.timeSelect }) button.AddComponent<BoxCollider>();
        });
        // The set window's pick is read as a sprite named by the prop id.
        EquipGroupWnd.selectEquipCache[0] = new GameObject("1204").AddComponent<UISprite>();   // the set window's pick
        set.BuyIt(StaticData.RoleAct.CrossbowBoy, 6);
        set.buyBtn.SendMessage("OnClick");                                   // gold, as its check box is
        Assert.True(EconomyTests.WaitTip("BUY_SUCC"));
        Assert.Equal(1, PacketItemHelper.GetItemAllCnt(1204));
        // The set costs another 500 gold.
        Assert.Equal(4950 - 600 - 500, EconomyTests.Money());
        EconomyTests.Done(shop, buy, result, heroes, equips, set);
        Object.Destroy(new GameObject("ClearResoures").AddComponent<ClearResoures>().gameObject);   // the hero bought, out
    }

    // a skill icon of the hero tab, under its button with the button's "Select" mark
    static UITexture SkillIcon(Transform panel)
    {
        GameObject button = new GameObject("Skill");
        button.transform.parent = panel;
        new GameObject("Select").transform.parent = button.transform;
        UITexture icon = new GameObject("Icon").AddComponent<UITexture>();
        icon.transform.parent = button.transform;
        return icon;
    }

    static ShopProp Row(ShopPropPanel shop, int propId)
    {
        // Shop rows are named by their prop id.
        return shop.contentGrid.transform.Find(propId.ToString()).GetComponent<ShopProp>();
    }

    // a label moved under a node of its own (a prefab's price or button group)
    static T Under<T>(T c, string node) where T : Component
    {
        // A null node leaves the component where it is.
        if (node != null)
        {
            Transform parent = c.transform.parent;
            GameObject group = new GameObject(node);
            group.transform.parent = parent;
            c.transform.parent = group.transform;
        }
        return c;
    }

    // the server charges the row's price in the chosen money times the count, within the row's count and the money held
    [Theory]
    [InlineData(1, 3, GameValueDefine.GAME_COIN_TYPE.MONEY, 100, 4850, 100, "")]
    [InlineData(2, 2, GameValueDefine.GAME_COIN_TYPE.COIN_RMB, 100, 5000, 60, "")]
    [InlineData(2, 1, GameValueDefine.GAME_COIN_TYPE.COIN_RMB, 10, 5000, 10, "MONEY_COIN_RMB")]
    [InlineData(3, 6, GameValueDefine.GAME_COIN_TYPE.COIN_RMB, 100, 5000, 100, "SELL_NO_SUPPORT")]
    [InlineData(1, 1, GameValueDefine.GAME_COIN_TYPE.COIN_RMB, 100, 5000, 100, "SELL_NO_SUPPORT")]
    public void ShopPriceRule(int shopId, int count, GameValueDefine.GAME_COIN_TYPE coin, int rmb, int moneyAfter, int rmbAfter, string error)
    {
        // The account name is built from the row's values, so no two rows share an account.
        EconomyTests.Enter("eco26r" + shopId + count + rmb + coin, a => a.rmb = rmb);
        int items = PacketItemHelper.GetItemAllCnt(ShopItemHelper.GetGameShopItem(shopId).propId);
        GameShopAction.SendBuy(shopId, count.ToString(), 0, coin);
        List<string> tips = new List<string>();
        Assert.True(World.Until(() =>
        {
            // Tips are gathered over every poll, so a tip seen on any poll counts.
            tips.AddRange(EconomyTests.Tips());
            // A success is waited for as bag growth and a refusal as its tip, so money and bag are
            // read only after the server answered.
            return error.Length > 0 ? tips.Exists(t => t.StartsWith(error)) : PacketItemHelper.GetItemAllCnt(ShopItemHelper.GetGameShopItem(shopId).propId) > items;
        }));
        Assert.Equal(moneyAfter, EconomyTests.Money());
        Assert.Equal(rmbAfter, EconomyTests.Money(GameValueDefine.GAME_COIN_TYPE.COIN_RMB));
        // Only a buy that succeeds grows the bag, by the count bought. Row 1 at 3 gives 4850 gold,
        // 50 each. Row 2 at 2 gives 60 diamonds, 20 each.
        Assert.Equal(items + (error.Length > 0 ? 0 : count), PacketItemHelper.GetItemAllCnt(ShopItemHelper.GetGameShopItem(shopId).propId));
    }

    // J27: the recharge tab, opened first after the login, lists the month card, buyable as none is held; paying goes
    // through the channel SDK's stand-in, which leaves it unpaid: the order is logged as requested and no diamonds arrive
    [Fact]
    public void RechargeStaysUnpaid()
    {
        EconomyTests.Enter("eco27");
        // The template's buy button is hidden, so the row showing it below comes from the panel.
        ShopPayPanel pay = Placeholder.Create<ShopPayPanel>(null, p => p.shopPay.buyBtn.SetActive(false));
        pay.OnOpenContent(null);
        Assert.True(World.Until(() => pay.contentGrid.transform.childCount == 1));
        ShopPay card = pay.contentGrid.transform.GetChild(0).GetComponent<ShopPay>();
        Assert.Equal("月卡", card.title.text);
        Assert.Equal("30", card.mny.text);
        Assert.True(card.buyBtn.activeSelf);                                 // no month card held: it can be bought
        World.Step(0.1f);

        bool platform = GlobalData.g_startPlatform;
        ServerListInfo server = ServerConfig.Instance.selectServerListInfo;
        // The platform flag and server choice are restored in finally, so a failing assert leaves
        // no state for later tests.
        try
        {
            GlobalData.g_startPlatform = true;
            // A server choice must exist for the order to be made.
            ServerConfig.Instance.selectServerListInfo = server ?? new ServerListInfo { serverName = "Local" };
            // The first click finds no order set, so the pay view is cancelled and only the tip
            // shows.
            card.buyBtn.SendMessage("OnClick");                              // the pay view is cancelled
            Assert.True(pay.payTip.activeSelf);
            // This sets the order the next pay gives back.
            PlatformPlugin.SetNextPayOrderForTests("order27", 4, "test");
            card.buyBtn.SendMessage("OnClick");                              // an order is made, still unpaid
        }
        finally
        {
            GlobalData.g_startPlatform = platform;
            ServerConfig.Instance.selectServerListInfo = server;
        }
        Assert.Contains("OnChargeRequest order27 月卡 30 CNY 300 test", TalkingDataGA.Records);
        // The step gives any diamonds the time to arrive, yet neither client nor server holds any.
        World.Step(0.5f);
        Assert.Equal(0, EconomyTests.Money(GameValueDefine.GAME_COIN_TYPE.COIN_RMB));
        Assert.Equal(0, EconomyTests.Server("eco27").rmb);
        EconomyTests.Done(pay);
    }
}
