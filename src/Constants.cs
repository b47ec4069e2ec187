/*
 * Collects shared constants: display strings for currencies, times and counts; the large-number
 * unit suffixes; the counts and limits that size character, boss, farm, combo and shop data; and
 * identifiers for banner ads, reward ads and the store listing.
 */
using System.Collections.ObjectModel;

/// <summary>
/// const values are compiled into every caller, so changing one needs a full rebuild. CHARA_COUNT
/// and EXCHARA_COUNT must match the character tables and the saved arrays loaded with them.
/// </summary>
[System.Serializable]
internal static class Constants
{
    //単位表記
    public const string UNIT_MONEY = "G";
    public const string UNIT_STONE = "ダイヤ";
    public const string UNIT_RAID = "SP";
    public const string REAL_MONEY = "円";
    public const string SECONT_UNIT = "秒";
    public const string MINUTE_UNIT = "分";
    /// <summary>
    /// PER_SECOND is the only unit string that begins with a space.
    /// </summary>
    public const string PER_SECOND = " /秒";
    public const string SECOND_TIMES = "秒分";
    public const string PRESENT = "現在";
    public const string RANK_UNIT = "位";
    public const string TIMES_UNIT = "倍";
    public const string COUNT_UNIT = "回";
    public const string ENEMY_UNIT = "体";

    //単位倍率（10^X）
    public static readonly ReadOnlyCollection<string> UNIT = new ReadOnlyCollection<string>(new string[] {"", "兆", "抒", "澗", "極", "∞", "兆∞" , "抒∞", "澗∞" , "極∞", "∞∞"});

    //キャラ数
    public const int CHARA_COUNT = 20;

    //ボスの数
    public const int BOSS_COUNT = 255;

    //生産施設がレベルアップできる回数
    public const int FARM_LEVEL_MAX = 21;

    //レアキャラ数
    public const int EXCHARA_COUNT = 7;

    //レアキャラの最大Limit
    public const int EXCHARA_LIMIT_MAX = 5;

    //コンボ報酬の数
    public const int COMBO_REWARD_COUNT = 13;

    //レイドボスショップに並ぶアイテム数
    public const int SHOP_ITEM_COUNT = 2;

    //レイドボスショップで出すアイテムの時間制限値
    public const int ITEM_TIME_LIMIT = 5;

    //レイドボスショップで出すアイテムのタッチ制限値
    public const int ITEM_TAP_LIMIT = 3;

    //キャラのスケール（SpriteStudio）
    public const float CHARA_SCALE = 1f;
    
    // アドプロジェクトのアプリID
    public const string APP_ID = "YOUR_AD_APP_ID";
    
    /// <summary>
    /// Store listing address for the Android package.
    /// </summary>
    public const string APP_URL = "https://play.google.com/store/apps/details?id=com.app.RegendKingdom";

    // AndroidアプリのGooglePlayライセンスキー
    public const string GOOGLE_LICENSE_KEY ="YOUR_GOOGLE_LICENSE_KEY";

    //バナーデバッグ時の情報
    public const string BANNER_IOS_FOOT_PUBLISHER_ID = "YOUR_PUBLISHER_ID";
    /// <summary>
    /// All three banner groups use the same publisher ID string. Each platform shares one media ID,
    /// and each banner has its own spot ID.
    /// </summary>
    public const string BANNER_IOS_FOOT_MEDIA_ID = "YOUR_IOS_MEDIA_ID";
    public const string BANNER_IOS_FOOT_SPOT_ID = "YOUR_IOS_FOOT_SPOT_ID";
    
    public const string BANNER_ANDROID_FOOT_PUBLISHER_ID = "YOUR_PUBLISHER_ID";
    public const string BANNER_ANDROID_FOOT_MEDIA_ID = "YOUR_ANDROID_MEDIA_ID";
    public const string BANNER_ANDROID_FOOT_SPOT_ID = "YOUR_ANDROID_FOOT_SPOT_ID";

    public const string BANNER_ANDROID_ICON_PUBLISHER_ID = "YOUR_PUBLISHER_ID";
    public const string BANNER_ANDROID_ICON_MEDIA_ID = "YOUR_ANDROID_MEDIA_ID";
    public const string BANNER_ANDROID_ICON_SPOT_ID = "YOUR_ANDROID_ICON_SPOT_ID";

    
    // アイモバのリワード広告用定数
    public const string REWARD_SITE_ID = "YOUR_REWARD_SITE_ID";
    /// <summary>
    /// The site ID, key and campaign ID are kept together as the settings for the reward ad.
    /// </summary>
    public const string REWARD_SITE_KEY = "YOUR_REWARD_SITE_KEY";
    public const string REWARD_CAMPAIGN_ID = "YOUR_REWARD_CAMPAIGN_ID";

    public const string REWARD_CALLBACK_URL = "androidregendkingdom://greereward"; // for Android
}
