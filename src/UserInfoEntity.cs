/*
 * Holds the logged-in user as one shared instance, loaded from the USER_INFO JSON in PlayerPrefs
 * on the first GetInstance. It stays null while nothing is saved. SaveToLocal makes this object
 * the shared instance and writes its public fields back as JSON. GetLevel reads the rank from
 * remark, so remark must be set.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// The logged-in user, kept in PlayerPrefs "USER_INFO".
/// </summary>
public class UserInfoEntity
{
    private static UserInfoEntity instance;

    public string userId;
    public int sex;
    public string province;
    public string city;
    public string nickName;
    public string county;
    public string headUrl;
    public string alipayId;
    public string createTime;
    public string updateTime;
    public string phoneNum;
    public string token;
    public int userType;
    public string status;
    public int cashBalance;
    public int pointBalance;
    public int signSerialDay;
    public string openId;
    public string unionId;
    public GameInfoEntity remark;

    public static UserInfoEntity GetInstance()
    {
        if (instance == null && PlayerPrefs.HasKey("USER_INFO"))
        {
            instance = JsonMapper.ToObject<UserInfoEntity>(PlayerPrefs.GetString("USER_INFO"));
        }
        return instance;
    }

    /// <summary>
    /// Sets the shared instance first, so GetInstance returns this object even though the JSON is
    /// not read back.
    /// </summary>
    public void SaveToLocal()
    {
        instance = this;
        PlayerPrefs.SetString("USER_INFO", JsonMapper.ToJson(this));
    }

    public int GetLevel()
    {
        return remark.rank;
    }
}
