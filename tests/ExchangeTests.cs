/*
 * Tests the gold-exchange shop end to end through its UI scripts: opening the shop, choosing an
 * item, filling in the address panel, confirming in the message panel, and reading the order
 * records. Each test starts from BuildScene and seeds the score through UserData or the HTTP
 * helpers. It then clicks as a player would, and calls Player.RunFrame wherever the next check
 * depends on Start, Update or a deferred Destroy having run. Panels are found by name through
 * Panel<T>, or as the newest child of the UI root through Top<T>.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExchangeTests : GameTest
{
    // The newest panel under the UI root (a closed detail stays there, hidden).
    private static T Top<T>() where T : Component
    {
        Transform r = UIManager.Instance.transform;
        // With no panel open, childCount - 1 is -1 and GetChild throws instead of returning null.
        return r.GetChild(r.childCount - 1).GetComponent<T>();
    }

    private static UIPanelDuiHuan OpenShop()
    {
        UIPanelDuiHuan shop = UIManager.OpenUIPrefab("PanelDuiHuan").GetComponent<UIPanelDuiHuan>();
        // One frame lets the shop's Start and first Update run before the caller reads its items.
        Player.RunFrame();
        return shop;
    }

    private static ShopItemCom Item(UIPanelDuiHuan shop, int i)
    {
        // Slots are read by position under rootTransContent. An index past the last slot throws.
        return shop.rootTransContent.GetChild(i).GetComponent<ShopItemCom>();
    }

    private static void SetAddress()
    {
        UserData.SetName("张三");
        UserData.SetPhone("13800000000");
        UserData.SetAddress("北京市");
    }

    [Fact]
    public void CoinOpensShopAndPlayerExchangesMallGoodAfterEnteringAddress()
    {
        GameObject root = BuildScene();
        UserData.AddTotalScore(1000);
        root.transform.Find("PanelMain/Coin").GetComponent<CoinCom>().ClickCoin();
        // Destroys requested during the click only take effect at the end of this frame.
        Player.RunFrame();
        Assert.Contains("TalkingData OnEvent Gold_exchange_click", Log);
        UIPanelDuiHuan shop = Panel<UIPanelDuiHuan>("PanelDuiHuan");
        Assert.Equal("1000", shop.textScore.text);
        Assert.Equal(new[] { "保温杯", "充电宝", "蓝牙耳机", "智能手机" },
            Enumerable.Range(0, shop.rootTransContent.childCount).Select(i => Item(shop, i).textName.text));
        ShopItemCom item = Item(shop, 0);
        Assert.Equal("500", item.textPrice.text);
        Assert.Equal("500毫升不锈钢保温杯", item.textDetail.text);
        Assert.NotNull(item.imageIcon.sprite);

        item.ClickItem();
        UIPanelDuiHuanDetail detail = Panel<UIPanelDuiHuanDetail>("PanelDuiHuanDetail");
        // With 1000 points against a price of 500, the detail offers the exchange button and hides
        // the refusal button.
        Assert.True(detail.gameObjectBtnDuiHuan.activeSelf);
        Assert.False(detail.gameObjectBtnCantDuiHuan.activeSelf);
        detail.ClickEditAddress();
        Player.RunFrame();
        UIPanelAddress address = Panel<UIPanelAddress>("PanelAddress");
        address.inputName.text = "张三";
        address.inputPhone.text = "13800000000";
        address.inputAddress.text = "北京市海淀区";
        address.ClickSave();
        Player.RunFrame();
        // ClickSave's close is deferred, so the address panel is gone only after the frame.
        Assert.Null(Panel<UIPanelAddress>("PanelAddress"));
        Assert.Equal(new[] { "张三", "13800000000", "北京市海淀区" },
            new[] { UserData.GetName(), UserData.GetPhone(), UserData.GetAddress() });
        Assert.Equal("收货人:张三\n手机号码:13800000000\n邮寄地址:北京市海淀区", detail.textOrderInfo.text);

        detail.ClickDuiHuan();
        Panel<UIMessage>("PanelMessage").ClickOK();
        Player.RunFrame();
        Assert.Contains("request url:https://api.mall.example/mall/order/submit" + System.Environment.NewLine, Log);
        // 1000 points minus the 500 price leaves 500.
        Assert.Equal(500, UserData.GetTotalScore());
        Assert.StartsWith("恭喜提交成功", Panel<UIMessage>("PanelMessage").textContent.text);
    }

    [Fact]
    public void DetailRefusesWithoutEnoughScoreOrAddressAndCancelSubmitsNothing()
    {
        BuildScene();
        UserData.AddTotalScore(1000);
        UIPanelDuiHuan shop = OpenShop();
        // Slot 1 is the power bank. The record test shows its price as 3000, which is more than
        // the 1000 points held, so the refusal button shows.
        Item(shop, 1).ClickItem();
        UIPanelDuiHuanDetail dear = Top<UIPanelDuiHuanDetail>();
        Assert.True(dear.gameObjectBtnCantDuiHuan.activeSelf);
        Assert.False(dear.gameObjectBtnDuiHuan.activeSelf);
        dear.ClickCantDuiHuan();
        Assert.Equal("金币不足", Top<UIHintMessage>().textContent.text);
        dear.ClickBack();
        Assert.False(dear.gameObject.activeSelf);

        // Address missing: a hint and no confirmation.
        UserData.SetName("张三");
        UserData.SetPhone("13800000000");
        Item(shop, 0).ClickItem();
        // A detail opened after the hidden one is the newer child, so Top returns the new panel.
        UIPanelDuiHuanDetail detail = Top<UIPanelDuiHuanDetail>();
        detail.ClickDuiHuan();
        Assert.Equal("请完善地址信息", Top<UIHintMessage>().textContent.text);
        Assert.Null(Panel<UIMessage>("PanelMessage"));

        // Cancelled confirmation: no order, score kept.
        UserData.SetAddress("北京市");
        detail.ClickDuiHuan();
        Panel<UIMessage>("PanelMessage").ClickCancel();
        Player.RunFrame();
        Assert.Null(Panel<UIMessage>("PanelMessage"));
        Assert.Equal(1000, UserData.GetTotalScore());

        shop.ClickHome();
        Player.RunFrame();
        Assert.Null(Panel<UIPanelDuiHuan>("PanelDuiHuan"));
    }

    [Fact]
    public void OnlineGoodIsExchangedForServerPoints()
    {
        BuildScene();
        UseConfig("ZhuangYuan");
        HttpConst.Login("exchange-online", null);
        HttpConst.AddBalanceV1("6010", 2000, 0, null);
        // The balance added on the server is already reflected in the local total score.
        Assert.Equal(2000, UserData.GetTotalScore());
        List<GoodEntity> goods = null;
        // goods is used right after this line. The test therefore relies on the callback running
        // before QueryGoodList returns; otherwise First throws on null.
        HttpConst.QueryGoodList(0, (s, q) => goods = q.list);

        UIPanelDuiHuan shop = OpenShop();
        ShopItemCom item = Item(shop, 0);
        // An online good is put into a locally built slot and redrawn through the online path.
        item.mGoodEntity = goods.First(g => g.id == "g2");
        item.RefreshUIOnline();
        Assert.Equal(new[] { "马克杯", "陶瓷马克杯", "1500" },
            new[] { item.textName.text, item.textDetail.text, item.textPrice.text });
        item.ClickItemOnline();
        UIPanelDuiHuanDetail detail = Panel<UIPanelDuiHuanDetail>("PanelDuiHuanDetail");
        Assert.Equal("马克杯", detail.textName.text);
        Assert.NotNull(detail.imageCorver.sprite);
        Assert.True(detail.gameObjectBtnDuiHuan.activeSelf);

        SetAddress();
        detail.ClickDuiHuanOnline();
        Panel<UIMessage>("PanelMessage").ClickOK();
        Player.RunFrame();
        // 2000 minus the 1500 price of the mug leaves 500.
        Assert.Equal(500, UserData.GetTotalScore());
        // The remaining 500 points are less than the 1500 price, so the detail switches to the
        // refusal button.
        Assert.True(detail.gameObjectBtnCantDuiHuan.activeSelf);
        Assert.StartsWith("恭喜提交成功", Panel<UIMessage>("PanelMessage").textContent.text);
    }

    [Fact]
    public void RecordsListThisDevicesOrdersAndDetailTellsDelivery()
    {
        BuildScene();
        UIPanelDuiHuan shop = OpenShop();
        shop.ClickGoodExchange();
        UIPanelDuiHuanResult result = Panel<UIPanelDuiHuanResult>("PanelDuiHuanResult");
        // Orders stay on the shared server for the run: the hint shows only while there are none.
        int n = result.rootTransContent.childCount;
        // The hint's visibility must agree with whether the list is empty, whatever n is.
        Assert.Equal(n == 0, result.textHint.gameObject.activeSelf);
        result.ClickHome();
        Player.RunFrame();

        // 3000 points exactly covers the power bank's price of 3000.
        UserData.AddTotalScore(3000);
        SetAddress();
        Item(shop, 1).ClickItem();
        Panel<UIPanelDuiHuanDetail>("PanelDuiHuanDetail").ClickDuiHuan();
        Panel<UIMessage>("PanelMessage").ClickOK();
        shop.ClickGoodExchange();
        result = Panel<UIPanelDuiHuanResult>("PanelDuiHuanResult");
        // The new order is appended after the n records that already existed, so it sits at index
        // n.
        Assert.Equal(n + 1, result.rootTransContent.childCount);
        Assert.False(result.textHint.gameObject.activeSelf);
        ExchangeGoodRecordItemCom record = result.rootTransContent.GetChild(n).GetComponent<ExchangeGoodRecordItemCom>();
        Assert.Equal("充电宝", record.textName.text);
        Assert.Equal("3000", record.textPrice.text);
        // createdTime is expected as a plain timestamp such as 2024-01-02 03:04:05.
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", record.textTime.text);
        Assert.NotNull(record.imageIcon.sprite);

        record.ClickShowDetail();
        UIPanelExchangeDetail detail = Panel<UIPanelExchangeDetail>("PanelExchangeDetail");
        Assert.Equal("充电宝", detail.textTitle.text);
        Assert.Equal("运费10元", detail.textExpressPrice.text);
        Assert.Equal("未发货", detail.textExpressInfo.text);
        detail.ClickBack();
        Player.RunFrame();

        // The same row is reused with a delivered status to check the other branch of the delivery
        // text.
        record.SetExchangeData(new ExchangeRecord { product = ShopProductList._instance.data[0], createdTime = "2024-01-02 03:04:05", status = ExchangeRecord.STATUS_DELIVERED });
        record.ClickShowDetail();
        Assert.Equal("已发货", Panel<UIPanelExchangeDetail>("PanelExchangeDetail").textExpressInfo.text);
    }
}
