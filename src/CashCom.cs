using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the cash total and keeps it current.
/// </summary>
public class CashCom : MonoBehaviour
{
    public Text textCash;

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        // Listening from Awake keeps updates flowing even while the object is inactive.
        MessageDispatcher.AddListener(Events.CASH_CHANGED, OnRefresh);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener(Events.CASH_CHANGED, OnRefresh);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable()
    {
        // Refreshes on each enable so the text is right before any CASH_CHANGED arrives.
        OnRefresh(null);
    }

    public void ClickOpenWithDraw()
    {
        UIManager.OpenUIPrefab("PanelRedbagResult", false);
    }

    public void OnRefresh(IMessage message)
    {
        // Lets the component sit on objects without a text field.
        if(textCash != null)
        {
            this.textCash.text = MyUtility.getMoneyStringWithoutYuan(UserData.GetTotalCash());
        }
    }
}
