using UnityEngine.UI;

/// <summary>
/// Where the player gives the name, phone and address that exchanged goods are sent to.
/// </summary>
public class UIPanelAddress : UIPanelBase
{
    public InputField inputName;
    public InputField inputPhone;
    public InputField inputAddress;

    void Start()
    {
        inputName.text = UserData.GetName();
        inputPhone.text = UserData.GetPhone();
        inputAddress.text = UserData.GetAddress();
    }

    public void ClickSave()
    {
        UserData.SetName(inputName.text);
        UserData.SetPhone(inputPhone.text);
        UserData.SetAddress(inputAddress.text);
        CloseAndDestoryUI();
    }
}
