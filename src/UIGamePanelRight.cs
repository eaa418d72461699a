using UnityEngine;

public class UIGamePanelRight : MonoBehaviour
{
    public GameObject objCash;
    public GameObject objRedbag;
    // Start is called before the first frame update
    void Start()
    {
        objCash.SetActive(false);
        objRedbag.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Swaps the two objects. Nothing here shows objRedbag again after the click.
    /// </summary>
    public void ClickRedbag()
    {
        objCash.SetActive(true);
        objRedbag.SetActive(false);
        UIManager.OpenUIPrefab("PanelRedbagRewardInGame");
    }
}
