/*
 * Holds game state and key strings as mutable public static fields that any script can read or
 * overwrite, with no instance and no locking. The counters and flags start from the values given
 * here and keep whatever was last written to them for the life of the app domain, because nothing
 * in this class resets them. The string fields serve as fixed names and keys. The two store links
 * are built from the package names once, when the class is first initialized.
 */
using UnityEngine;

public static class GameConstants
{
    public static int activeLevel = 1;
    public static int parkingCount = 0;
    public static int bombCount = 0;
    public static int rateUsCount = 0;
    /// <summary>
    /// Unlike the other counters, activeLevel and activeCharacter start at 1 rather than 0.
    /// </summary>
    public static int toggleAdCheck = 1;
    public static int hitCount = 0;
    public static int policeCarMax = 0;
    public static int swatCarMax = 0;
    public static int activeCivilians = 0;
    public static int starCount = 0;
    public static int privacyCount = 0;
    public static int activeCharacter = 1;
    /// <summary>
    /// The array has exactly 15 entries, so valid indices are 0 through 14 and any other index
    /// throws IndexOutOfRangeException. The array object is shared, so writing one element changes
    /// it for every reader.
    /// </summary>
    public static int[] riderCount = new int[15] { 20, 1, 2, 8, 2, 2, 3, 2, 3, 2, 3, 1, 4, 5, 5};
    //strings
    public static string unlockedLevels = "unlockedLevels";
    public static string rateUs = "rateUs";
    public static string tutorial = "tutorial";
    public static string removeAds = "removeAds";
    public static string car1 = "car1";
    public static string car2 = "car2";
    public static string car3 = "car3";
    public static string currency = "currency";
    public static string pistol = "Handgun";
    public static string smg = "SMG";
    public static string shotgun = "Shotgun";
    public static string rifle = "Assault Rifle";
    /// <summary>
    /// The keys for the ammo loaded in each gun and for each unlocked gun are separate literals, not
    /// derived: changing rifle to "Rifle" leaves rifleLoaded as "Assault Rifle2".
    /// </summary>
    public static string pistolLoaded = "Handgun2";
    public static string smgLoaded = "SMG2";
    public static string shotgunLoaded = "Shotgun2";
    public static string rifleLoaded = "Assault Rifle2";
    public static string pistolUnlocked = "Handgun3";
    public static string smgUnlocked = "SMG3";
    public static string shotgunUnlocked = "Shotgun3";
    public static string rifleUnlocked = "Assault Rifle3";
    public static string privacy = "privacy";
    public static string startCheck = "startCheck";
    public static string AdmobRewardedVideoID = "YOUR_ADMOB_ANDROID_REWARDED_VIDEO_ID";
    public static string AdmobIOSRewardedVideoID = "YOUR_ADMOB_IOS_REWARDED_VIDEO_ID";
    public static string UnityAndroidAdID = "YOUR_UNITY_ANDROID_GAME_ID";
    public static string UnityIOSAdID = "YOUR_UNITY_IOS_GAME_ID";
    public static string packageName = "com.example.miami.mafia.gangster.crime.city.battle.auto.theft";
    public static string marketingPackageName = "com.example.driving.academy.parking.simulator";
    public static string moreAppsLink = "https://play.google.com/store/apps/developer?id=Example+Studio";
    /// <summary>
    /// This is concatenated once during static initialization, which runs in declaration order. It
    /// gets the id only because packageName is declared above it, and a later assignment to
    /// packageName does not change this link.
    /// </summary>
    public static string rateUsLink = "https://play.google.com/store/apps/details?id=" + packageName;
    public static string marketingLink = "https://play.google.com/store/apps/details?id=" + marketingPackageName;

    //booleans
    public static bool isLevelComplete = false;
    /// <summary>
    /// Despite the heading above, this section also holds int counters and the string key
    /// entryCheck, not only booleans.
    /// </summary>
    public static bool isLevelFail = false;
    public static int enemyDeadCount = 0;
    public static int civilianDeadCount = 0;
    public static int policeDeadCount = 0;
    public static int sandCount = 0;
    public static int bulletCount = 0;
    public static bool isAlert = false;
    public static bool grenadeCheck = false;
    public static bool isShooting = false;
    public static bool isRocket = false;
    public static bool firstObjectiveCleared = false;
    public static bool secondObjectiveCleared = false;
    public static bool thirdObjectiveCleared = false;
    public static bool pauseCheck = false;
    public static bool lastEnemyCheck = false;
    public static string entryCheck = "entryCheck";
    public static bool enterCarCheck = false;
    public static bool exitCarCheck = false;
    public static bool drillerCheck = false;
    public static bool snowCheck = false;
    public static bool basketCheck = false;
    public static bool policyPanelOn = false;
}
