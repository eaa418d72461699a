/*
 * Defines the string ids the game uses as event names, and forwards events to native Android code.
 * Every constant holds a string equal to its own field name, so an id reads the same whether it is
 * logged or matched. The only behaviour is in SendEvent. It binds a Java class once and keeps it
 * in a static field shared by all callers. It then hands each event id and its JSON payload to
 * that class's static SendEvent method and returns the string it answers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static-only holder: nothing here needs an instance, and the cached Java class is shared across
/// the whole process.
/// </summary>
public class Events
{
    /// <summary>
    /// Question-grid clicks come in selected and wrong variants, while answer-grid clicks have a
    /// single id.
    /// </summary>
    public static readonly string CLICK_QUESTION_GRID_ITEM_SELECTED = "CLICK_QUESTION_GRID_ITEM_SELECTED";
    public static readonly string CLICK_ANSWER_GRID_ITEM = "CLICK_ANSWER_GRID_ITEM";
    public static readonly string CLICK_QUESTION_GRID_ITEM_WRONG = "CLICK_QUESTION_GRID_ITEM_WRONG";
    /// <summary>
    /// The *_CHANGED ids mark a change to a player value; the sender decides what payload travels
    /// with them.
    /// </summary>
    public static readonly string ENERGY_CHANGED = "ENERGY_CHANGED";
    public static readonly string SCORE_CHANGED = "SCORE_CHANGED";
    public static readonly string CASH_CHANGED = "CASH_CHANGED";
    public static readonly string LEVEL_CHANGED = "LEVEL_CHANGED";
    public static readonly string LEVEL_START = "LEVEL_START";
    public static readonly string INIT_OK = "INIT_OK";
    public static readonly string ANSWER_OK = "ANSWER_OK";  //当前关卡完成
    /// <summary>
    /// From here on, most ids are plain static fields without readonly, so code can reassign them
    /// at runtime and every later reader sees the new value.
    /// </summary>
    public static string EVENT_ID_REWARD_MD = "EVENT_ID_REWARD_MD";
    public static string EVENT_ID_REWARD_JOOMOB = "EVENT_ID_REWARD_JOOMOB";
    public static string EVENT_ID_REWARD_GDT = "EVENT_ID_REWARD_GDT";
    public static string EVENT_ID_REWARD_KS = "EVENT_ID_REWARD_KS";
    public static string EVENT_ID = "EVENT_ID";

    /// <summary>
    /// Banner ids have a generic form plus one id per network suffix, with each suffix kept exactly
    /// as written.
    /// </summary>
    public static string EVENT_AD_BANNER_SHOW = "EVENT_AD_BANNER_SHOW";
    public static string EVENT_AD_BANNER_SHOW_CSJ = "EVENT_AD_BANNER_SHOW_CSJ";
    public static string EVENT_AD_BANNER_SHOW_GDT = "EVENT_AD_BANNER_SHOW_GDT";

    public static string EVENT_AD_FULL_SHOW = "EVENT_AD_FULL_SHOW";
    /// <summary>
    /// Full-screen ids come in pairs, a show id and a matching _COMPLETE id, so listeners can tell
    /// the request apart from the finish.
    /// </summary>
    public static string EVENT_AD_FULL_SHOW_COMPLETE = "EVENT_AD_FULL_SHOW_COMPLETE";
    public static string EVENT_AD_FULL_SHOW_CSJ = "EVENT_AD_FULL_SHOW_CSJ";
    public static string EVENT_AD_FULL_SHOW_CSJ_COMPLETE = "EVENT_AD_FULL_SHOW_CSJ_COMPLETE";

    /// <summary>
    /// Reward ids follow the same show and _COMPLETE pairing, with a generic pair and one pair per
    /// network suffix.
    /// </summary>
    public static string EVENT_AD_REWARD_SHOW = "EVENT_AD_REWARD_SHOW";
    public static string EVENT_AD_REWARD_SHOW_COMPLETE = "EVENT_AD_REWARD_SHOW_COMPLETE";
    public static string EVENT_AD_REWARD_SHOW_CSJ = "EVENT_AD_REWARD_SHOW_CSJ";
    public static string EVENT_AD_REWARD_SHOW_CSJ_COMPLETE = "EVENT_AD_REWARD_SHOW_CSJ_COMPLETE";

    public static string EVENT_AD_REWARD_SHOW_GDT = "EVENT_AD_REWARD_SHOW_GDT";
    public static string EVENT_AD_REWARD_SHOW_GDT_COMPLETE = "EVENT_AD_REWARD_SHOW_GDT_COMPLETE";

    /// <summary>
    /// Interaction ids have no completion counterpart, unlike the full-screen and reward ids above.
    /// </summary>
    public static string EVENT_AD_INTERACTION_SHOW = "EVENT_AD_INTERACTION_SHOW";
    public static string EVENT_AD_INTERACTION_SHOW_CSJ = "EVENT_AD_INTERACTION_SHOW_CSJ";
    public static string EVENT_AD_INTERACTION_SHOW_GDT = "EVENT_AD_INTERACTION_SHOW_GDT";

    /// <summary>
    /// EVENT_UI_* ids name a screen and then a control; for example, MAIN followed by CLICK_SIGN is
    /// the sign button on the main screen.
    /// </summary>
    public static string EVENT_UI_MAIN_CLICK_START_LETOGAME = "EVENT_UI_MAIN_CLICK_START_LETOGAME";
    public static string EVENT_UI_MAIN_CLICK_START_CMGAME = "EVENT_UI_MAIN_CLICK_START_CMGAME";
    public static string EVENT_UI_MAIN_CLICK_STARTGAME = "EVENT_UI_MAIN_CLICK_STARTGAME";
    public static string EVENT_UI_MAIN_CLICK_TIXIAN = "EVENT_UI_MAIN_CLICK_TIXIAN";
    public static string EVENT_UI_MAIN_CLICK_DUIHUAN = "EVENT_UI_MAIN_CLICK_DUIHUAN";
    public static string EVENT_UI_MAIN_CLICK_UPGRADE = "EVENT_UI_MAIN_CLICK_UPGRADE";
    public static string EVENT_UI_MAIN_CLICK_BAOXIANG = "EVENT_UI_MAIN_CLICK_BAOXIANG";
    public static string EVENT_UI_MAIN_CLICK_SIGN = "EVENT_UI_MAIN_CLICK_SIGN";
    public static string EVENT_UI_MAIN_CLICK_ADD_ENERGY = "EVENT_UI_MAIN_CLICK_ADD_ENERGY";
    public static string EVENT_UI_MAIN_CLICK_SETTING = "EVENT_UI_MAIN_CLICK_SETTING";
    /// <summary>
    /// Popup ids come as GET and CLOSE pairs for the same dialog, one for each way of leaving it.
    /// </summary>
    public static string EVENT_UI_ENERGY_CLICK_GET = "EVENT_UI_ENERGY_CLICK_GET";
    public static string EVENT_UI_ENERGY_CLICK_CLOSE = "EVENT_UI_ENERGY_CLICK_CLOSE";
    public static string EVENT_UI_SIGN_CLICK_GET = "EVENT_UI_SIGN_CLICK_GET";
    public static string EVENT_UI_SIGN_CLICK_CLOSE = "EVENT_UI_SIGN_CLICK_CLOSE";
    public static string EVENT_UI_TIXIAN_CLICK_GET = "EVENT_UI_TIXIAN_CLICK_GET";
    public static string EVENT_UI_TIXIAN_CLICK_HELP = "EVENT_UI_TIXIAN_CLICK_HELP";
    public static string EVENT_UI_GAME_CLICK_HINT = "EVENT_UI_GAME_CLICK_HINT";
    public static string EVENT_UI_GAME_CLICK_HOME = "EVENT_UI_GAME_CLICK_HOME";
    public static string EVENT_UI_GAME_QUIT_GAME = "EVENT_UI_GAME_QUIT_GAME";
    public static string EVENT_UI_GAME_RESUME_GAME = "EVENT_UI_GAME_RESUME_GAME";
    /// <summary>
    /// The WX login click has a separate _SUCC id that is raised once the login succeeds, so the
    /// click and the result can be counted separately.
    /// </summary>
    public static string EVENT_UI_LOGIN_CLICK_WX = "EVENT_UI_LOGIN_CLICK_WX";
    public static string EVENT_UI_LOGIN_CLICK_WX_SUCC = "EVENT_UI_LOGIN_CLICK_WX_SUCC";
    public static string EVENT_UI_WIN_OPEN = "EVENT_UI_WIN_OPEN";
    public static string EVENT_UI_WIN_CLICK_DOUBLE = "EVENT_UI_WIN_CLICK_DOUBLE";
    /// <summary>
    /// The EVENT_WX_* ids cover login, pay, QR code and app-open requests, and their payload format
    /// is left to the code that sends them.
    /// </summary>
    public static string EVENT_WX_LOGIN = "EVENT_WX_LOGIN";
    public static string EVENT_WX_LOGIN_INFO = "EVENT_WX_LOGIN_INFO";
    public static string EVENT_WX_PAY = "EVENT_WX_PAY";
    public static string EVENT_WX_IS_SETUP = "EVENT_WX_IS_SETUP";
    public static string EVENT_GET_WX_APPID = "EVENT_GET_WX_APPID";
    public static string EVENT_WX_APP_OPEN_MINIAPP = "EVENT_WX_APP_OPEN_MINIAPP";
    public static string EVENT_WX_APP_OPEN = "EVENT_WX_APP_OPEN";
    public static string EVENT_WX_LOGIN_QR_CODE = "EVENT_WX_LOGIN_QR_CODE";
    public static string EVENT_WX_QR_AUTH_CODE = "EVENT_WX_QR_AUTH_CODE";

    public static string EVENT_SIGN_TODAY = "EVENT_SIGN_TODAY";
    public static string EVENT_REDBAG_GET = "EVENT_REDBAG_GET";

    /// <summary>
    /// These three count-change ids are readonly, so unlike most of their neighbours they cannot be
    /// reassigned.
    /// </summary>
    public static readonly string AIM_BOOST_COUNT_CHANGE = "AIM_BOOST_COUNT_CHANGE";
    public static readonly string EXTRA_SWITCH_BALLS_BOOST_COUNT_CHANGE = "EXTRA_SWITCH_BALLS_BOOST_COUNT_CHANGE";
    public static readonly string COLOR_BALL_COUNT_CHANGE = "COLOR_BALL_COUNT_CHANGE";

    public static string EVENT_UI_MAIN_CLICK_EARN_COIN = "EVENT_UI_MAIN_CLICK_EARN_COIN";
    public static string EVENT_SWITCH_CONFIG = "EVENT_SWITCH_CONFIG";
    #region   运营点位   
    // 首页
    public static string Check_in_display = "Check_in_display";//签到显示	=
    /// <summary>
    /// The values in this region are the exact point names sent through SendEvent, so editing a
    /// string changes what gets recorded, not just a label.
    /// </summary>
    public static string Check_in_display_button = "Check_in_display_button";//签到按钮点击数 =
    public static string Check_in_close_button = "Check_in_close_button";//签到关闭按钮点击数	=
    public static string Red_display = "Red_display";//红包显示	=
    public static string Red_display_button = "Red_display_button";//红包翻倍按钮点击数 =
    public static string Red_display_multiple_button = "Red_display_multiple_button";//红包再幅度按钮点击数	=
    public static string Red_display_withdrawal_button = "Red_display_withdrawal_button";//红包提现按钮点击数	=
    public static string Red_display_close_button = "Red_display_close_button";//红包关闭按钮点击数	=
    public static string Bubble_homepage_display = "Bubble_homepage_display";//气泡首页显示	=
    public static string Lottery_button = "Lottery_button";//抽奖按钮点击数	=
    public static string Check_in_button = "Check_in_button";//签到按钮点击数	=
    public static string Balance_button = "Balance_button";//余额按钮点击数	=
    public static string Gold_button = "Gold_button";//金币按钮点击数	=
    public static string Start_game_button = "Start_game_button";//开始游戏按钮点击数	=
                                                                 //游戏页

    public static string Game_page_display = "Game_page_display";//游戏页显示数	=
    /// <summary>
    /// These are game-page points; the note beside each one gives the action it counts.
    /// </summary>
    public static string Enter_level_click = "Enter_level_click";//进入关卡数	=
    public static string Start_game_display = "Start_game_display";//开始游戏显示	=
    public static string Start_game_display_button = "Start_game_display_button";//开始游戏按钮点击数	=
    public static string Game_details_page_display = "Game_details_page_display";//游戏详细页显示数	=
    public static string Game_details_red_button = "Game_details_red_button";//游戏详细页红色按钮点	=
    public static string Game_details_ball_color_button = "Game_details_ball_color_button";//游戏详细观太球颜色按钮点击数	=
    public static string Rainbow_pop = "Rainbow_pop";//彩虹弹窗	=
    public static string Ray_enhancement = "Ray_enhancement";//射线增强	=
    public static string Tips = "Tips";//提示	=
                                       //弹窗
    public static string Success_red_display = "Success_red_display";//成功红包显示	=
    public static string Success_red_click = "Success_red_click";//成功红包点击	=
    public static string Success_red_close = "Success_red_close";//成功红包关闭	=
    public static string Success_gold_display = "Success_gold_display";//成功金币显示	=
    public static string Success_gold_double = "Success_gold_double";//成功金币翻倍	=
    public static string Success_gold_next_level = "Success_gold_next_level";//成功金币下一关	=
    /// <summary>
    /// These three values keep the capital U of their field names, so anything matching them must
    /// use the same exact casing.
    /// </summary>
    public static string SUccess_three_stars_display = "SUccess_three_stars_display";//三星显示	=
    public static string SUccess_three_stars_click = "SUccess_three_stars_click";//三星点击	=
    public static string SUccess_three_stars_close = "SUccess_three_stars_close";//三星关闭	=
    public static string Fail_display = "Fail_display";//	失败显示	=
    public static string Fail_click = "Fail_click";//失败点击	=
    public static string Fail_close = "Fail_close";//失败关闭	=
                                                   //兑换商城
    public static string Gold_exchange_click = "Gold_exchange_click";//金币兑换点击	=
    public static string Exchange_mall_display = "Exchange_mall_display";//	补偿页展示时	=
    #endregion
    #region   广告总点位  
    // 头条
    public static string TT_open_ad = "TT_open_ad";//开屏广告	
    /// <summary>
    /// Ad points are grouped by network prefix, and each video id is paired with a _complete id for
    /// when the video ends.
    /// </summary>
    public static string TT_reward_video = "TT_reward_video";//激励视频
    public static string TT_reward_video_complete = "TT_reward_video_complete";
    public static string TT_fullscreen_video = "TT_fullscreen_video";//全屏视频	
    public static string TT_fullscreen_video_complete = "TT_fullscreen_video_complete";
    // 广点通2
    public static string GDT_open_ad = "GDT_open_ad";//开屏广告
    /// <summary>
    /// This group repeats the same open, reward and full-screen set as the group above, under a
    /// different prefix.
    /// </summary>
    public static string GDT_reward_video = "GDT_reward_video";//激励视频
    public static string GDT_reward_video_complete = "GDT_reward_video_complete";
    public static string GDT_fullscreen_video = "GDT_fullscreen_video";//全屏视频
    public static string GDT_fullscreen_video_complete = "GDT_fullscreen_video_complete";

    // 首头条3.0
    public static string Open_ad = "Open_ad";//开屏广告	
    /// <summary>
    /// The unprefixed ids repeat the open, reward and full-screen set once more, without any
    /// network prefix.
    /// </summary>
    public static string Reward_video = "Reward_video";//激励视频
    public static string Reward_video_complete = "Reward_video_complete";
    public static string Fullscreen_video = "Fullscreen_video";//全屏视频	
    public static string Fullscreen_video_complete = "Fullscreen_video_complete";

    #endregion
    /// <summary>
    /// Cached bridge to the Java side; it is null until the first SendEvent call and is reused
    /// after that.
    /// </summary>
    private static AndroidJavaClass javaEvent;

    /// <summary>
    /// Sends one event to native code. eventId is one of the ids above, and jsonString is passed
    /// through unchanged as the payload; the Java method's string result is returned to the caller.
    /// </summary>
    public static string SendEvent(string eventId, string jsonString)
    {
        // The Java class is bound lazily, so it is only looked up when the first event is sent; if
        // the constructor throws, the field stays null and the next call tries again.
        if (javaEvent == null)
        {
            javaEvent = new AndroidJavaClass("com.nativecall.Event");
        }

        // CallStatic<string> looks up a static method by name and signature, so the Java class
        // must declare SendEvent with two String parameters and a String return.
        if (javaEvent != null)
        {
            //调用插件java类里面的SendEvent方法
            return javaEvent.CallStatic<string>("SendEvent", eventId, jsonString);

        }
        return "";
    }

}
