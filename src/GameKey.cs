/*
 * Gathers the game's shared names and endpoints in one static class: constant key strings for
 * player, training, QQ-login and radar-chart values, a few mutable app identity fields, and the
 * server endpoint strings. Static field initializers run in textual order, so when each url_ field
 * is first built, ip and ip_active are still empty and the field holds only its path, such as
 * "/api/v2/login". Callers must assign ip_active and then call InitUrl, which rebuilds those same
 * fields with the server prefix. The fixed absolute endpoints and the trailing flags are plain
 * static state that any code may read or overwrite.
 */
using UnityEngine;

/// <summary>
/// Every member is static or const, so the class is used without an instance and all readers share
/// the same values.
/// </summary>
public class GameKey {
    //存储游戏中进行login后，玩家数据信息 2014-12-26
    public const string uid = "uid"; //用户ID，
    public const string uname = "uname"; //用户名，可能是邮箱／手机号码，
    public const string upass = "upass"; //用户密码，
    public const string ugroup = "ugroup"; //用户所在组，
    public const string unick = "unick"; //用户昵称，
    public const string uavatar = "uavatar"; //用户头像地址，http
    public const string usex = "usex"; //用户性别, male\female\hidden
    /// <summary>
    /// user_current and user_prev only name keys; the state codes in their comments describe stored
    /// values that this class never reads or checks.
    /// </summary>
    public const string user_current = "user_cur";//用户登陆状态，0：未登陆 ，1：离线登陆，＞2：联网并正常，<0：联网但异常 2014.12.31
    public const string user_prev = "user_prev";//用户上次登陆状态，0：未登陆 ，1：离线登陆，＞2：联网并正常，<0：联网但异常 2014.12.31
    public const string user_Task = "user_Task";//用户当天任务
    public const string user_TaskMedTime = "user_TaskMedTime";//用户当天冥想任务时间
    public const string user_welcome = "user_welcome";//用户欢迎语
    public const string train_totalTime = "train_totalTime";//用户训练总时间
    public const string train_medtotalTime = "train_medtotalTime";//用户训练正念时间
    public const string train_deepMedTime = "train_deepMedTime";//用户训练深度正念时间
    public const string train_other = "train_other";//用户训练其他时间
    public const string train_zenTime = "train_zenTime";//用户训练禅意时间
    /// <summary>
    /// The five train_old keys parallel the five train_ keys above, each with "old" inserted after
    /// the train_ prefix.
    /// </summary>
    public const string train_oldtotalTime = "train_oldtotalTime";//用户土豆训练总时间
    public const string train_oldmedtotalTime = "train_oldmedtotalTime";//用户土豆训练正念时间
    public const string train_olddeepMedTime = "train_olddeepMedTime";//用户土豆训练深度正念时间
    public const string train_oldother = "train_oldother";//用户土豆训练其他时间
    public const string train_oldzenTime = "train_oldzenTime";//用户土豆禅意时间

    // qq信息
    public const string qq_openid = "openid"; //QQ用户ID  
    public const string qq_oldopenid = "oldopenid"; //老QQ用户ID  
    public const string qq_access_token = "access_token"; //获取到的Access Token 
    public const string qq_expires_in = "expires_in"; //	Access Token 的有效期 
    public const string qq_nickname = "nickname "; //	QQ昵称  
    public const string qq_gender = "gender"; //	性别  
    public const string qq_figureurl = "figureurl";	//	大小为30×30像素的QQ空间头像URL。  

    public const string user_email = "user_email";//用户绑定的手机号码
    public const string loginType = "loginType";//登录类型（QQ登录或者普通登录）
    public const string isAutoLogin = "isAutoLogin";//是否自动登录=已登录过的账户可以免密码自动登录
    public const string lottery_count = "lottery_count";//查询花朵品种数量值
    public const string plant_rank = "plant_rank";//种植排行值
    public const string practice_rank = "practice_rank";//禅定排行数值
    /// <summary>
    /// This is the only int constant in the class; it is a count, not a key name.
    /// </summary>
    public const int plantBgMax = 6;//背景替换的数量

    /// <summary>
    /// This is a key separate from upass, so a changed password can be stored apart from the value
    /// kept under upass.
    /// </summary>
    public const string upass2 = "upass2"; //用户修改了密码应该保存到本地中
    public const string Token = "Token"; //用户token
    public const string isPushed = "isPushed"; //庆祝分数提交状态（true：提交成功；false：提交失败）

    public const string title = "title"; //头衔名称

    public const string qq_bindSuccess = "qq_bindSuccess";//QQ绑定状态 true：已绑定
    public const string qq_bindTime = "qq_bindTime";//QQ绑定的时间

    /// <summary>
    /// These seven keys each name one value, one for each axis of the radar chart.
    /// </summary>
    public const string focus = "focus" ; //专注度雷达数值数据
    public const string consistency = "consistency";  //持续性雷达数值数据
    public const string strength = "strength";  //意志力雷达数值数据
    public const string calmness = "calmness";  //镇定度雷达数值数据
    public const string control = "control";  //控制力雷达数值数据
    public const string handling = "handling";  //处理能力雷达数值数据
    public const string meditation = "meditation";  //冥想度雷达数值数据

    public const string userSex = "userSex";//性别字段
    //**************************************************************
    //游戏启动状态记录 2015-01-06
    public static string game_id = "com.elrorix.zengarden";
    public static string app = "禅定花园";
    public static string currentappversion = string.Empty;
    //**************************************************************

    #region 接口
    //获取url
    public static string ip = string.Empty;
    public static string ip_active = string.Empty;
    /// <summary>
    /// Built from ip once, when the type initializes, so it holds only its path while ip is empty;
    /// InitUrl does not reassign it.
    /// </summary>
    public static string url_getUrl = ip + "/api/v1/geturl";
    public static string url_weixinglogin = ip_active+"/api/v1/weixinlogin";
    public static string url_login = ip_active + "/api/v2/login";
    public static string url_EmailRegister = ip_active +"/api/v2/mailboxregister";
    /// <summary>
    /// Paths that end in "?" already carry the query separator, so parameters are appended right
    /// after them; the other paths have no separator.
    /// </summary>
    public static string url_PhoneRegister = ip_active +"/api/v1/phoneregister?";
	public static string url_phoneFindPassward =ip_active+ "/api/v1/phoneforgotpwd";
	public static string url_emailFindPassward =ip_active+ "/api/v1/mailboxforgotpwd";
	public static string url_setPassward = ip_active+ "/api/v1/updateuserpwd";
	public static string url_bindPhone = ip_active+ "/api/v1/updatephone";
	public static string url_bindEmail = ip_active+ "/api/v1/updatemailbox";
	public static string url_phoneCode_register = ip_active+ "/api/v1/sendphonecode?";
	public static string url_phoneCode_findPwd =ip_active+ "/api/v1/sendfindphonecode?";
	public static string url_phoneCode_QQ =ip_active+ "/api/v1/sendqqphonecode?";
	public static string url_phoneCode_bind =ip_active+ "/api/v1/sendbindphonecode";
	public static string url_sendEmailCode =ip_active+ "/api/v2/sendmailboxcode";
    public static string url_token = ip_active+"/api/user/token"; //用于刷新登录状态（实际功能是向互联网查header是否匹配，匹配则有效，返回头文件是否过期，text）	elf
    public static string url_verifytoke = ip_active+"/api/v1/gettoken";
    public static string url_pull =  ip_active+"/api/v1/getcdhydata?";//从数据库获得游戏进度（json）	elf，update imm
    public static string url_push = ip_active+"/api/v1/setcdhydata";//提交游戏进度到服务器	update imm!!
    public static string url_news =ip_active+ "/api/v1/getappnotice";//获取游戏中的新闻，或者以公告形式体现（json）	ef，json夸名字段
    public static string url_BS = ip_active+"/api/v1/addnlgp?";//插入大脑状态记录（json）	公共空间不需token,eef2015-4-13
    public static string url_Badge = ip_active+"/api/v1/getbadge?";//从数据库获得勋章记录(前10条)（Json）   ogn，需要优质数据来源 2015-4-10 eef
    public static string url_BrainShow = ip_active+"/api/v1/getnlgp?";//获取游戏中的大脑三环，内容待定（json）	公共空间不需token,eef
    public static string url_pushBadge = ip_active+"/api/v1/addbadge";//提交游戏进度到服务器	updata imm!!
    public static string url_PlantCreditsRank =ip_active+ "/api/v1/getzengardenplantinfo?";//获取种植排行榜（json）ogn，需要优质数据来源eef2015-4-10
    public static string url_RelaxRanking = ip_active+"/api/v1/getzengardenrelax?";//获取禅定排行榜数据（json）   ogn，需要优质数据来源 2015-4-10 eef
    public static string url_gardengrade =ip_active+ "/api/share/index";//获取游戏的进程头像
    public static string url_pushAvatar = ip_active+"/api/v1/uploadavatar";//上传头像对应表单提交方式
    public static string url_settingInfo = ip_active+"/api/v1/updateuserinfo";
    public static string url_qqlogin = ip_active+"/api/v1/qqlogin?";
    //脑力成绩分享
    public static string url_totalBrainData = ip_active+"/api/v1/getnlgpcomplex";//猜遍数据
    public static string url_yearBrainData = ip_active+"/api/v1/getnlgpyearstatistic";//年度数据
    public static string url_monthBrainData = ip_active+"/api/v1/getnlgpmonthstatistic";//月度数据
    public static string url_weekBrainData = ip_active+"/api/v1/getnlgpweekstatistic";//周数据
    public static string url_dayBrainData = ip_active+"/api/v1/getnlgpdaystatistic";//每日数据
    public static string url_rankedBrainData = ip_active+"/api/v1/getnlgpuserleaderboard";//获取超越了用户数据

    /// <summary>
    /// These absolute endpoints use neither ip nor ip_active, and InitUrl leaves them unchanged.
    /// </summary>
    public static string url_time = "http://www.elrorix.com/api/unity/time.aspx";//	获得服务器时间（text）	z
	public static string url_getpass = "http://203.0.113.10/api/user/forgotpwd";
    public static string url_index = "http://www.elrorix.com/api/unity/index.aspx"; //获取游戏中的新闻，或者以公告形式体现（json）	
    public static string url_relax = "http://o.elrorix.com/blog/blog-list.aspx";//	禅定榜中的（免密登录url+"?uid="+userid）（url，下次重构时用相对路径，这是要跳转出去的）	
    public static string url_qqhealthy = "https://openmobile.qq.com/v3/health/report_brain_relax";//	插入大脑状态记录（json）	
    public static string url_achievement = "http://www.elrorix.com/api/unity/achievement.aspx";//	获取游戏的进程头像，与index.aspx类似，以避免接口编码混淆,该项开发内容不完全统一	临时
    public static string url_emailbind = "http://www.elrorix.com/unity/oauth/garden_oauth_bind.aspx";//	邮箱绑定	
    public static string url_lottery = "http://www.elrorix.com/unity/dataexchange/garden_lottery.aspx";//	花语的接口 

    /// <summary>
    /// Reassigns each ip_active-based url_ field, using the current ip_active as prefix and the
    /// same path as the field's initializer. Example: once ip_active is set to a host string H,
    /// url_login becomes H followed by "/api/v2/login". Calling it again after ip_active changes
    /// rebuilds all of them. A field added to the region needs a matching line here, or it keeps
    /// its bare path.
    /// </summary>
    public static void InitUrl(){
        url_weixinglogin = ip_active + "/api/v1/weixinlogin";
        url_login = ip_active + "/api/v2/login";
        url_EmailRegister = ip_active + "/api/v2/mailboxregister";
        url_PhoneRegister = ip_active + "/api/v1/phoneregister?";
        url_phoneFindPassward = ip_active + "/api/v1/phoneforgotpwd";
        url_emailFindPassward = ip_active + "/api/v1/mailboxforgotpwd";
        url_setPassward = ip_active + "/api/v1/updateuserpwd";
        url_bindPhone = ip_active + "/api/v1/updatephone";
        url_bindEmail = ip_active + "/api/v1/updatemailbox";
        url_phoneCode_register = ip_active + "/api/v1/sendphonecode?";
        url_phoneCode_findPwd = ip_active + "/api/v1/sendfindphonecode?";
        url_phoneCode_QQ = ip_active + "/api/v1/sendqqphonecode?";
        url_phoneCode_bind = ip_active + "/api/v1/sendbindphonecode";
        url_sendEmailCode = ip_active + "/api/v2/sendmailboxcode";
        url_token = ip_active + "/api/user/token"; //用于刷新登录状态（实际功能是向互联网查header是否匹配，匹配则有效，返回头文件是否过期，text）	elf
        url_verifytoke = ip_active + "/api/v1/gettoken";
        url_pull = ip_active + "/api/v1/getcdhydata?";//从数据库获得游戏进度（json）	elf，update imm
        url_push = ip_active + "/api/v1/setcdhydata";//提交游戏进度到服务器	update imm!!
        url_news = ip_active + "/api/v1/getappnotice";//获取游戏中的新闻，或者以公告形式体现（json）	ef，json夸名字段
        url_BS = ip_active + "/api/v1/addnlgp?";//插入大脑状态记录（json）	公共空间不需token,eef2015-4-13
        url_Badge = ip_active + "/api/v1/getbadge?";//从数据库获得勋章记录(前10条)（Json）   ogn，需要优质数据来源 2015-4-10 eef
        url_BrainShow = ip_active + "/api/v1/getnlgp?";//获取游戏中的大脑三环，内容待定（json）	公共空间不需token,eef
        url_pushBadge = ip_active + "/api/v1/addbadge";//提交游戏进度到服务器	updata imm!!
        url_PlantCreditsRank = ip_active + "/api/v1/getzengardenplantinfo?";//获取种植排行榜（json）ogn，需要优质数据来源eef2015-4-10
        url_RelaxRanking = ip_active + "/api/v1/getzengardenrelax?";//获取禅定排行榜数据（json）   ogn，需要优质数据来源 2015-4-10 eef
        url_gardengrade = ip_active + "/api/share/index";//获取游戏的进程头像
        url_pushAvatar = ip_active + "/api/v1/uploadavatar";//上传头像对应表单提交方式
        url_settingInfo = ip_active + "/api/v1/updateuserinfo";
        url_qqlogin = ip_active + "/api/v1/qqlogin?";
        //脑力成绩分享
        url_totalBrainData = ip_active + "/api/v1/getnlgpcomplex";//猜遍数据
        url_yearBrainData = ip_active + "/api/v1/getnlgpyearstatistic";//年度数据
        url_monthBrainData = ip_active + "/api/v1/getnlgpmonthstatistic";//月度数据
        url_weekBrainData = ip_active + "/api/v1/getnlgpweekstatistic";//周数据
        url_dayBrainData = ip_active + "/api/v1/getnlgpdaystatistic";//每日数据
        url_rankedBrainData = ip_active + "/api/v1/getnlgpuserleaderboard";//获取超越了用户数据

    }
    #endregion

    //----
    public static bool isLogin = false;
    public static bool openURL = false;
    public static bool isGetNewBadge = false;

    /// <summary>
    /// Starts empty until a caller assigns it.
    /// </summary>
    public static string avatarPath = string.Empty;//玩家头像保存地址
}
