/*
 * Shop list panel. On Start it fetches the goods list, stores it in the shared
 * ShopProductList._instance and clones one row per product under rootTransContent. Update rewrites
 * the score text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelDuiHuan : UIPanelBase
{
    public GameObject objShopItem;

    public Transform rootTransContent;

    public Text textScore;

    // Start is called before the first frame update
    void Start()
    {
        MyHttpClient.Get("https://api.mall.example/mall/goods/list",null,(ret, response) =>
        {
            // A non-empty ret is treated as an error, and the list is then never built.
            if (!ret.Equals(""))
            {
                return;
            }
            ShopProductList._instance = LitJson.JsonMapper.ToObject<ShopProductList>(response);
            CreateAllItem();
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (textScore)
        {
            textScore.text = MyUtility.getScoreString(UserData.GetTotalScore());
        }
    }

    public void ClickHome()
    {
        CloseAndDestoryUI();
    }

    public void ClickGoodExchange()
    {
        UIManager.OpenUIPrefab("PanelDuiHuanResult");
    }

    private void CreateAllItem()
    {
        for (int i = 0; i < ShopProductList._instance.data.Count; i++)
        {
            // Each clone is activated explicitly, so an inactive template still yields visible
            // rows.
            GameObject objNew = GameObject.Instantiate(objShopItem, rootTransContent);

            objNew.SetActive(true);

            ShopItemCom shopItemCom = objNew.GetComponent<ShopItemCom>();
            shopItemCom.mShopItem = ShopProductList._instance.data[i];
            shopItemCom.RefreshUI();
        }
    }
}
