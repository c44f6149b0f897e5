using UnityEngine;
using GoogleMobileAds.Api;

public class RewardedVideo : MonoBehaviour
{
    public GamePlayManager gpm;

    private RewardedAd rewardedAd;

    public void RequestRewardBasedVideo()
    {
#if UNITY_IPHONE
        string adUnitId = GameConstants.AdmobIOSRewardedVideoID;
#else
        string adUnitId = GameConstants.AdmobRewardedVideoID;
#endif
        rewardedAd = new RewardedAd(adUnitId);
        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    public void showAdmobRewardedVideo()
    {
        if (rewardedAd != null && rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
        }
        else
        {
            gpm.rewardText.text = "No Reward At the Moment";
        }
    }

    /// <summary>
    /// The reward skips the level, as a finished Unity Ads video does.
    /// </summary>
    private void HandleUserEarnedReward(object sender, Reward args)
    {
        gpm.nextLevel();
        gpm.gotoLevelSelection();
    }
}
