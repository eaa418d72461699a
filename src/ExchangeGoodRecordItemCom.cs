/*
 * Shows one exchange record as a list row. SetExchangeData stores the record and fills the name,
 * price, time and cover image. A click opens a detail panel that is handed the same record.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeGoodRecordItemCom : MonoBehaviour
{
    private ExchangeRecord mExchangeRecord;

    public Text textName;
    public Text textPrice;
    public Text textTime;
    public Image imageIcon;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetExchangeData(ExchangeRecord exchangeRecord)
    {
        // The record is kept so that ClickShowDetail can pass it on later. RefreshUI skips a null
        // record, which leaves the row's texts as they were.
        mExchangeRecord = exchangeRecord;
        RefreshUI();
    }

    private void RefreshUI()
    {
        if (mExchangeRecord != null)
        {
            textName.text = mExchangeRecord.product.name;
            textPrice.text = mExchangeRecord.product.price.ToString();
            textTime.text = mExchangeRecord.createdTime;
            AsyncImageDownload.Instance.SetAsyncImage(mExchangeRecord.product.coverUrl, imageIcon, false);
        }
    }

    public void ClickShowDetail()
    {
        GameObject gameObject = UIManager.OpenUIPrefab("PanelExchangeDetail");
        if (gameObject != null)
        {
            // If the prefab fails to open, the record is not passed on and the click does nothing
            // more.
            gameObject.GetComponent<UIPanelExchangeDetail>().SetExchangeRecord(mExchangeRecord);
        }
    }
}
