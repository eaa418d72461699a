/*
 * Plain data types that LitJson reads from and writes to JSON by public field name. RespBase
 * carries a status code and message. RespBaseTemplate adds a typed data payload, and each Resp
 * subclass fixes that payload to one entity type. ShopProductList holds one shared list in a
 * public static field.
 */
using System.Collections.Generic;
using UnityEngine;

// The small response entities, read and written with LitJson by their public fields.

public class GameInfoEntity
{
    public int rank;
}

public class RespBase
{
    public int code;
    public string content;

    public bool isCorrect()
    {
        // Any nonzero code, negative included, counts as an error.
        return code == 0;
    }
}

public class RespBaseTemplate<T> : RespBase
{
    public T data;
}

public class RespUserInfo : RespBaseTemplate<UserInfoEntity>
{
}

/// <summary>
/// Same shape as RespUserInfo: both carry a UserInfoEntity as data.
/// </summary>
public class RespQueryBalance : RespBaseTemplate<UserInfoEntity>
{
}

public class RespTaskInfo : RespBaseTemplate<TaskInfoEntity>
{
}

public class TaskInfoEntity
{
    public string taskCode;
    public int count;
    public int pointSum;
    public int cashSum;
}

public class RespAddBalance : RespBaseTemplate<AddBalanceEntity>
{
}

public class AddBalanceEntity
{
    public string taskCode;
    public string taskDesc;
    public int cashBalance;
    public int pointBalance;
}

public class TaskAwardEntity
{
    public string taskCode;
    public int rank;
    public int pointAward;
}

public class SignInfoEntity
{
    public int signSerialDay;
    public bool signToday;
}

public class QueryWithDrawEntity
{
    public int cashBalance;
    public int withdrawCount;
}

public class QueryWithDrawEntityCrazyLanvenex
{
    public int cashBalance;
    public int pointBalance;
    public int withdrawCount;
}

public class CashTransEntity
{
    public string id;
    public string taskCode;
    public int cash;
    public int cashBalance;
    public string createTime;
}

public class WithDrawRecordEntity
{
    public string id;
    public string taskCode;
    public int cash;
    public string createTime;
    public string status;
}

public class QueryWithDrawTransEntity
{
    public int total;
    /// <summary>
    /// The list holds one page of records, while total is a separate count, so the two can differ.
    /// </summary>
    public List<WithDrawRecordEntity> list;
}

public class GoodEntity
{
    public string id;
    public string name;
    public string desc;
    public string detail;
    public int price;
    public string poster;
    public string posterBig;
}

public class QueryGoodEntity
{
    public int total;
    public List<GoodEntity> list;
}

public class GoodTransEntity
{
    public string id;
    public string goodId;
    public string goodName;
    public int count;
    public int pointCost;
    public string name;
    public string phoneNum;
    public string address;
    public int pointBalance;
    public string createTime;
}

/// <summary>
/// Unlike QueryGoodEntity, this is a whole response: a code and content with a bare list as its
/// data.
/// </summary>
public class QueryGoodTransEntity : RespBaseTemplate<List<GoodTransEntity>>
{
}

public class ShopItem
{
    public int id;
    public string name;
    public string summary;
    public string detail;
    public int price;
    public int priceExpress;
    public string coverUrl;
    public string coverUrlBig;
}

public class ShopProductList
{
    /// <summary>
    /// A public static field with no lazy creation, so it is null until something assigns it.
    /// </summary>
    public static ShopProductList _instance;

    public List<ShopItem> data;
}

public class ExchangeRecord
{
    public const string STATUS_DELIVERED = "delivered";

    public ShopItem product;
    public string createdTime;
    public string status;
}

public class GetExchangeRecordsResp
{
    public List<ExchangeRecord> data;
}

public class SubmitExchangeGoodsResp
{
    /// <summary>
    /// Carries both a flag and a code, and is not a RespBase, so isCorrect does not apply.
    /// </summary>
    public bool flag;
    public int code;
}
