/*
 * Exchange-history list that reloads every time it is enabled. OnEnable shows the empty hint,
 * requests the current user's order list and clones one ExchangeGoodRecordItemCom row per record.
 * OnDisable destroys those rows, so reopening the panel does not duplicate them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelDuiHuanResult : UIPanelBase
{
    public GameObject objShopItem;

    public Transform rootTransContent;

    public Text textHint;

    private GetExchangeRecordsResp mGetExchangeRecordsResp;

    /// <summary>
    /// Tracks the rows that CreateAllGrid spawns so OnDisable can destroy them.
    /// </summary>
    private List<GameObject> listItem = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        // The hint starts visible and is hidden only when a response arrives with at least one
        // record. An empty list or a non-empty ret therefore leaves it showing.
        textHint.gameObject.SetActive(true);

        string url = "https://api.mall.example/mall/order/list";
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", UserData.GetUserID());
        param.Add("ts", System.DateTime.Now);
        MyHttpClient.Get(url, param, (ret, response) =>
        {
            if (!ret.Equals(""))
            {
                return;
            }
            mGetExchangeRecordsResp = LitJson.JsonMapper.ToObject<GetExchangeRecordsResp>(response);
            if (mGetExchangeRecordsResp.data.Count > 0)
            {
                textHint.gameObject.SetActive(false);
            }

            CreateAllGrid();
        });
    }

    private void OnDisable()
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            GameObject.DestroyImmediate(listItem[i]);
        }
        listItem.Clear();
    }

    public void ClickHome()
    {
        CloseAndDestoryUI();
    }

    private void CreateAllGrid()
    {
        if (mGetExchangeRecordsResp != null)
        {
            for (int i = 0; i < mGetExchangeRecordsResp.data.Count; i++)
            {
                GameObject objNew = GameObject.Instantiate(objShopItem, rootTransContent);

                objNew.GetComponent<ExchangeGoodRecordItemCom>().SetExchangeData(mGetExchangeRecordsResp.data[i]);

                listItem.Add(objNew);
                objNew.SetActive(true);
            }
        }

    }
}
