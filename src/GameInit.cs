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
		string text = "https://switch-config.example/" + Application.identifier + ".bytes";
		if (!string.IsNullOrEmpty(GameNameEng.Trim()))
		{
			text = string.Format("https://switch-config.example/{0}/{1}.bytes", (object)GameNameEng, (object)Application.identifier);
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		string text2 = MyUtility.TimestampNow() + SystemInfo.deviceUniqueIdentifier;
		dictionary.Add("random", text2);
		Debug.Log("request url:" + text + " random:" + text2);
		MyHttpClient.Get(text, dictionary, delegate(string ret, string response)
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
			MessageDispatcher.SendMessage(Events.INIT_OK);
		});
	}

	// Update is called once per frame
	void Update()
    {
        
    }
}
