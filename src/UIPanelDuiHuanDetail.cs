/*
 * Detail panel for one product, filled either from a ShopItem (SetShopItem, submitted by
 * ClickDuiHuan) or from a GoodEntity (SetGoodEntity, submitted by ClickDuiHuanOnline). Each setter
 * writes the texts and cover, then shows exactly one of two buttons depending on whether the total
 * score reaches the price. Update rebuilds the order-info text every frame from the stored name,
 * phone and address. Both submit paths stop until all three fields are filled, ask for
 * confirmation, send the request, and run the button check again afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelDuiHuanDetail : UIPanelBase
{
    /// <summary>
    /// Set only by SetShopItem. CanDuiHuan and ClickDuiHuan read it, so those two belong to the
    /// ShopItem path.
    /// </summary>
    private ShopItem mShopItem;

    /// <summary>
    /// Set only by SetGoodEntity. CheckShowBtn reads it, so it must be set before that check runs.
    /// </summary>
    private GoodEntity mGoodEntity;

    private GoodTransEntity mGoodTransEntity;

    public Text textName;
    public Text textSummary;
    public Text textDetail;
    public Image imageCorver;
    public Text textPrice;
    public Text textPriceExpress;

    public Text textOrderInfo;

    public GameObject gameObjectBtnDuiHuan;

    public GameObject gameObjectBtnCantDuiHuan;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Because this runs every frame, edits made in the address panel appear without any
        // refresh call. Empty fields are left out; for example, a phone with no name gives a
        // string that starts with a newline.
        string str = "";
        if (!string.IsNullOrEmpty(UserData.GetName()))
        {
            str += "收货人:"+ UserData.GetName();
        }

        if (!string.IsNullOrEmpty(UserData.GetPhone()))
        {
            str += "\n手机号码:"+ UserData.GetPhone();
        }

        if (!string.IsNullOrEmpty(UserData.GetAddress()))
        {
            str += "\n邮寄地址:"+ UserData.GetAddress();
        }

        textOrderInfo.text = str;
    }

    /// <summary>
    /// The comparison is &gt;=, so a score equal to the price (500 against 500) counts as enough.
    /// </summary>
    public bool CanDuiHuan()
    {
        if (UserData.GetTotalScore()>=mShopItem.price)
        {
            return true;
        }
        return false;
    }

    public void ClickBack()
    {
        UIManager.CloseUI(this.gameObject);
    }

    public void SetShopItem(ShopItem shopItem)
    {
        mShopItem = shopItem;
        textName.text = mShopItem.name;
        textSummary.text = mShopItem.summary;
        textDetail.text = mShopItem.detail;
        textPrice.text = mShopItem.price.ToString();
        textPriceExpress.text = mShopItem.priceExpress.ToString();
        // This placeholder lasts at most until the next Update, which replaces it with the stored
        // contact fields.
        textOrderInfo.text = "暂时没有";
        AsyncImageDownload.GetInstance().SetAsyncImage(mShopItem.coverUrlBig,imageCorver);
        
        if (CanDuiHuan())
        {
            gameObjectBtnDuiHuan.SetActive(true);
            gameObjectBtnCantDuiHuan.SetActive(false);
        }else{
            gameObjectBtnDuiHuan.SetActive(false);
            gameObjectBtnCantDuiHuan.SetActive(true);
        }
    }


    public void SetGoodEntity(GoodEntity goodEntity)
    {
        mGoodEntity = goodEntity;
        textName.text = mGoodEntity.name;
        textSummary.text = mGoodEntity.desc;
        textDetail.text = mGoodEntity.detail;
        textPrice.text = mGoodEntity.price.ToString();
        // A fixed shipping label is used here instead of a price field.
        textPriceExpress.text = "运费0元";
        textOrderInfo.text = "暂时没有";
        AsyncImageDownload.GetInstance().SetAsyncImage(mGoodEntity.posterBig, imageCorver);

        CheckShowBtn();
    }

    public void CheckShowBtn()
    {
        if (UserData.GetTotalScore() >= mGoodEntity.price)
        {
            gameObjectBtnDuiHuan.SetActive(true);
            gameObjectBtnCantDuiHuan.SetActive(false);
        }
        else
        {
            gameObjectBtnDuiHuan.SetActive(false);
            gameObjectBtnCantDuiHuan.SetActive(true);
        }
    }

    public void ClickDuiHuan()
    {
        if (string.IsNullOrEmpty(UserData.GetName()) ||
            string.IsNullOrEmpty(UserData.GetPhone()) ||
            string.IsNullOrEmpty(UserData.GetAddress()))
        {
            UIHintMessage.Show("请完善地址信息",1.2f);
            return;
        }


        // The order is submitted only inside this confirmation callback, and only when the OK
        // action is chosen.
        UIMessage.ShowMiddle("提示", "确认提交", (act) =>
        {
            if (act==UIMessage.OK)
            {
                string url = "https://api.mall.example/mall/order/submit";
                Dictionary<string, object> param = new Dictionary<string, object>();
                // The user id sent is the device identifier with its hyphens removed.
                param.Add("userId",SystemInfo.deviceUniqueIdentifier.Replace("-",""));
                param.Add("productId",mShopItem.id.ToString());
                param.Add("name",UserData.GetName());
                param.Add("phone",UserData.GetPhone());
                param.Add("address",UserData.GetAddress());
                MyHttpClient.Post(url,param,(ret,response)=>
                {
                    SubmitExchangeGoodsResp resp = LitJson.JsonMapper.ToObject<SubmitExchangeGoodsResp>(response);

                    Debug.Log("response:" + response);
                    Debug.Log(resp);

                    // Score is deducted locally only when the response parses and reports flag
                    // true and code 0. Any other result deducts nothing.
                    if (resp != null && resp.flag && resp.code==0)
                    {
                        UserData.RemoveTotalScore(mShopItem.price);
                        UIMessage.ShowMiddle("提示", "恭喜提交成功.\n可在兑换列表查询兑换进度",null,false,300,"确定");
                    }
                    else
                    {
                        UIHintMessage.Show("提交失败", 1.2f);
                    }

                    // This runs after both outcomes so the buttons reflect the score after any
                    // deduction.
                    if (CanDuiHuan())
                    {
                        gameObjectBtnDuiHuan.SetActive(true);
                        gameObjectBtnCantDuiHuan.SetActive(false);
                    }
                    else
                    {
                        gameObjectBtnDuiHuan.SetActive(false);
                        gameObjectBtnCantDuiHuan.SetActive(true);
                    }
                });
            }
        }, true, 300, "确定");
    }

    public void ClickDuiHuanOnline()
    {
        if (string.IsNullOrEmpty(UserData.GetName()) ||
            string.IsNullOrEmpty(UserData.GetPhone()) ||
            string.IsNullOrEmpty(UserData.GetAddress()))
        {
            UIHintMessage.Show("请完善地址信息", 1.2f);
            return;
        }

        UIMessage.ShowMiddle("提示", "确认提交", (act) =>
        {
            if (act == UIMessage.OK)
            {
                // Unlike the ShopItem path, no score is deducted here. Instead the balance is
                // queried again and CheckShowBtn runs in that callback.
                HttpConst.TransGood(mGoodEntity.id, UserData.GetName(), UserData.GetPhone(), 1, UserData.GetAddress(), (status, transEntity) => {
                    mGoodTransEntity = transEntity;

                    HttpConst.QueryBalance((s, s1) => {
                        CheckShowBtn();
                    }); 

                    UIMessage.ShowMiddle("提示", "恭喜提交成功.\n可在兑换列表查询兑换进度", null, false, 300, "确定");
                });
            }
        }, true, 300, "确定");
    }

    public void ClickCantDuiHuan()
    {
        UIHintMessage.Show("金币不足", 2);
    }

    public void ClickEditAddress()
    {
        UIManager.OpenUIPrefab("PanelAddress");
    }

    
}
