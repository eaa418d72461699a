/*
 * Reward panel that shows a banner ad while it is enabled. In the rewarded-video callback,
 * whatever its arguments, it adds numReward to the total score, marks the three-star reward as
 * taken for the level stored under OpenLevel (default 1), and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanel3StarsReward : UIPanelBase
{

    public int numReward = 5000;

    public Text textNumReward;
    // Start is called before the first frame update
    void Start()
    {
        textNumReward.text = string.Format("x {0}", numReward);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDisable()
    {
        ADManager.HideBanner();
    }

    private void OnEnable()
    {
        ADManager.ShowBanner();
    }

    public void ClickGet()
    {
        ADManager.ShowRewardVideo("", 0, "", (i, s) =>
        {
            UserData.AddTotalScore(numReward);
            UserData.SetGet3Stars(PlayerPrefs.GetInt("OpenLevel", 1));
            CloseAndDestoryUI();
        });
    }
}
