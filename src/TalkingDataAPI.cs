/*
 * Wraps the TalkingDataGA analytics SDK in one Unity object that persists across scene loads.
 * getInstance or Awake keeps a single instance. Init starts the SDK once and binds an account to
 * the device id. The SendEvent overloads forward events only after that. A companion component
 * reports events through the same singleton.
 */
using System.Collections.Generic;
using UnityEngine;


public class TalkingDataAPI : MonoBehaviour
{
    private static TalkingDataAPI instance;

    private bool hasInited;
    private TDGAAccount account;

    public static TalkingDataAPI getInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("TalkingDataAPI");
            instance = go.AddComponent<TalkingDataAPI>();
            DontDestroyOnLoad(go);
        }
        return instance;
    }

    void Awake()
    {
        if (instance != null)
        {
            // A second copy destroys its own GameObject, so calls keep reaching the first
            // instance.
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        this.Init();
    }


    public void Init()
    {
        if (!hasInited)
        {
            string appId = Config.GetConfig("tdGAAppId", "YOUR_TALKINGDATA_APP_ID");
            string channelId = Config.GetChannelId();
            TalkingDataGA.OnStart(appId, channelId);
            account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            Debug.Log("TD Inited");
            hasInited = true;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SendEvent(string actionID, Dictionary<string, object> paramDic)
    {
        // Events sent before Init has run, for example from OnEnable on a freshly created instance
        // whose Start has not yet fired, are dropped rather than queued.
        if (hasInited)
        {
            TalkingDataGA.OnEvent(actionID, paramDic);
        }
    }

    public void SendEvent(string actionId, string value)
    {
        if (hasInited)
        {
            Dictionary<string, object> paramDic = new Dictionary<string, object>();
            // The string is sent as the single parameter "valueStr"; the int overload uses
            // "valueInt".
            paramDic.Add("valueStr", value);
            SendEvent(actionId, paramDic);

        }
    }

    public void SendEvent(string actionId, int value)
    {
        if (hasInited)
        {
            Dictionary<string, object> paramDic = new Dictionary<string, object>();
            paramDic.Add("valueInt", value);
            SendEvent(actionId, paramDic);

        }
    }

    public void SetLevel(int level)
    {
        // account stays null until Init runs, so a level set earlier is ignored.
        if (account != null)
        {
            account.SetLevel(level);
        }
    }
}

public class TalkingDataSendCom : MonoBehaviour
{
    public string eventStartId;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        if (!string.IsNullOrEmpty(eventStartId))
        {
            // Sends a count of 1 on every enable, so toggling the object off and on reports the
            // event again.
            TalkingDataAPI.getInstance().SendEvent(eventStartId, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void SendEvent(string eventId)
    {
        TalkingDataAPI.getInstance().SendEvent(eventId, 1);

    }

}
