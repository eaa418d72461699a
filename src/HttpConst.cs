/*
 * Static wrappers for the backend endpoints, each joining a root constant with a path constant.
 * Every call builds a string form dictionary and posts it through MyHttpClient.PostWithHeaders. In
 * the callback, an empty ret means transport success, and only then is the body parsed with
 * LitJson's JsonMapper. A response whose isCorrect is true passes its data to the caller's action.
 * Otherwise its content is shown with UIHintMessage and the action is not called. A non-empty ret
 * drops the result silently, so callers get no callback at all on transport failure.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HttpConst
{
	public const string SALT = "SALT_PLACEHOLDER";

	/// <summary>
	/// Paths begin and end with a slash and are appended by plain concatenation, e.g. URL_ROOT +
	/// WX_LOGIN ends in "/user/login/".
	/// </summary>
	public const string URL_ROOT = "https://api.example/v1";

	public const string URL_ROOT_V2 = "https://api.example/v2";

	public const string URL_ROOT_V3 = "https://api.example/v3";

	public const string WX_LOGIN = "/user/login/";

	public const string UPDATE_INFO = "/user/update_user/";

	public const string QUERY_USER_TASK = "/user/query_user_task/";

	public const string QUERY_BALANCE = "/balance/query_balance/";

	public const string ADD_BALANCE = "/balance/add_balance_trans/";

	public const string QUERY_AWARD = "/balance/query_award/";

	public const string QUERY_SIGN = "/sign/query_sign/";

	public const string UPDATE_SIGN = "/sign/update_sign/";

	public const string QUERY_WITH_DRAW = "/balance/query_withdraw_data/";

	public const string ADD_CASH_TRANS = "/balance/add_cash_trans/";

	public const string ADD_CASH_TRANS_V2 = "/balance/add_cash_trans_v2/";

	public const string QUERY_WITH_DRAW_TRANS = "/balance/query_withdraw_trans/";

	public const string QUERY_CASH_TRANS = "/balance/query_cash_trans/";

	public const string QUERY_POINT_TRANS = "/balance/query_point_trans/";

	public const string QUERY_GOOD = "/good/query_good/";

	public const string QUERY_GOOD_TRANS = "/trans/query_good_trans/";

	public const string ADD_GOOD_TRANS = "/trans/add_good_trans/";

	/// <summary>
	/// Exchanges a login code for the user profile. On success the profile is saved locally before
	/// the action runs, so the handler can read the stored user.
	/// </summary>
	public static void Login(string code, Action<string, UserInfoEntity> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"code",
				code
			}
		};
		MyHttpClient.PostWithHeaders(URL_ROOT + WX_LOGIN, data, delegate(string ret, string result)
		{
			Debug.Log("OnWxLoginResult ret:" + ret);
			// Any non-empty ret skips parsing, the hint and the action alike.
			if (ret.Equals(""))
			{
				RespUserInfo respUserInfo = JsonMapper.ToObject<RespUserInfo>(result);
				if (respUserInfo.isCorrect())
				{
					UserInfoEntity userInfoEntity = respUserInfo.data;
					userInfoEntity.SaveToLocal();
					if (action != null)
					{
						action(ret, userInfoEntity);
					}
				}
				else
				{
					UIHintMessage.Show(respUserInfo.content);
				}
			}
		});
	}

	/// <summary>
	/// Builds a fixed user from embedded JSON; the second profile is chosen when
	/// IsProductionLanvenexCrazy is true. It saves that user, then runs a real Login with an empty
	/// code. The action fires only if the server accepts that empty code.
	/// </summary>
	public static void LoginDebug(Action<string, UserInfoEntity> action)
	{
		string userJson = "{\n\t\"userId\": \"13\",\n\t\"sex\": 1,\n\t\"province\": \"\",\n\t\"city\": \"\",\n\t\"nickName\": \"TestUser\",\n\t\"county\": null,\n\t\"headUrl\": \"http://api.example/img/202001/13/903edf78355d11eabf0100163e054ea3.jpg\",\n\t\"alipayId\": null,\n\t\"createTime\": \"2020-01-13 01:04:15\",\n\t\"updateTime\": \"2020-01-14 10:40:25\",\n\t\"phoneNum\": null,\n\t\"token\": \"TOKEN_PLACEHOLDER\",\n\t\"userType\": 1,\n\t\"status\": \"0\",\n\t\"cashBalance\": 188,\n\t\"pointBalance\": 1160,\n\t\"signSerialDay\": 1,\n\t\"openId\": \"OPEN_ID_PLACEHOLDER\",\n\t\"unionId\": \"UNION_ID_PLACEHOLDER\",\n\t\"remark\": {\n\t\t\"rank\": 1\n\t}\n}";
		if (SettingsData.IsProductionLanvenexCrazy())
		{
			userJson = "{\n\t\"userId\": \"3\",\n\t\"sex\": 1,\n\t\"province\": \"\",\n\t\"city\": \"\",\n\t\"nickName\": \"TestUser\",\n\t\"county\": null,\n\t\"headUrl\": \"http://203.0.113.10:8011/img/202004/22/e7d1394a847f11ea82c852540062a3c1.jpg\",\n\t\"alipayId\": null,\n\t\"createTime\": \"2020-04-22 17:59:07\",\n\t\"updateTime\": \"2020-04-23 22:45:41\",\n\t\"phoneNum\": null,\n\t\"token\": \"TOKEN_PLACEHOLDER\",\n\t\"userType\": 0,\n\t\"status\": \"0\",\n\t\"cashBalance\": 0,\n\t\"pointBalance\": 8300,\n\t\"signSerialDay\": 0,\n\t\"openId\": \"OPEN_ID_PLACEHOLDER\",\n\t\"unionId\": \"UNION_ID_PLACEHOLDER\",\n\t\"remark\": {\n\t\t\"rank\": 6\n\t}\n}";
		}
		UserInfoEntity userInfoEntity = JsonMapper.ToObject<UserInfoEntity>(userJson);
		userInfoEntity.SaveToLocal();
		Login("", delegate(string s, UserInfoEntity entity)
		{
			// Login has already saved the server's user by this point; re-parsing and saving the
			// embedded JSON overwrites it, so local storage ends up holding the embedded profile.
			JsonMapper.ToObject<UserInfoEntity>(userJson).SaveToLocal();
			if (action != null)
			{
				// Passes the instance parsed before the request, not the entity the server
				// returned.
				action("", userInfoEntity);
			}
		});
	}

	/// <summary>
	/// Sends all seven fields exactly as given, nulls included, and handles the reply like Login:
	/// it saves the returned user, then calls the action.
	/// </summary>
	public static void UpdateUserInfo(string sex, string province, string city, string county, string alipayId, string phoneNum, string remark, Action<string, UserInfoEntity> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"sex",
				sex
			},
			{
				"province",
				province
			},
			{
				"city",
				city
			},
			{
				"county",
				county
			},
			{
				"alipayId",
				alipayId
			},
			{
				"phoneNum",
				phoneNum
			},
			{
				"remark",
				remark
			}
		};
		MyHttpClient.PostWithHeaders(URL_ROOT + UPDATE_INFO, data, delegate(string ret, string result)
		{
			Debug.Log("OnWxLoginResult ret:" + ret);
			if (ret.Equals(""))
			{
				RespUserInfo respUserInfo = JsonMapper.ToObject<RespUserInfo>(result);
				if (respUserInfo.isCorrect())
				{
					UserInfoEntity userInfoEntity = respUserInfo.data;
					userInfoEntity.SaveToLocal();
					if (action != null)
					{
						action(ret, userInfoEntity);
					}
				}
				else
				{
					UIHintMessage.Show(respUserInfo.content);
				}
			}
		});
	}

	/// <summary>
	/// Returns the task data for taskCode to the action without storing anything.
	/// </summary>
	public static void QueryUserTask(string taskCode, Action<string, TaskInfoEntity> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"taskCode",
				taskCode
			}
		};
		MyHttpClient.PostWithHeaders(URL_ROOT + QUERY_USER_TASK, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespTaskInfo respTaskInfo = JsonMapper.ToObject<RespTaskInfo>(result);
				if (respTaskInfo.isCorrect())
				{
					if (action != null)
					{
						action(ret, respTaskInfo.data);
					}
				}
				else
				{
					UIHintMessage.Show(respTaskInfo.content);
				}
			}
		});
	}

	/// <summary>
	/// Differs from QueryBalanceV3 only in the root; both post to the same balance path.
	/// </summary>
	public static void QueryBalanceV1(Action<string, string> action)
	{
		QueryBalance(URL_ROOT + QUERY_BALANCE, action);
	}

	public static void QueryBalanceV3(Action<string, string> action)
	{
		QueryBalance(URL_ROOT_V3 + QUERY_BALANCE, action);
	}

	/// <summary>
	/// Posts an empty form. On success it copies cash and point balances into the UserInfoEntity
	/// singleton and saves it, then calls the action with two empty strings. Callers read the new
	/// balances from the singleton, not from the callback.
	/// </summary>
	public static void QueryBalance(string url, Action<string, string> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		MyHttpClient.PostWithHeaders(url, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespQueryBalance respQueryBalance = JsonMapper.ToObject<RespQueryBalance>(result);
				if (respQueryBalance.isCorrect())
				{
					// With no user loaded yet, the fetched balances are discarded but the action
					// still fires.
					if (UserInfoEntity.GetInstance() != null)
					{
						UserInfoEntity.GetInstance().cashBalance = respQueryBalance.data.cashBalance;
						UserInfoEntity.GetInstance().pointBalance = respQueryBalance.data.pointBalance;
						UserInfoEntity.GetInstance().SaveToLocal();
					}
					if (action != null)
					{
						action("", "");
					}
				}
				else
				{
					UIHintMessage.Show(respQueryBalance.content);
				}
			}
		});
	}

	/// <summary>
	/// Picks the endpoint version from the product setting. If neither check matches, no request is
	/// sent and the action is never called.
	/// </summary>
	public static void QueryBalance(Action<string, string> action)
	{
		if (SettingsData.IsProductionZhuangYuan())
		{
			QueryBalanceV1(action);
		}
		else if (SettingsData.IsProductionLanvenexCrazy())
		{
			QueryBalanceV3(action);
		}
	}

	/// <summary>
	/// Integers go out as decimal strings. Local totals are replaced by the server's returned
	/// cashBalance and pointBalance, not computed locally. E.g. with 1160 points stored and
	/// pointSum 50, the stored value becomes whatever data.pointBalance holds.
	/// </summary>
	public static void AddBalance(string url, string taskCode, int pointSum, int cashAmount, Action<string, AddBalanceEntity> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"taskCode",
				taskCode
			},
			{
				"pointSum",
				pointSum.ToString()
			},
			{
				"cashAmount",
				cashAmount.ToString()
			}
		};
		MyHttpClient.PostWithHeaders(url, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespAddBalance respAddBalance = JsonMapper.ToObject<RespAddBalance>(result);
				if (respAddBalance.isCorrect())
				{
					if (UserInfoEntity.GetInstance() != null)
					{
						UserInfoEntity.GetInstance().cashBalance = respAddBalance.data.cashBalance;
						UserInfoEntity.GetInstance().pointBalance = respAddBalance.data.pointBalance;
						UserInfoEntity.GetInstance().SaveToLocal();
					}
					if (action != null)
					{
						action("", respAddBalance.data);
					}
				}
				else
				{
					UIHintMessage.Show(respAddBalance.content);
				}
			}
		});
	}

	/// <summary>
	/// Version 1 and version 2 share this path and differ only in the root.
	/// </summary>
	public static void AddBalanceV1(string taskCode, int pointSum, int cashAmount, Action<string, AddBalanceEntity> action)
	{
		AddBalance(URL_ROOT + ADD_BALANCE, taskCode, pointSum, cashAmount, action);
	}

	public static void AddBalanceV2(string taskCode, int pointSum, int cashAmount, Action<string, AddBalanceEntity> action)
	{
		AddBalance(URL_ROOT_V2 + ADD_BALANCE, taskCode, pointSum, cashAmount, action);
	}

	/// <summary>
	/// Wraps level as the rank of a GameInfoEntity and serializes it to JSON. That string is sent
	/// as the remark field, so level 6 sends a JSON object with rank 6.
	/// </summary>
	public static void QueryAward(string taskCode, Action<string, TaskAwardEntity> action, int level)
	{
		GameInfoEntity gameInfoEntity = new GameInfoEntity
		{
			rank = level
		};
		string remark = JsonMapper.ToJson(gameInfoEntity);
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"taskCode",
				taskCode
			},
			{
				"remark",
				remark
			}
		};
		MyHttpClient.PostWithHeaders(URL_ROOT + QUERY_AWARD, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<TaskAwardEntity> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<TaskAwardEntity>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
				}
			}
		});
	}

	/// <summary>
	/// Posts with no form data. SignToday has identical handling and differs only in the path.
	/// </summary>
	public static void QuerySignToday(Action<string, SignInfoEntity> action)
	{
		MyHttpClient.PostWithHeaders(URL_ROOT + QUERY_SIGN, null, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<SignInfoEntity> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<SignInfoEntity>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
				}
			}
		});
	}

	public static void SignToday(Action<string, SignInfoEntity> action)
	{
		MyHttpClient.PostWithHeaders(URL_ROOT + UPDATE_SIGN, null, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<SignInfoEntity> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<SignInfoEntity>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
				}
			}
		});
	}

	/// <summary>
	/// Shared by any withdraw-data endpoint whose data parses as QueryWithDrawEntity.
	/// </summary>
	public static void QueryWithDraw(string url, Action<string, QueryWithDrawEntity> action)
	{
		MyHttpClient.PostWithHeaders(url, null, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<QueryWithDrawEntity> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<QueryWithDrawEntity>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
				}
			}
		});
	}

	public static void QueryWithDrawV1(Action<string, QueryWithDrawEntity> action)
	{
		QueryWithDraw(URL_ROOT + QUERY_WITH_DRAW, action);
	}

	/// <summary>
	/// Repeats QueryWithDraw's handling inline, because the response type parameter differs and the
	/// shared method is fixed to QueryWithDrawEntity.
	/// </summary>
	public static void QueryWithDrawV2(Action<string, QueryWithDrawEntityCrazyLanvenex> action)
	{
		MyHttpClient.PostWithHeaders(URL_ROOT_V2 + QUERY_WITH_DRAW, null, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<QueryWithDrawEntityCrazyLanvenex> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<QueryWithDrawEntityCrazyLanvenex>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
				}
			}
		});
	}

	/// <summary>
	/// On a server rejection the hint is shown first. Then errorInfo, if supplied, receives the
	/// whole parsed response so the caller can inspect its fields. Transport failures reach neither
	/// callback.
	/// </summary>
	public static void AddCashTrans(string url, string taskCode, int cash, Action<string, CashTransEntity> action, Action<RespBase> errorInfo = null)
	{
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"taskCode",
				taskCode
			},
			{
				"cash",
				cash.ToString()
			}
		};
		MyHttpClient.PostWithHeaders(url, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<CashTransEntity> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<CashTransEntity>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
					if (errorInfo != null)
					{
						errorInfo(respBaseTemplate);
					}
				}
			}
		});
	}

	/// <summary>
	/// Pairs the version 1 root with the ADD_CASH_TRANS_V2 path. AddCashTransV3 pairs the version 3
	/// root with the plain ADD_CASH_TRANS path.
	/// </summary>
	public static void AddCashTrans(string taskCode, int cash, Action<string, CashTransEntity> action, Action<RespBase> errorInfo = null)
	{
		AddCashTrans(URL_ROOT + ADD_CASH_TRANS_V2, taskCode, cash, action, errorInfo);
	}

	public static void AddCashTransV3(string taskCode, int cash, Action<string, CashTransEntity> action, Action<RespBase> errorInfo = null)
	{
		AddCashTrans(URL_ROOT_V3 + ADD_CASH_TRANS, taskCode, cash, action, errorInfo);
	}

	/// <summary>
	/// startIndex is sent as a decimal string, and the data arrives as a list of withdraw records.
	/// </summary>
	public static void QueryWithDrawTrans(int startIndex, Action<string, List<WithDrawRecordEntity>> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"startIndex",
				startIndex.ToString()
			}
		};
		MyHttpClient.PostWithHeaders(URL_ROOT + QUERY_WITH_DRAW_TRANS, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<List<WithDrawRecordEntity>> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<List<WithDrawRecordEntity>>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
				}
			}
		});
	}

	/// <summary>
	/// Same request shape as QueryWithDrawTrans, but the data is a single QueryWithDrawTransEntity
	/// rather than a list.
	/// </summary>
	public static void QueryCashTrans(int startIndex, Action<string, QueryWithDrawTransEntity> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"startIndex",
				startIndex.ToString()
			}
		};
		MyHttpClient.PostWithHeaders(URL_ROOT + QUERY_CASH_TRANS, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<QueryWithDrawTransEntity> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<QueryWithDrawTransEntity>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
				}
			}
		});
	}

	/// <summary>
	/// Passes startIndex as text and hands back the goods data unchanged.
	/// </summary>
	public static void QueryGoodList(int startIndex, Action<string, QueryGoodEntity> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"startIndex",
				startIndex.ToString()
			}
		};
		MyHttpClient.PostWithHeaders(URL_ROOT + QUERY_GOOD, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<QueryGoodEntity> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<QueryGoodEntity>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
				}
			}
		});
	}

	/// <summary>
	/// Order details go out as strings, count converted with ToString. Nothing is stored locally.
	/// </summary>
	public static void TransGood(string goodId, string name, string phoneNum, int count, string address, Action<string, GoodTransEntity> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{
				"goodId",
				goodId
			},
			{
				"name",
				name
			},
			{
				"phoneNum",
				phoneNum
			},
			{
				"count",
				count.ToString()
			},
			{
				"address",
				address
			}
		};
		MyHttpClient.PostWithHeaders(URL_ROOT + ADD_GOOD_TRANS, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				RespBaseTemplate<GoodTransEntity> respBaseTemplate = JsonMapper.ToObject<RespBaseTemplate<GoodTransEntity>>(result);
				if (respBaseTemplate.isCorrect())
				{
					if (action != null)
					{
						action("", respBaseTemplate.data);
					}
				}
				else
				{
					UIHintMessage.Show(respBaseTemplate.content);
				}
			}
		});
	}

	/// <summary>
	/// The body is parsed directly as QueryGoodTransEntity instead of a RespBaseTemplate wrapper.
	/// That type therefore supplies isCorrect and content itself, and the action receives the whole
	/// response object.
	/// </summary>
	public static void QueryTransGood(Action<string, QueryGoodTransEntity> action)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		MyHttpClient.PostWithHeaders(URL_ROOT + QUERY_GOOD_TRANS, data, delegate(string ret, string result)
		{
			if (ret.Equals(""))
			{
				QueryGoodTransEntity queryGoodTransEntity = JsonMapper.ToObject<QueryGoodTransEntity>(result);
				if (queryGoodTransEntity.isCorrect())
				{
					if (action != null)
					{
						action("", queryGoodTransEntity);
					}
				}
				else
				{
					UIHintMessage.Show(queryGoodTransEntity.content);
				}
			}
		});
	}
}
