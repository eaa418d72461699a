/*
 * Red-packet panel that picks a random amount in Awake and shows it. On open, it closes itself and
 * passes the same amount to the multi-get panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelNewReward : UIPanelBase
{
    public int numReward;

    public Text textReward;

    private void Awake()
    {
        // Integer Random.Range excludes its upper bound, so the amount runs from 400 to 500
        // inclusive.
        numReward = Random.Range(400, 501);
        textReward.text = string.Format("{0}<size=80>元</size>",MyUtility.getMoneyStringWithoutYuan(numReward));
    }

    // Start is called before the first frame update
    void Start()
    {
        TalkingDataAPI.getInstance().SendEvent(Events.Red_display, 1);
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    public void ClickOpen()
    {
        TalkingDataAPI.getInstance().SendEvent(Events.Red_display_button, 1);

        CloseAndDestoryUI();
        var panel = UIManager.OpenUIPrefab("PanelRedbagMultiGet");
        panel.GetComponent<UIPanelRedbagMultiGet>().SetRewardCount(numReward);
    }
}
