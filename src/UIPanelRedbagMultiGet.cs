using UnityEngine.UI;

/// <summary>
/// The opened red bag: shows its amount and adds it to the cash on get.
/// </summary>
public class UIPanelRedbagMultiGet : UIPanelBase
{
    public Text textReward;

    private int rewardCount;

    public void SetRewardCount(int count)
    {
        rewardCount = count;
        textReward.text = string.Format("{0}<size=80>元</size>", MyUtility.getMoneyStringWithoutYuan(count));
    }

    public void ClickGet()
    {
        UserData.AddTotalCash(rewardCount);
        CloseAndDestoryUI();
    }
}
