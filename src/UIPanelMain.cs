/*
 * On Start, restores lives at most once per day and then sends a page-display event. The time of
 * the last restore is stored in PlayerPrefs as DateTime text.
 */
using UnityEngine;

public class UIPanelMain : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        CheckLifesRestore();

        
        TalkingDataAPI.getInstance().SendEvent(Events.Game_page_display, 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void CheckLifesRestore()
    {
        var datetime = GetRestoreLifeDatetime();
        // Lives are restored when IsOneDay reports the stored time and now as not the same day. A
        // missing key falls back to DateTime.MinValue as text.
        if (!MyUtility.IsOneDay(System.DateTime.Now,System.DateTime.Parse(datetime)))
        {
            InitScriptName.InitScript.Instance.RestoreLifes();
            SetRestoreLifeDatetime(System.DateTime.Now);
        }
    }

    private string GetRestoreLifeDatetime()
    {
        if (PlayerPrefs.HasKey("RESTORE_LIFE_DATETIME"))
        {
            return PlayerPrefs.GetString("RESTORE_LIFE_DATETIME");
        }
        else
        {
            return System.DateTime.MinValue.ToString();
        }
    }

    private void SetRestoreLifeDatetime(System.DateTime data)
    {
        PlayerPrefs.SetString("RESTORE_LIFE_DATETIME", data.ToString());
    }
}
