/*
 * Loads local config on Awake, then on Start fetches a remote switch-list file and builds the
 * AdwSwitchListEntity singleton from it. A failed request or a parse exception builds it with the
 * no-argument Init instead. INIT_OK is broadcast on every path.
 */
using com.ootii.Messages;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameInit : MonoBehaviour
{
	public string GameNameEng = "";

    private void Awake()
    {
        Config.Init();
    }

    // Start is called before the first frame update
    void Start()
    {
		string url = "https://switch-config.example/" + Application.identifier + ".bytes";
		// A non-blank GameNameEng moves the file into a folder named after it, with the
		// application identifier as the file name.
		if (!string.IsNullOrEmpty(GameNameEng.Trim()))
		{
			url = string.Format("https://switch-config.example/{0}/{1}.bytes", GameNameEng, Application.identifier);
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		// Timestamp plus device identifier gives each request a distinct "random" value.
		string random = MyUtility.TimestampNow() + SystemInfo.deviceUniqueIdentifier;
		param.Add("random", random);
		Debug.Log("request url:" + url + " random:" + random);
		MyHttpClient.Get(url, param, delegate(string ret, string response)
		{
			Debug.Log("Response:" + response);
			try
			{
				if (ret.Equals(""))
					AdwSwitchListEntity.GetInstance().Init(response);
				else
				{
					AdwSwitchListEntity.GetInstance().Init();
					Debug.LogError("获取文件错误");
				}
			}
			catch (Exception)
			{
				AdwSwitchListEntity.GetInstance().Init();
				Debug.LogError("解析错误");
			}
			// Sent after success and after both fallbacks, so listeners always proceed, possibly
			// with default switches.
			MessageDispatcher.SendMessage(Events.INIT_OK);
		});
	}

	// Update is called once per frame
	void Update()
    {
        
    }
}
