/*
 * Checks the ads manager and the vehicle picker through the game's log and scene state. A gameplay
 * run loads the banner and both interstitial services, and shows the banner. A 2D genre makes the
 * ad requests child-directed at the chosen banner position. A stored ad-removal flag keeps every
 * AdMob and Chartboost message out of the log. The vehicle selection screen cycles its two cars
 * and stores the pick. The assertions match exact log wording, so changing a message text breaks
 * them.
 */
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    [Fact]
    public void TheAdsManagerStartsEveryAdOncePerRun()
    {
        GamePlayManager gpm = Play(2);
        Assert.Contains("AdMob banner loaded at Top: YOUR_ADMOB_ANDROID_BANNER_ID", Log);
        Assert.Contains("AdMob banner shown", Log);
        Assert.Contains("AdMob interstitial loaded: YOUR_ADMOB_ANDROID_INTERSTITIAL_ID", Log);
        Assert.Contains("Unity Ads initialised: " + GameConstants.UnityAndroidAdID, Log);
        Assert.Contains("Chartboost interstitial cached: Default", Log);
        Assert.DoesNotContain("child-directed", Log);
        gpm.restartGame();
        Engine.Run(0);
        // The log is not cleared between runs here, so a count of one means the restart and the
        // extra frame added no second banner-shown entry.
        Assert.Equal(1, Count(Log, "AdMob banner shown"));
    }

    [Fact]
    public void A2DGameAsksForChildDirectedAdsAtTheChosenPosition()
    {
        Scenes.Open("2");
        TsAdsManager ads = Find("AdsManager").GetComponent<TsAdsManager>();
        // Genre and position are set before the first frame runs, so the load requests made on
        // that frame already carry them.
        ads.GameGenre = TsAdsManager.GameType.Game2D;
        ads.BannerPosition = TsAdsManager.AMPosition.Bottom;
        Engine.Run(0);
        Assert.Contains("AdMob banner loaded at Bottom: YOUR_ADMOB_ANDROID_BANNER_ID (child-directed)", Log);
        Assert.Contains("AdMob interstitial loaded: YOUR_ADMOB_ANDROID_INTERSTITIAL_ID (child-directed)", Log);
    }

    [Fact]
    public void BoughtAdRemovalSkipsEveryAd()
    {
        // The flag is stored before Play, and game over, restart with ad and level complete then
        // each hit an ad path that must stay silent.
        PlayerPrefs.SetInt(GameConstants.removeAds, 1);
        GamePlayManager gpm = Play(2);
        gpm.GameOver();
        gpm.restartGameWithAd();
        Engine.Run(0);
        Play(2).LevelComplete();
        Assert.DoesNotContain("AdMob", Log);
        Assert.DoesNotContain("Chartboost", Log);
    }

    [Fact]
    public void VehicleSelectionWrapsThroughBothCarsAndStoresTheChoice()
    {
        Scenes.Open("CharacterSelection");
        Engine.Run(0);
        VehicleSelection selection = Find("VehicleSelection").GetComponent<VehicleSelection>();
        Assert.Equal("Luxury Saloon", TextOf("carName"));
        Assert.True(Shown("largeCar") && !Shown("smallCar"));
        selection.nextCar();
        Engine.Run(0);
        Assert.Equal("HunchBack Coupe", TextOf("carName"));
        Assert.True(Shown("smallCar") && !Shown("largeCar"));
        // Trace from the second car: next wraps to the first, the three prev calls go to the
        // second, then the first, then the second again. The stored choice still reads 1 until
        // toLevelSelection writes it as 2.
        selection.nextCar();
        selection.prevCar();
        selection.prevCar();
        selection.prevCar();
        Engine.Run(0);
        Assert.Equal("HunchBack Coupe", TextOf("carName"));
        Assert.Equal(1, GameConstants.activeCharacter);
        selection.toLevelSelection();
        Assert.Equal(2, GameConstants.activeCharacter);
        Assert.Equal("LevelSelection", Scene);

        Scenes.Open("CharacterSelection");
        Engine.Run(0);
        Find("VehicleSelection").GetComponent<VehicleSelection>().toMainMenu();
        Assert.Equal("MainMenu", Scene);
    }
}
