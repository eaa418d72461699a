/*
 * Privacy consent and Wx login panel. Start formats the content text with the product name,
 * subscribes three message handlers and shows the QR button for one channel only; OnDestroy
 * removes the same handlers. ClickAgreeAndWxLogin sends a login event, or requests a QR code when
 * the app check fails. Both successful login paths call HttpConst.Login, then record consent and
 * destroy this panel through ClickAgree. They open a first-login panel once, tracked by
 * FIRST_LOGIN, and refresh the balance.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using Org.BouncyCastle.Utilities.Encoders;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelPrivacy : MonoBehaviour
{
    public Text textContent;
    public Image imageQRCode;
    public Button btnQR;
    /// <summary>
    /// Keeps the last QR sprite so its texture and sprite can be destroyed before a new one
    /// replaces it.
    /// </summary>
    private Sprite mQRSprite;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("UIPanelPrivacy Start");

        if (textContent!=null)
        {
            // The text set at design time is used as a format string, so it needs a {0}
            // placeholder for the product name.
            textContent.text = string.Format(textContent.text, Application.productName);
        }

        // Each subscription is matched by a removal in OnDestroy that uses the same method group.
        MessageDispatcher.AddListener(Events.EVENT_WX_LOGIN, OnWxLoginResult);
        MessageDispatcher.AddListener(Events.EVENT_WX_LOGIN_QR_CODE, OnWxLoginQRCodeResult);
        MessageDispatcher.AddListener(Events.EVENT_WX_QR_AUTH_CODE, OnWXLoginQRAuthCodeResult);
        
        if (btnQR!=null)
        {
            if (Config.GetChannelId().Equals("bubugao"))
            {
                btnQR.gameObject.SetActive(true);
            }
            else
            {
                btnQR.gameObject.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener(Events.EVENT_WX_LOGIN, OnWxLoginResult);
        MessageDispatcher.RemoveListener(Events.EVENT_WX_LOGIN_QR_CODE, OnWxLoginQRCodeResult);
        MessageDispatcher.RemoveListener(Events.EVENT_WX_QR_AUTH_CODE, OnWXLoginQRAuthCodeResult);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnWxLoginResult(IMessage message)
    {
        string response = message.Data as string;
        Debug.Log("OnWxLoginResult");

        var resp = LitJson.JsonMapper.ToObject(response);
        // Only errCode 0 goes on to the server login; any other code returns with no message.
        if ((int)resp["errCode"] == 0)
        {
            HttpConst.Login((string)resp["code"], (ret, result) =>
            {
                TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_LOGIN_CLICK_WX_SUCC, 1);

                UIHintMessage.Show("登录成功",1.2f);

                // Unity defers Destroy, so the statements after this call in the callback still
                // run.
                ClickAgree();

                // FIRST_LOGIN is set to 1 only outside debug mode, so debug builds never mark the
                // first login and never open these panels.
                if (!SettingsData.IsDebug() && PlayerPrefs.GetInt("FIRST_LOGIN", 0) == 0)
                {
                    if (SettingsData.IsProductionZhuangYuan() || SettingsData.IsProductionCrazy())
                    {
                        UIManager.OpenUIPrefab("PanelCashReward");
                    }
                    else if (SettingsData.IsProductionLanvenexCrazy())
                    {
                        UIManager.OpenUI("PanelRegisterRedbag");
                    }

                    PlayerPrefs.SetInt("FIRST_LOGIN", 1);
                }

                HttpConst.QueryBalance(null);
            });
        }


    }

    public void OnWxLoginQRCodeResult(IMessage message)
    {
        if (imageQRCode == null)
        {
            return;
        }

        string response = message.Data as string;
        Debug.Log("OnWxLoginQRCodeResult:" + response);

        var resp = LitJson.JsonMapper.ToObject(response);
        var base64 = (string)resp["base64"];
        // The image arrives as base64 text in the base64 field. LoadImage then resizes the 1x1
        // placeholder texture to the decoded image's size.
        byte[] bytes = Base64.Decode(base64);
        if (mQRSprite != null)
        {
            Destroy(mQRSprite.texture);
            Destroy(mQRSprite);
        }
        Texture2D texture = new Texture2D(1, 1);
        texture.LoadImage(bytes);
        Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        imageQRCode.sprite = sp;
        mQRSprite = sp;
        imageQRCode.gameObject.SetActive(true);
        // The parent is activated too, because ClickCloseQRImage hides the image by deactivating
        // that parent.
        imageQRCode.gameObject.transform.parent.gameObject.SetActive(true);
    }

    public void OnWXLoginQRAuthCodeResult(IMessage message)
    {
        string response = message.Data as string;
        Debug.Log("OnWXLoginQRAuthCodeResult");

        var resp = LitJson.JsonMapper.ToObject(response);
        var auth_code = (string)resp["auth_code"];

        // Same success path as OnWxLoginResult, but the code comes from the auth_code field and no
        // errCode check is made.
        HttpConst.Login(auth_code, (ret, result) =>
        {
            TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_LOGIN_CLICK_WX_SUCC, 1);

            UIHintMessage.Show("登录成功",1.2f);

            ClickAgree();

            if (!SettingsData.IsDebug() && PlayerPrefs.GetInt("FIRST_LOGIN", 0) == 0)
            {
                if (SettingsData.IsProductionZhuangYuan() || SettingsData.IsProductionCrazy())
                {
                    UIManager.OpenUIPrefab("PanelCashReward");
                }
                else if (SettingsData.IsProductionLanvenexCrazy())
                {
                    UIManager.OpenUI("PanelRegisterRedbag");
                }

                PlayerPrefs.SetInt("FIRST_LOGIN", 1);
            }

            HttpConst.QueryBalance(null);
        });


    }

    public void ClickPrivacy()
    {
        Debug.Log("ClickPrivacy:");
        SettingsData.OpenPrivacy();
    }


    public void ClickAgreement()
    {
        Debug.Log("ClickAgreement:");
        SettingsData.OpenAgreement();
    }

    /// <summary>
    /// Both login callbacks call this as well as the button, so any login success also records
    /// privacy consent.
    /// </summary>
    public void ClickAgree()
    {
        UserData.AgreePrivacy();
        Destroy(this.gameObject);
    }

    public void ClickDisAgree()
    {
        UserData.DisAgreePrivacy();
        Destroy(this.gameObject);
    }

    public void ClickAgreeAndWxLogin()
    {
        UIHintMessage.Show("正在登录微信...",3.0f);

        if (HasInstallWX())
        {
            var json = new Dictionary<string, string>() { { "state", "123456" } };
            Events.SendEvent(Events.EVENT_WX_LOGIN, LitJson.JsonMapper.ToJson(json));
        }
        else
        {
            UIHintMessage.Show("未安装微信，将使用扫码登录",1.2f);
            // Without the app, the QR path is used instead; its image arrives later through
            // OnWxLoginQRCodeResult.
            ClickWxLoginQRCode();
        }

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_LOGIN_CLICK_WX, 1);
    }

    public void ClickWxLoginQRCode()
    {
        Events.SendEvent(Events.EVENT_WX_LOGIN_QR_CODE, "{}");
    }

    public void ClickCloseQRImage()
    {
        if (imageQRCode!=null)
        {
            imageQRCode.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    private bool HasInstallWX()
    {
        var ret = Events.SendEvent(Events.EVENT_WX_IS_SETUP, "{}");
        var json = LitJson.JsonMapper.ToObject(ret);
        // The check is synchronous: SendEvent's return value is parsed as JSON and its ret field
        // is cast to bool.
        return (bool)json["ret"];
    }
}
