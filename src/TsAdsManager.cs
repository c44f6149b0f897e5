using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using ChartboostSDK;

public class TsAdsManager : MonoBehaviour
{
    [Header("Google Ad Id's")]
    public string PSBannerID = string.Empty;

    [Space(8f)]
    public string PSInterstitialID = string.Empty;

    [Space(8f)]
    public string PSUnityID = string.Empty;

    [Space(20f)]
    public string GooglePackage = string.Empty;

    [Header("Apple Ad Id's")]
    [Space(8f)]
    public string APBannerID = string.Empty;

    [Space(8f)]
    public string APInterstitialID = string.Empty;

    [Space(8f)]
    public string APUnityID = string.Empty;

    [Space(8f)]
    public string AppleURL = string.Empty;
    [Space(20f)]
    public AMPosition BannerPosition;
    [Space(20f)]
    public AccountName GameAccount = AccountName.ProductionAir;
    [Space(20f)]
    public GameType GameGenre = GameType.Game3D;

    public bool IOSBannerTest;
    private static string AMBannerLoc = null;
    private static string AMInterstitialLoc;
    private static string AndroidUnityIDLoc;
    private static string IOSUnityIDLoc;
    private static string AppleUrlLoc;
    private static string BannerPosLoc;
    private static string GooglePackageLoc;
    private static string AccountNameLoc;
    private static string GameGenreLoc;
	private static bool BannerTestLoc;

	public static BannerView banner;
	public static InterstitialAd interstitial;
	
	private void Start()
	{
		if(!FirstTimeFlag){
			FirstTimeFlag = true;
			BannerPosLoc = BannerPosition.ToString();
			AccountNameLoc = GameAccount.ToString();
			GameGenreLoc = GameGenre.ToString();

	#if UNITY_ANDROID
			AMBannerLoc = PSBannerID;
			AMInterstitialLoc = PSInterstitialID;
			AndroidUnityIDLoc = PSUnityID;
			GooglePackageLoc = GooglePackage;
	#endif

	#if UNITY_IPHONE
			AMBannerLoc = APBannerID;
			AMInterstitialLoc = APInterstitialID;
			IOSUnityIDLoc = 	APUnityID;
			AppleUrlLoc = AppleURL;
			BannerTestLoc = IOSBannerTest;
	#endif

	#if UNITY_EDITOR
			AMBannerLoc = PSBannerID;
			AMInterstitialLoc = PSInterstitialID;
			AndroidUnityIDLoc = PSUnityID;
			GooglePackageLoc = GooglePackage;
	#endif

			InitializeAdmobBanner();
			InitializeAdmobInterstitial();
			InitializeUnityAds();
			InitializeChartboost();
		}
	}
	
	public static bool FirstTimeFlag ;
	
	// Banner Methods---------------------------------------
    private static void InitializeAdmobBanner()
    {
        if(BannerPosLoc.Equals("Top"))
		{
			banner = new BannerView(AMBannerLoc,AdSize.SmartBanner, AdPosition.Top);
		}
        else
        {
			banner = new BannerView(AMBannerLoc,AdSize.SmartBanner, AdPosition.Bottom);
        }

		if(PlayerPrefs.GetInt(GameConstants.removeAds,0) == 1)
		{
			return;
		}
		banner.LoadAd(createAdRequest());
		banner.Show();
    }
	
	//Interstitial Methods---------------------------------------
	public static void InitializeAdmobInterstitial()
	{
		if(PlayerPrefs.GetInt(GameConstants.removeAds,0) == 1)
		{
			return;
		}

		if(interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(AMInterstitialLoc);
		interstitial.LoadAd(createAdRequest());
	}
	
	// Show Interstitial Ads
	public static void ShowAdmobInterstitial()
	{
		if(PlayerPrefs.GetInt(GameConstants.removeAds,0) == 1)
		{
			return;
		}
		interstitial.Show();
	}
	
	
	
	private static AdRequest createAdRequest()
	{
		if(GameGenreLoc.Equals("Game2D"))
		{
			return new AdRequest.Builder().
			TagForChildDirectedTreatment(true).                // Game for Kids
			Build();

		}
		else if(GameGenreLoc.Equals("Game3D"))
		{
			return new AdRequest.Builder().Build();
		}
		else
		{
			return  new AdRequest.Builder().Build();
		}
	}


	public static void VisibleAdmob()
	{
		banner.Show();
	}
	
	public static void HideAdmob()
	{
		banner.Hide();
	}

	/// <summary>
	/// //////Unity Ads//////////
	/// </summary>
	public void InitializeUnityAds()
	{
		string str = AndroidUnityIDLoc;
	#if UNITY_IPHONE
		str=IOSUnityIDLoc;
	#endif
		
		
		if(PlayerPrefs.GetInt(GameConstants.removeAds,0) == 1)
		{
			return;
		}

		if(Advertisement.isSupported)
		{
			Advertisement.Initialize(str);
		}
	}
	
	
	public static void ShowUnityAd()
	{
		if(PlayerPrefs.GetInt(GameConstants.removeAds,0) == 1)
		{
			return;
		}

		ShowAdmobInterstitial();
		InitializeAdmobInterstitial();
	}
	
	//Chartboost Ads

	private void InitializeChartboost()
	{

		if(PlayerPrefs.GetInt(GameConstants.removeAds,0) == 1)
		{
			return;
		}
		Chartboost.cacheInterstitial(CBLocation.Default);
	}

	// Show Interstitial Ads
	public static void ShowChartboost()
	{
		if(PlayerPrefs.GetInt(GameConstants.removeAds,0) == 1)
		{
			return;
		}

		Chartboost.showInterstitial(CBLocation.Default);
	}

    public enum AccountName
    {
        ProductionAir,
        DevelopmentNonAir
    }

    public enum GameType
    {
        Game3D,
        Game2D
    }

    public enum AMPosition
    {
        Top,
        Bottom
    }
}
