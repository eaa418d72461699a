/*
 * Renders one shop product row from either of two sources: a ShopItem, filled in by RefreshUI, or
 * a GoodEntity, filled in by RefreshUIOnline. The caller sets the matching public field and then
 * calls the matching refresh. The matching click method opens the same detail panel and hands it
 * that object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemCom : MonoBehaviour
{
    public Image imageIcon;
    public Text textName;
    public Text textDetail;
    public Text textPrice;
    /// <summary>
    /// Assigned by UIPanelDuiHuan just before it calls RefreshUI.
    /// </summary>
    public ShopItem mShopItem;

    /// <summary>
    /// Counterpart of mShopItem for the online path; only RefreshUIOnline and ClickItemOnline read
    /// it.
    /// </summary>
    public GoodEntity mGoodEntity;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClickItem()
    {
        GameObject gameObject=UIManager.OpenUIPrefab("PanelDuiHuanDetail");
        if (gameObject!=null)
        {
            gameObject.GetComponent<UIPanelDuiHuanDetail>().SetShopItem(mShopItem);
        }
    }

    public void ClickItemOnline()
    {
        GameObject gameObject = UIManager.OpenUIPrefab("PanelDuiHuanDetail");
        if (gameObject != null)
        {
            gameObject.GetComponent<UIPanelDuiHuanDetail>().SetGoodEntity(mGoodEntity);
        }
    }

    public void RefreshUI()
    {
        // With no item assigned, the row keeps whatever the prefab already showed.
        if (mShopItem!=null)
        {
            AsyncImageDownload.GetInstance().SetAsyncImage(mShopItem.coverUrl, imageIcon);
            textName.text = mShopItem.name;
            textDetail.text = mShopItem.summary;
            textPrice.text = mShopItem.price.ToString();
        }
    }

    public void RefreshUIOnline()
    {
        if (mGoodEntity != null)
        {
            AsyncImageDownload.GetInstance().SetAsyncImage(mGoodEntity.poster, imageIcon);
            textName.text = mGoodEntity.name;
            textDetail.text = mGoodEntity.desc;
            textPrice.text = mGoodEntity.price.ToString();
        }
    }
}
