/*
 * Detail view for one exchange record. SetExchangeRecord stores the record and immediately fills
 * the cover, texts, shipping price and delivery status. ClickBack closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelExchangeDetail : UIPanelBase
{
    private ExchangeRecord mExchangeRecord;

    public Image imageCover;
    public Text textTitle;
    public Text textDetail;
    public Text textPrice;
    public Text textExpressPrice;
    public Text textExchangeTime;
    public Text textExpressInfo;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    private void RefreshUI()
    {
        // No null check is made here, so the record and its product must be non-null when
        // SetExchangeRecord is called.
        AsyncImageDownload.Instance.SetAsyncImage(mExchangeRecord.product.coverUrlBig,imageCover);
        textTitle.text = mExchangeRecord.product.name;
        textDetail.text = mExchangeRecord.product.summary;
        textPrice.text = mExchangeRecord.product.price.ToString();
        textExpressPrice.text = string.Format("运费{0}元",mExchangeRecord.product.priceExpress.ToString());
        textExchangeTime.text = mExchangeRecord.createdTime;
        // Any status not equal to STATUS_DELIVERED gets the second label.
        textExpressInfo.text = ExchangeRecord.STATUS_DELIVERED.Equals(mExchangeRecord.status) ? "已发货" : "未发货";
    }

    public void SetExchangeRecord(ExchangeRecord exchangeRecord)
    {
        mExchangeRecord = exchangeRecord;
        RefreshUI();
    }

    public void ClickBack()
    {
        CloseAndDestoryUI();
    }
}
