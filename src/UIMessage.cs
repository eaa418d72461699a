using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dialog in the middle of the screen; its OK and cancel clicks close it and call back with
/// OK or CANCEL.
/// </summary>
public class UIMessage : MonoBehaviour
{
    public const int OK = 1;
    public const int CANCEL = 0;

    public Text textTitle;
    public Text textContent;
    public Text textOk;
    public GameObject btnCancel;

    private Action<int> callback;

    public static void ShowMiddle(string title, string content, Action<int> callback, bool showCancel, int size, string okText)
    {
        GameObject go = UIManager.OpenUIPrefab("PanelMessage", false);
        UIMessage message = go.GetComponent<UIMessage>();
        message.textTitle.text = title;
        message.textContent.text = content;
        message.textOk.text = okText;
        message.btnCancel.SetActive(showCancel);
        message.callback = callback;
    }

    public void ClickOK()
    {
        Close(OK);
    }

    public void ClickCancel()
    {
        Close(CANCEL);
    }

    private void Close(int act)
    {
        Destroy(gameObject);
        if (callback != null)
        {
            callback(act);
        }
    }
}
