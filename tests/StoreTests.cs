/*
 * Exercises the in-game gun, ammo and in-app stores, the weapon cycle and the panel toggles
 * through GamePlayManager, using saved PlayerPrefs values for cash and unlocks. Each test seeds
 * PlayerPrefs before calling Play, because the manager is built from those values when play
 * starts. The checks then read cash, unlock flags, ammo counts and which panels are shown after a
 * store call.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Writes the cash to PlayerPrefs before Play so the manager starts with it, then opens the
    /// question, gun store and bullet store panels in that order, which lets a test check both
    /// which panel a purchase closes and which one it opens.
    /// </summary>
    static GamePlayManager PlayWithCash(int cash)
    {
        PlayerPrefs.SetInt(GameConstants.currency, cash);
        GamePlayManager gpm = Play(2);
        gpm.toggleQuestionPanel(true);
        gpm.toggleGunStorePanel(true);
        gpm.toggleBulletStorePanel(true);
        return gpm;
    }

    [Fact]
    public void BuyingAGunPaysForItLoadsAClipAndClosesTheStore()
    {
        GamePlayManager gpm = PlayWithCash(1000);
        // Store item ids are one-based while the arrays are zero-based, so gun 2 maps to Guns[1]
        // and ammos[1]; with 1000 cash it costs 700, leaving 300.
        gpm.buyThisGun(2);
        Assert.Equal(300, Cash);
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.smgUnlocked));
        Assert.Equal(25, gpm.Guns[1].GetComponent<vShooterWeapon>().ammo);
        Assert.Equal(25, gpm.player.GetComponent<vAmmoManager>().ammos[1].count);
        Assert.False(Shown("questionPanel") || Shown("gunStorePanel"));
        Assert.True(Shown("HUD"));
    }

    [Fact]
    public void AGunShortOfCashShowsNotEnoughAndAnOwnedGunCostsNothing()
    {
        GamePlayManager gpm = PlayWithCash(299);
        gpm.buyThisGun(1);
        Assert.True(Shown("notEnoughPanel"));
        Assert.False(Shown("gunStorePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.pistolUnlocked));

        // Marking the pistol as owned and restarting shows that buying a gun already owned charges
        // nothing and leaves the gun store open.
        PlayerPrefs.SetInt(GameConstants.pistolUnlocked, 1);
        gpm = PlayWithCash(1000);
        gpm.buyThisGun(1);
        Assert.Equal(1000, Cash);
        Assert.True(Shown("gunStorePanel"));
    }

    [Fact]
    public void AmmoIsSoldForOwnedGunsOnlyAndWithinTheCash()
    {
        PlayerPrefs.SetInt(GameConstants.rifleUnlocked, 1);
        GamePlayManager gpm = PlayWithCash(1000);
        // Bullet pack 4 costs 800, so 1000 leaves 200, and it puts 75 rounds in reserve plus 25
        // loaded in Guns[3].
        gpm.buyThisBullets(4);
        Assert.Equal(200, Cash);
        Assert.Equal(75, gpm.player.GetComponent<vAmmoManager>().ammos[3].count);
        Assert.Equal(25, gpm.Guns[3].GetComponent<vShooterWeapon>().ammo);
        Assert.False(Shown("bulletStorePanel") || Shown("questionPanel"));

        // Gun 1 is not owned in this run, so the request opens the general store and the cash
        // stays at 200.
        gpm.buyThisBullets(1);
        Assert.True(Shown("storePanel"));
        Assert.Equal(200, Cash);

        // 799 is one short of the 800 pack price, so nothing is charged and the not-enough panel
        // replaces the bullet store.
        gpm = PlayWithCash(799);
        gpm.buyThisBullets(4);
        Assert.True(Shown("notEnoughPanel"));
        Assert.False(Shown("bulletStorePanel"));
        Assert.Equal(799, Cash);
    }

    [Fact]
    public void WeaponsCyclePastUnownedGunsToTheFists()
    {
        PlayerPrefs.SetInt(GameConstants.pistolUnlocked, 1);
        PlayerPrefs.SetInt(GameConstants.rifleUnlocked, 1);
        GamePlayManager gpm = Play(2);
        Animator animator = gpm.player.GetComponent<Animator>();
        vShooterManager shooter = gpm.player.GetComponent<vShooterManager>();
        // With only the pistol and the rifle owned, nextGun goes 1 to 4 to the fists and skips
        // guns 2 and 3; the fists use the punch sprite, AttackID 0 and Guns[4] as the right
        // weapon.
        gpm.nextGun();
        Assert.True(gpm.Guns[0].activeSelf);
        Assert.Equal("pistol", Find("gunBtn").GetComponent<Image>().sprite.name);
        Assert.Same(gpm.shoot, Find("attackBtn").GetComponent<Image>().sprite);
        Assert.Same(gpm.Guns[0], shooter.rightWeapon);
        gpm.nextGun();
        Assert.Equal(4, gpm.activeGun);
        Assert.True(gpm.Guns[3].activeSelf && !gpm.Guns[0].activeSelf);
        Assert.Equal(1, animator.GetInteger("AttackID"));
        gpm.nextGun();
        Assert.Same(gpm.punch, Find("attackBtn").GetComponent<Image>().sprite);
        Assert.False(Shown("ammoCount"));
        Assert.Equal(0, animator.GetInteger("AttackID"));
        Assert.Same(gpm.Guns[4], shooter.rightWeapon);
        // prevGun walks the same owned list backwards, 4 and then 1.
        gpm.prevGun();
        Assert.Equal(4, gpm.activeGun);
        gpm.prevGun();
        Assert.Equal(1, gpm.activeGun);
        gpm.changeGun();
        Assert.Equal(2, gpm.activeGun);
        Assert.Same(gpm.Guns[0], shooter.rightWeapon);
    }

    [Fact]
    public void APurchaseUnlocksItsItems()
    {
        GamePlayManager gpm = Play(2);
        // The unlock-all product sets several saved keys at once, including ad removal, every gun,
        // 25 loaded rifle rounds and 10 unlocked levels, and writes an analytics design event to
        // the log.
        gpm.onSuccess(new Sdkbox.Product { id = "smg.mmg.unlockall", name = "Unlock All" });
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.removeAds));
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.shotgunUnlocked));
        Assert.Equal(25, PlayerPrefs.GetInt(GameConstants.rifleLoaded));
        Assert.Equal(10, PlayerPrefs.GetInt(GameConstants.unlockedLevels));
        Assert.Contains("Analytics design event: InAppPurchase:unlockAll:1", Log);

        gpm.onSuccess(new Sdkbox.Product { id = "smg.mmg.unlockshotgun", name = "Shotgun" });
        Assert.Equal(8, gpm.player.GetComponent<vAmmoManager>().ammos[2].count);
    }

    [Fact]
    public void EachPanelOpensAndClosesAndClosingNotEnoughClosesTheQuestion()
    {
        GamePlayManager gpm = Play(2);
        foreach (string panel in new[] { "questionPanel", "gunStorePanel", "bulletStorePanel", "storePanel", "inAppPanel", "unlockPanel", "confirmPanel", "notEnoughPanel" })
        {
            // Builds each toggle method name by upper-casing the first letter of the panel name,
            // so "questionPanel" becomes toggleQuestionPanel.
            MethodInfo toggle = typeof(GamePlayManager).GetMethod("toggle" + char.ToUpper(panel[0]) + panel.Substring(1));
            toggle.Invoke(gpm, new object[] { true });
            Assert.True(Shown(panel));
            // The question panel stays open on purpose; closing the not-enough panel later in the
            // loop is what hides it, which the check after the loop confirms.
            if (panel != "questionPanel") toggle.Invoke(gpm, new object[] { false });
            Assert.Equal(panel == "questionPanel", Shown(panel));
        }
        Assert.False(Shown("questionPanel"));
        Assert.True(Shown("HUD") && Shown("minimap"));
        gpm.toggleComplatePanel(true);
        Assert.True(Shown("levelCompletePanel"));
        gpm.toggleComplatePanel(false);
        Assert.False(Shown("levelCompletePanel"));
    }
}
