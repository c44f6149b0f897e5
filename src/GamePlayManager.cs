/*
 * Runs one gameplay scene: Start resets the shared GameConstants flags and loads saved ammo,
 * gameControl plays each level's scripted story one step per call, and the other methods handle
 * getting into and out of cars, switching weapons, wanted stars, the store and the pause, fail and
 * complete screens. objectiveCount is the step cursor. Calls from enterCar, from Update's
 * kill-count checks and from continueAfterKills each move it forward by one step. Ammo is held in
 * the vAmmoManager reserve and in each weapon's loaded count; setAllAmmo copies PlayerPrefs into
 * them at start and saveAllAmmo copies them back before the scene is left. adCheck makes GameOver
 * and LevelComplete exclusive and one-shot per scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.AI;

/// <summary>
/// Holds the scene-wide references and per-scene state; most public methods are wired to UI buttons
/// or called by Invoke by name, so renaming them breaks those string lookups.
/// </summary>
public class GamePlayManager : MonoBehaviour {

	public GameObject player;
	public GameObject activeCar;
	public GameObject mainCam;
	public GameObject carCam;
	public GameObject mainCanvas;
	public GameObject playerControls;
	public GameObject carControls;
	/// <summary>
	/// Panels shown and hidden by the toggle methods; pause, fail, complete and the question panel
	/// also hide mainCanvas and the minimap while they are open.
	/// </summary>
	public GameObject pausePanel;
	public GameObject levelFailPanel;
	public GameObject levelCompletePanel;
	public GameObject confirmPanel;
	public GameObject rateUsPanel;
	public GameObject unlockPanel;
	public GameObject storePanel;
	public GameObject notEnoughPanel;
	public GameObject questionPanel;
	public GameObject gunStorePanel;
	public GameObject bulletStorePanel;
	public GameObject inAppPanel;
	public GameObject minimap;
	/// <summary>
	/// Holds the per-level trigger and target objects (meeting points, garage, level cars, enemy
	/// groups) that gameControl activates and deactivates as the story advances.
	/// </summary>
	public LevelManager lm;
	public Timer time;
	public GameObject killbar;
	public DialogScript dialogScript;
	public Text rewardText;
	public GameObject nextBtn;
	/// <summary>
	/// Only arrow[0] is used, switched on and off during level 1's script.
	/// </summary>
	public GameObject[] arrow;
	public Text kills;
	/// <summary>
	/// Story step cursor for the current level: starts at 1, each gameControl call runs the case
	/// matching its value and then adds one, and the final case of each level sets it back to 1.
	/// </summary>
	public int objectiveCount = 1;
	/// <summary>
	/// One-shot latch for the level 5 to 9 kill thresholds in Update; only one level runs per
	/// scene, so one shared flag is enough.
	/// </summary>
	private bool oneTimeCheck = false;
	/// <summary>
	/// One-shot latch for level 4's kill threshold in Update.
	/// </summary>
	private bool twoTimeCheck = false;
	/// <summary>
	/// Set by whichever of GameOver or LevelComplete runs first; after that both do nothing, so a
	/// level can't be failed after it has been completed, nor completed twice.
	/// </summary>
	private bool adCheck = false;
	private bool sirenCheck = false;
	/// <summary>
	/// Written false by pauseGame and true by resumeGame.
	/// </summary>
	public bool updateCheck = false;
	/// <summary>
	/// Latch so that Update calls GameOver only once after GameConstants.isLevelFail turns true.
	/// </summary>
	public bool reverseCheck = false;
	private bool steeringCheck = false;
	private bool handBrakeCheck = false;
	private bool radialBarCheck = false;
	private bool radialBarCheck2 = false;
	public GameObject radialProgressBar;
	public GameObject loadingBar;
	public Slider health;
	public GameObject enterCarBtn;
	public GameObject exitCarBtn;
	/// <summary>
	/// Gate for handleStars: a tier is applied only while this is false, and applying any tier sets
	/// it true, so later calls change nothing until other code sets it back to false.
	/// </summary>
	public bool isSet = false;
	public GameObject policeParentObj;
	/// <summary>
	/// Wanted-star icons; handleStars lights stars[0] up to stars[n-1] for n stars, and coolDown
	/// hides all five.
	/// </summary>
	public GameObject[] stars;

	/// <summary>
	/// Index 0 to 3 are pistol, SMG, shotgun and rifle (matching the ammo keys in saveAllAmmo);
	/// index 4 is the unarmed slot, deactivated like the others but still passed to SetRightWeapon.
	/// </summary>
	public GameObject[] Guns;
	/// <summary>
	/// Weapon slot 1 to 4 for Guns[0] to Guns[3], and 5 for unarmed. nextGun and prevGun treat it
	/// as the slot now equipped, while changeGun treats it as the slot to equip on its next call.
	/// </summary>
	public int activeGun =1;
	/// <summary>
	/// Button icons indexed like Guns; nextGun and prevGun show gunImg[slot - 1].
	/// </summary>
	public Sprite[] gunImg;
	public GameObject gunBtn;
	public GameObject attackBtn;
	public Sprite punch;
	public Sprite shoot;
	/// <summary>
	/// Ammo readout, hidden when unarmed or driving.
	/// </summary>
	public GameObject ammoCount;
	/// <summary>
	/// Minimap marker, re-parented to the car on entry and back to the player on exit so it follows
	/// whatever is being controlled.
	/// </summary>
	public GameObject mapArrow;
	public GameObject tutorial;

	/// <summary>
	/// Found in Start and used by RequestRewardedVideo and showAdmobRewardedVideo; those throw if
	/// no RewardedVideo exists in the scene.
	/// </summary>
	private RewardedVideo rewardBasedVideoAd= null;

	/// <summary>
	/// Holds the reserve counts per weapon name; it must be assigned before setAllAmmo, saveAllAmmo
	/// or saveAmmo run.
	/// </summary>
	private vAmmoManager ammoManager;

	public Text playerCash;

	public AudioSource BtnSound;
	public AudioSource copDeathSound;
	public AudioSource civilianDeathSound;
	public AudioSource typeWriterSound;

	public AudioListener listener;

	// Use this for initialization
	void Start () {
		// GameConstants members are static and outlive scene loads, so every level-progress flag
		// and counter is cleared here; otherwise a restart would inherit the previous run's kills,
		// alerts or completion state.
		GameConstants.isLevelComplete = false;
		GameConstants.isLevelFail = false;
		GameConstants.firstObjectiveCleared = false;
		GameConstants.secondObjectiveCleared = false;
		GameConstants.thirdObjectiveCleared = false;
		GameConstants.isAlert = false;
		GameConstants.enemyDeadCount = 0;
		GameConstants.hitCount = 0;
		GameConstants.bulletCount = 0;
		GameConstants.lastEnemyCheck = false;

		// restart cop AI
		mainCam.GetComponent<CreateAI>().policeAICount = 0;
		mainCam.GetComponent<CreateAI>().swatAICount = 0;

		// Zero car limits and zero stars: a fresh scene starts with no wanted level.
		GameConstants.policeCarMax = 0;
		GameConstants.swatCarMax = 0;
		GameConstants.starCount = 0;

		// Level 9 is the last level gameControl has a script for, so there is no next level to
		// offer.
		if (GameConstants.activeLevel==9) {
			nextBtn.SetActive(false);
		}
		/* disableed Autorotation */
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// The rewarded video is requested one second later, after this lookup, and not right away.
		rewardBasedVideoAd = GameObject.FindObjectOfType<RewardedVideo>();
		Invoke("RequestRewardedVideo", 1.0f);

		// Pause, fail and complete set timeScale to 0, and timeScale is global across scenes, so
		// it is restored whenever a scene starts.
		Time.timeScale = 1f;

		Advertisement.Initialize(GameConstants.UnityAndroidAdID);

		// Needed before setAllAmmo, which looks up the player's ammo entries through this
		// reference.
		ammoManager = player.gameObject.GetComponent<vAmmoManager>();

		// Copies the saved reserve and loaded counts into the live weapons.
		setAllAmmo();
		// Starts unarmed, so the first nextGun call wraps to slot 1 and the first prevGun call
		// moves to slot 4.
		activeGun = 5;

		Analytics.LogScreen("GamePlay:" + GameConstants.activeLevel);
		Analytics.LogLevelStart(GameConstants.activeLevel);

		// A stored 1 means setTutorial has already run on an earlier play, so the tutorial stays
		// hidden.
		if (PlayerPrefs.GetInt(GameConstants.tutorial, 0) == 1) {
			tutorial.SetActive(false);
		}

	}

	/// <summary>
	/// Bullet store. val 1 to 4 selects pistol, SMG, shotgun or rifle at a cost of 200, 400, 600 or
	/// 800. A locked gun opens the store panel instead, and too little currency opens the
	/// not-enough panel. A purchase adds a clip to the reserve and overwrites the loaded count: a
	/// pistol with 10 in reserve and 3 loaded ends with 102 in reserve and 8 loaded. The currency
	/// change is saved at once, but the ammo reaches PlayerPrefs only when saveAllAmmo runs.
	/// </summary>
	public void buyThisBullets(int val){
		switch(val){
		case 1:
			if (PlayerPrefs.GetInt(GameConstants.pistolUnlocked) == 1) {
				if (PlayerPrefs.GetInt (GameConstants.currency) >= 200) {
					saveAmmo (GameConstants.pistol, 0, 8, 92);
					// Currency is read again here, after saveAmmo, and reduced by the price; the
					// earlier check guarantees the result is not negative.
					PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) - 200);
					PlayerPrefs.Save ();
					toggleQuestionPanel(false);
					toggleBulletStorePanel (false);
				} else {
					toggleNotEnoughPanel (true);
					toggleBulletStorePanel (false);
				}
			} else {
				toggleStorePanel (true);
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt(GameConstants.smgUnlocked) == 1) {
				if (PlayerPrefs.GetInt (GameConstants.currency) >= 400) {
					saveAmmo (GameConstants.smg, 1, 25, 75);
					PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) - 400);
					PlayerPrefs.Save ();
					toggleQuestionPanel(false);
					toggleBulletStorePanel (false);
				} else {
					toggleNotEnoughPanel (true);
					toggleBulletStorePanel (false);
				}
			} else {
				toggleStorePanel (true);
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt(GameConstants.shotgunUnlocked) == 1) {
				if (PlayerPrefs.GetInt (GameConstants.currency) >= 600) {
					saveAmmo (GameConstants.shotgun, 2, 8, 92);
					PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) - 600);
					PlayerPrefs.Save ();
					toggleQuestionPanel(false);
					toggleBulletStorePanel (false);
				} else {
					toggleNotEnoughPanel (true);
					toggleBulletStorePanel (false);
				}
			} else {
				toggleStorePanel (true);
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt(GameConstants.rifleUnlocked) == 1) {
				if (PlayerPrefs.GetInt (GameConstants.currency) >= 800) {
					saveAmmo (GameConstants.rifle, 3, 25, 75);
					PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) - 800);
					PlayerPrefs.Save ();
					toggleQuestionPanel(false);
					toggleBulletStorePanel (false);
				} else {
					toggleNotEnoughPanel (true);
					toggleBulletStorePanel (false);
				}
			} else {
				toggleStorePanel (true);
			}
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Gun store for the two guns sold for currency: val 1 unlocks the pistol for 300 and val 2 the
	/// SMG for 700. An already unlocked gun is neither charged nor changed. Other values do
	/// nothing.
	/// </summary>
	public void buyThisGun(int val){
		switch (val) {
		case 1:
			if (PlayerPrefs.GetInt(GameConstants.pistolUnlocked) == 1) {
			}	else if (PlayerPrefs.GetInt (GameConstants.currency) >= 300) {
				// The unlock flag is written before saveAmmo so the weapon cycling methods accept
				// the gun at once; saveAmmo gives 8 in reserve and 8 loaded.
				PlayerPrefs.SetInt (GameConstants.pistolUnlocked, 1);
				saveAmmo(GameConstants.pistol,0,8,8);
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) - 300);
				PlayerPrefs.Save ();
				toggleQuestionPanel(false);
				toggleGunStorePanel (false);
			} else {
				toggleNotEnoughPanel (true);
				toggleGunStorePanel (false);
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt(GameConstants.smgUnlocked) == 1) {
				Debug.Log("hahah 2");
			}else if (PlayerPrefs.GetInt (GameConstants.currency) >= 700) {
				PlayerPrefs.SetInt (GameConstants.smgUnlocked, 1);
				// An SMG purchase gives 25 in reserve and 25 loaded.
				saveAmmo(GameConstants.smg,1,25,25);
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) - 700);
				PlayerPrefs.Save ();
				toggleQuestionPanel(false);
				toggleGunStorePanel (false);
			} else {
				toggleNotEnoughPanel (true);
				toggleGunStorePanel (false);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Runs exactly one scripted step of the current level and moves objectiveCount on. Steps show
	/// dialogue lines, swap the dialogue box for the objective box, or turn on the next trigger
	/// object from lm. The last case of each level pays out currency, calls LevelComplete and
	/// resets the cursor to 1. Rewards are 100 for level 1, 200 for levels 2 and 3, 300 for levels
	/// 4 and 5, 400 for levels 6 and 7, and 500 for levels 8 and 9. Unknown levels and steps past
	/// the end do nothing.
	/// </summary>
	public void gameControl(){
		switch (GameConstants.activeLevel) {
		case 1:
			switch (objectiveCount) {
			case 1:
				dialogScript.hideDialogBox ();
				// The main camera is switched back on here at the start of level 1's script.
				mainCam.SetActive (true);
				dialogScript.showObjectiveBox ("Goto the nearest Phone Booth to call Cousin Vinnie!");
				arrow [0].SetActive (true);
				// The phone-booth trigger is active from this step on, so the player can reach it
				// only after this objective is shown.
				lm.level1Phone.SetActive (true);
				objectiveCount++;
				break;
			case 2:
				dialogScript.hideObjBox ();
				objectiveCount++;
				break;
			case 3:
				dialogScript.showDialogBox ("Vinnie: Hello!");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 4:
				dialogScript.showDialogBox ("Tony: Haaaay Cousin Vinnie! Its Me, Tony!");
				objectiveCount++;
				break;
			case 5:
				dialogScript.showDialogBox ("Vinnie: Tony Who!");
				objectiveCount++;
				break;
			case 6:
				dialogScript.showDialogBox ("Tony: Woah Cuz, You Forgot the Person Who Sacrificed 3 Years Of His Life In Jail for the Family");
				objectiveCount++;
				break;
			case 7:
				dialogScript.showDialogBox ("Vinnie: Tony My Man! You Got Out of Jail");
				objectiveCount++;
				break;
			case 8:
				dialogScript.showDialogBox ("Tony: Yeah! They Got fooled by my Good Behaviour! Hahahahahaha ");
				objectiveCount++;
				break;
			case 9:
				dialogScript.showDialogBox ("Vinnie: buahahahaha! Good Behaviour! Thats a joke, Come to my Place in Downtown and lets Discuss Your Future");
				objectiveCount++;
				break;
			case 10:
				dialogScript.showDialogBox ("Tony: OK, Vinnie, see You soon!");
				objectiveCount++;
				break;
			case 11:
				dialogScript.hideDialogBox ();
				dialogScript.showObjectiveBox ("Steal A Car and Goto Cousin Vinnie's Place in Downtown!  Its the V in the MiniMap on the Top Right Corner of Screen");
				// Both this step and the next set vinniePoint active; the call is repeated, so the
				// order of the two steps doesn't matter for it.
				lm.vinniePoint.SetActive (true);
				objectiveCount++;
				break;
			case 12:
				dialogScript.hideObjBox ();
				lm.vinniePoint.SetActive (true);
				objectiveCount++;
				break;
			case 13:
				dialogScript.showDialogBox ("Vinnie: Tony My Man! How are You Cuz?");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 14:
				dialogScript.showDialogBox ("Tony: Hey Cuz! How Everything Going Man, how's the Business?");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 15:
				dialogScript.showDialogBox ("Vinnie: Business is not Good, Gangsters have taken over the City and stole our business");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 16:
				dialogScript.showDialogBox ("Tony: Gangsters! Which Gangsters?");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 17:
				dialogScript.showDialogBox ("Vinnie: Every One! The Mexicans, Cubans, Puerto Ricans Gansgters");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 18:
				dialogScript.showDialogBox ("Tony: Why aren't the Bosses doing something, we should start whacking them one by one!");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 19:
				dialogScript.showDialogBox ("Vinnie: The Boss has made up a Plan specifically for You, but at the moment he wants you To lay low!");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 20:
				dialogScript.showDialogBox ("Tony: You know i cant keep quiet for a while, i must do something to Satisfy my Thirst!");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 21:
				dialogScript.showDialogBox ("Vinnie: The Boss knows that and wants you to do some small work at the moment!");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 22:
				dialogScript.showDialogBox ("Tony: Whats That!");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 23:
				dialogScript.showDialogBox ("Vinnie: Steal Some Sweet and Expensive Cars for Cash! Goto the City Center and Steal Any Sports Car parked There.");
				arrow [0].SetActive (false);
				objectiveCount++;
				break;
			case 24:
				dialogScript.hideDialogBox ();
				dialogScript.showObjectiveBox ("Steal Any Parked Car in City Center");
				// The level car is turned on and the meeting point turned off in the same step, so
				// only one target is live at a time.
				lm.level1Car.SetActive (true);
				lm.vinniePoint.SetActive (false);
				objectiveCount++;
				break;
			case 25:
				dialogScript.hideObjBox ();
				objectiveCount++;
				break;
			case 26:
				dialogScript.showObjectiveBox ("Now Park this Car in Vinnie's Station");
				objectiveCount++;
				break;
			case 27:
				dialogScript.hideObjBox ();
				lm.vinnieGarage.SetActive (true);
				objectiveCount++;
				break;
			case 28:
				// The reward is saved before LevelComplete, which freezes time and opens the
				// complete panel.
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) + 100);
				PlayerPrefs.Save ();
				LevelComplete ();
				// Reset after LevelComplete so a restarted or later script begins at step 1.
				objectiveCount=1;
				break;
			default:
				break;
			}
			break;

		case 2:
			switch (objectiveCount) {
			case 1:
				dialogScript.hideObjBox ();
				lm.vinniePoint.SetActive (true);
				objectiveCount++;
				break;
			case 2:
				dialogScript.showDialogBox ("Tony: Shoot Cuz!");
				objectiveCount++;
				break;
			case 3:
				dialogScript.showDialogBox ("Vinnie: A Client of mine needs a Family Car, You know SUV Car for his... lets just Say Second Family");
				objectiveCount++;
				break;
			case 4:
				dialogScript.showDialogBox ("Tony: No Problem Cuz, Any Particular One They Like");
				objectiveCount++;
				break;
			case 5:
				dialogScript.showDialogBox ("Vinnie: There is a Red SUV Parked in China Town, Steal that One ");
				objectiveCount++;
				break;
			case 6:
				dialogScript.showDialogBox ("Tony: Consider it Done Vinnie my Man");
				objectiveCount++;
				break;
			case 7:
				dialogScript.hideDialogBox ();
				lm.level2SUV.SetActive (true);
				lm.vinniePoint.SetActive (false);
				objectiveCount++;
				break;
			case 8:
				dialogScript.showObjectiveBox ("Now Park this Car in Vinnie's Station");
				objectiveCount++;
				break;
			case 9:
				dialogScript.hideObjBox ();
				lm.vinnieGarage.SetActive (true);
				objectiveCount++;
				break;
			case 10:
				// Level 2 pays 200; the flow before it is the same as level 1: meet, fetch the
				// car, park it in the garage.
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) + 200);
				PlayerPrefs.Save ();
				LevelComplete ();
				objectiveCount=1;
				break;
			default:
				break;
			}
			break;

		case 3:
			switch (objectiveCount) {
			case 1:
				dialogScript.hideObjBox ();
				lm.vinniePoint.SetActive (true);
				objectiveCount++;
				break;
			case 2:
				dialogScript.showDialogBox ("Tony: What Happened Vinnie!");
				objectiveCount++;
				break;
			case 3:
				dialogScript.showDialogBox ("Vinnie: A Client of mine has requested a Strange and Dangerous Wish");
				objectiveCount++;
				break;
			case 4:
				dialogScript.showDialogBox ("Tony: I Like Danger, Whats the Request");
				objectiveCount++;
				break;
			case 5:
				dialogScript.showDialogBox ("Vinnie: There is Classic Car for Auction Near the Museum, My Client wants that Car");
				objectiveCount++;
				break;
			case 6:
				dialogScript.showDialogBox ("Tony: Whats So Dangerous About That");
				objectiveCount++;
				break;
			case 7:
				dialogScript.showDialogBox ("Vinnie: Cops are Protecting the Car Man, You might get Got, Get a Gun From Gun Store First");
				objectiveCount++;
				break;
			case 8:
				dialogScript.showDialogBox ("Tony: No Worries Cuz, will Deliver you The car");
				objectiveCount++;
				break;
			case 9:
				dialogScript.hideDialogBox ();
				lm.vinniePoint.SetActive (false);
				// The classic car target and the gun-store objective go live together; the cursor
				// stops here until the next call.
				lm.level3Car.SetActive (true);
				dialogScript.showObjectiveBox ("Goto The Gun Store and Buy a Gun, then Steal the Classic Car");
				objectiveCount++;
				break;
			case 10:
				dialogScript.hideObjBox ();
				objectiveCount++;
				break;
			case 11:
				dialogScript.showObjectiveBox ("Goto Any Cooldown Point to Escape From Police Or Park this Car in Vinnie's Station");
				objectiveCount++;
				break;
			case 12:
				dialogScript.hideObjBox ();
				lm.vinnieGarage.SetActive (true);
				objectiveCount++;
				break;
			case 13:
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) + 200);
				PlayerPrefs.Save ();
				LevelComplete ();
				objectiveCount=1;
				break;
			default:
				break;
			}
			break;

		case 4:

			switch (objectiveCount) {
			case 1:
				dialogScript.hideObjBox ();
				lm.vinniePoint.SetActive (true);
				objectiveCount++;
				break;
			case 2:
				dialogScript.showDialogBox ("Tony: Whats Up Cuz, Whats the Good News?");
				objectiveCount++;
				break;
			case 3:
				dialogScript.showDialogBox ("Vinnie: Uncle Donald wants to meet you for some Work, he says you are ready for the next Job");
				objectiveCount++;
				break;
			case 4:
				dialogScript.showDialogBox ("Tony: What does Uncle Donny has in Mind for Me?");
				objectiveCount++;
				break;
			case 5:
				dialogScript.showDialogBox ("Vinnie: Beats Me Cuz, Goto Him and find out!");
				objectiveCount++;
				break;
			case 6:
				dialogScript.showDialogBox ("Tony: Ok, lets see...");
				objectiveCount++;
				break;
			case 7:
				dialogScript.hideDialogBox ();
				lm.vinniePoint.SetActive (false);
				lm.donaldPoint.SetActive (true);
				dialogScript.showObjectiveBox ("Goto Uncle Donny's Place");
				objectiveCount++;
				break;
			case 8:
				dialogScript.hideObjBox ();
				objectiveCount++;
				break;
			case 9:
				dialogScript.showDialogBox ("Donald: Tony! Glad to see You, I heard alot about you");
				objectiveCount++;
				break;
			case 10:
				dialogScript.showDialogBox ("Tony: Hey Uncle Donald, I am Happy to see You.");
				objectiveCount++;
				break;
			case 11:
				dialogScript.showDialogBox ("Donald: Please Tony! Call me Donny!");
				objectiveCount++;
				break;
			case 12:
				dialogScript.showDialogBox ("Tony: OK, Donny, What Do you Want from Me?");
				objectiveCount++;
				break;
			case 13:
				dialogScript.showDialogBox ("Donald: That was Fast, Ok Tony, I am in the threatning Business, I warn and threat People who dont fear Us");
				objectiveCount++;
				break;
			case 14:
				dialogScript.showDialogBox ("Tony: I like that, so who do you want to threat");
				objectiveCount++;
				break;
			case 15:
				dialogScript.showDialogBox ("Donald: A Client of Mine is not Paying his Dues, Beat Him Up so he Knows to Always Pay on Time, Be Careful He has Thugs Now");
				objectiveCount++;
				break;
			case 16:
				dialogScript.showDialogBox ("Tony: Consider it Done Donny!");
				objectiveCount++;
				break;
			case 17:
				dialogScript.hideDialogBox ();
				lm.donaldPoint.SetActive (false);
				dialogScript.showObjectiveBox ("Beat Up the Rogue Client and his Thugs");
				objectiveCount++;
				break;
			case 18:
				dialogScript.hideObjBox();
				// The level 4 enemies are turned on only after the objective box is hidden; Update
				// later calls gameControl when three of them are dead, which reaches the payout
				// step.
				lm.level4Obj.SetActive (true);
				objectiveCount++;
				break;
			case 19:
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) + 300);
				PlayerPrefs.Save ();
				LevelComplete ();
				objectiveCount=1;
				break;
			default:
				break;
			}
			break;
		case 5:

			switch (objectiveCount) {
			case 1:
				dialogScript.hideObjBox ();
				lm.donaldPoint.SetActive (true);
				objectiveCount++;
				break;
			case 2:
				dialogScript.showDialogBox ("Donald: Tony! I Got Some Important Work For You");
				objectiveCount++;
				break;
			case 3:
				dialogScript.showDialogBox ("Tony: Whats the Matter Donny?");
				objectiveCount++;
				break;
			case 4:
				dialogScript.showDialogBox ("Donald: A Group of Mexicans is causing trouble in Our Midtown District, I want you to teach them a Good Lesson");
				objectiveCount++;
				break;
			case 5:
				dialogScript.showDialogBox ("Tony: OK, Donny, consider it Done");
				objectiveCount++;
				break;
			case 6:
				dialogScript.showDialogBox ("Donald: Wait Donny, They May be a lot of Gangsters, Goto the Gun Store and Buy SMG");
				objectiveCount++;
				break;
			case 7:
				dialogScript.showDialogBox ("Tony: Good Idea Uncle Don, I Mean Donny!");
				objectiveCount++;
				break;
			case 8:
				dialogScript.hideDialogBox ();
				lm.donaldPoint.SetActive (false);
				dialogScript.showObjectiveBox ("Goto the Gun Store and Buy SMG, then Beat Up the Gangters");
				objectiveCount++;
				break;
			case 9:
				dialogScript.hideObjBox();
				// Levels 5 to 9 follow the same pattern: the enemy group is turned on here, and
				// Update schedules continueAfterKills once the level's kill count is reached,
				// which runs the payout step.
				lm.level5Obj.SetActive (true);
				objectiveCount++;
				break;
			case 10:
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) + 300);
				PlayerPrefs.Save ();
				LevelComplete ();
				objectiveCount=1;
				break;
			default:
				break;
			}
			break;
		case 6:

			switch (objectiveCount) {
			case 1:
				dialogScript.hideObjBox ();
				lm.donaldPoint.SetActive (true);
				objectiveCount++;
				break;
			case 2:
				dialogScript.showDialogBox ("Donald: Tony! I Got Some Good News for You");
				objectiveCount++;
				break;
			case 3:
				dialogScript.showDialogBox ("Tony: Whats that Donnie!");
				objectiveCount++;
				break;
			case 4:
				dialogScript.showDialogBox ("Donald: The Boss Alphonse  has Noticed you, and wants to meet you for a Job");
				objectiveCount++;
				break;
			case 5:
				dialogScript.showDialogBox ("Tony: Whoah Man, The Boss wants to see me For a Job, Thats Big");
				objectiveCount++;
				break;
			case 6:
				dialogScript.showDialogBox ("Donald: Not so Fast Tony, He has a test Job For You Do this and He will Meet You");
				objectiveCount++;
				break;
			case 7:
				dialogScript.showDialogBox ("Tony: Sure Donnie, Whats the Job?");
				objectiveCount++;
				break;
			case 8:
				dialogScript.showDialogBox ("Donald: A Client of Ours has Ratted on Us and told the Police, The Boss wants the Rat Dead ");
				objectiveCount++;
				break;
			case 9:
				dialogScript.showDialogBox ("Tony: The Rat is Dead Already! Donnie");
				objectiveCount++;
				break;
			case 10:
				dialogScript.showDialogBox ("Donald: Wait Man Listen, The Police is Protecting Him Man, Be Careful");
				objectiveCount++;
				break;
			case 11:
				dialogScript.showDialogBox ("Tony: Dont Worry Donnie, its a Piece of Cake for me");
				objectiveCount++;
				break;
			case 12:
				dialogScript.hideDialogBox ();
				lm.donaldPoint.SetActive (false);
				dialogScript.showObjectiveBox ("Kill the Rat and the Police Protecting The Rat");
				objectiveCount++;
				break;
			case 13:
				dialogScript.hideObjBox();
				lm.level6Obj.SetActive (true);
				objectiveCount++;
				break;
			case 14:
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) + 400);
				PlayerPrefs.Save ();
				LevelComplete ();
				objectiveCount=1;
				break;
			default:
				break;
			}
			break;
		case 7:

			switch (objectiveCount) {
			case 1:
				dialogScript.hideObjBox ();
				lm.alphonsePoint.SetActive (true);
				objectiveCount++;
				break;
			case 2:
				dialogScript.showDialogBox ("Alphonse: Tony! Tony! Tony! Its Nice to Meet You");
				objectiveCount++;
				break;
			case 3:
				dialogScript.showDialogBox ("Tony: Thanks Boss, I hope I have done alright for the Family");
				objectiveCount++;
				break;
			case 4:
				dialogScript.showDialogBox ("Alphonse: You have Done Great My Boy, the Best there is...");
				objectiveCount++;
				break;
			case 5:
				dialogScript.showDialogBox ("Tony: Thanks Boss, Anything for the Family");
				objectiveCount++;
				break;
			case 6:
				dialogScript.showDialogBox ("Alphonse: I have Good News for You Tony, You are now my Personal Hitman and Do My handPicked Jobs");
				objectiveCount++;
				break;
			case 7:
				dialogScript.showDialogBox ("Tony: Thats is My Good Fortune Boss, What Do You want Done at the Moment");
				objectiveCount++;
				break;
			case 8:
				dialogScript.showDialogBox ("Alphonse: A Client of Ours wants his Mistress Dead, cause she wants to tell on his Family, We dont want Our Clients Family Destroyed.");
				objectiveCount++;
				break;
			case 9:
				dialogScript.showDialogBox ("Tony: Say No More Boss, Anything for You");
				objectiveCount++;
				break;
			case 10:
				dialogScript.showDialogBox ("Alphonse: Be Careful Tony, She has got Police Protection");
				objectiveCount++;
				break;
			case 11:
				dialogScript.showDialogBox ("Tony: Dont Worry Boss, Danger is my Middle Name");
				objectiveCount++;
				break;
			case 12:
				dialogScript.hideDialogBox ();
				lm.alphonsePoint.SetActive (false);
				dialogScript.showObjectiveBox ("Kill the Mistress and the Four Cops Protecting her");
				objectiveCount++;
				break;
			case 13:
				dialogScript.hideObjBox();
				lm.level7Obj.SetActive (true);
				objectiveCount++;
				break;
			case 14:
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) + 400);
				PlayerPrefs.Save ();
				LevelComplete ();
				objectiveCount=1;
				break;
			default:
				break;
			}
			break;
		case 8:

			switch (objectiveCount) {
			case 1:
				dialogScript.hideObjBox ();
				lm.alphonsePoint.SetActive (true);
				objectiveCount++;
				break;
			case 2:
				dialogScript.showDialogBox ("Alphonse: Tony! I was just thinking about You");
				objectiveCount++;
				break;
			case 3:
				dialogScript.showDialogBox ("Tony: Its my Good Fortune Boss");
				objectiveCount++;
				break;
			case 4:
				dialogScript.showDialogBox ("Alphonse: I have another Important Job for You Tony");
				objectiveCount++;
				break;
			case 5:
				dialogScript.showDialogBox ("Tony: Just say What you Want boss and Worry No More");
				objectiveCount++;
				break;
			case 6:
				dialogScript.showDialogBox ("Alphonse: Thats Why I Like You Tony, Ok, heres the Deal, A Client of Mine has Betrayed me and Joined The Russians Mafia, Kill Him before Tells them My Secrets");
				objectiveCount++;
				break;
			case 7:
				dialogScript.showDialogBox ("Tony: Consider the Snitch Dead Boss");
				objectiveCount++;
				break;
			case 8:
				dialogScript.hideDialogBox ();
				lm.alphonsePoint.SetActive (false);
				dialogScript.showObjectiveBox ("Kill the Betraying Client and the Six Russian Gangsters Protecting him");
				objectiveCount++;
				break;
			case 9:
				dialogScript.hideObjBox();
				lm.level8Obj.SetActive (true);
				objectiveCount++;
				break;
			case 10:
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) + 500);
				PlayerPrefs.Save ();
				LevelComplete ();
				objectiveCount=1;
				break;
			default:
				break;
			}
			break;
		case 9:

			switch (objectiveCount) {
			case 1:
				dialogScript.hideObjBox ();
				lm.alphonsePoint.SetActive (true);
				objectiveCount++;
				break;
			case 2:
				dialogScript.showDialogBox ("Tony: Boss! Whats the Matter You Look Worried! ");
				objectiveCount++;
				break;
			case 3:
				dialogScript.showDialogBox ("Alphone: Its Those Damn Russians Mafia, They are spreading like Wildfire in Down Town");
				objectiveCount++;
				break;
			case 4:
				dialogScript.showDialogBox ("Tony: Just Tell Me What you Want Boss, You want them Gone?");
				objectiveCount++;
				break;
			case 5:
				dialogScript.showDialogBox ("Alphone: Do that and the Entire Down Town is yours to Keep");
				objectiveCount++;
				break;
			case 6:
				dialogScript.showDialogBox ("Tony: For Real Boss, All the Loot from Down Town will be Mine");
				objectiveCount++;
				break;
			case 7:
				dialogScript.showDialogBox ("Alphone: Not All of it Tony, But yeah Most of it...");
				objectiveCount++;
				break;
			case 8:
				dialogScript.showDialogBox ("Tony: Consider the Russians as Non Existent in this City");
				objectiveCount++;
				break;
			case 9:
				dialogScript.showDialogBox ("Alphone: What are You gonna Do Tony");
				objectiveCount++;
				break;
			case 10:
				dialogScript.showDialogBox ("Tony: I am Going to Kill every Russian I found in the City");
				objectiveCount++;
				break;
			case 11:
				// Step 11 has no content of its own: it moves the cursor and calls itself at once,
				// so the call that reaches 11 also runs step 12 and shows the objective straight
				// after the last dialogue line.
				objectiveCount++;
				gameControl();
				break;
			case 12:
				dialogScript.hideDialogBox ();
				lm.alphonsePoint.SetActive (false);
				dialogScript.showObjectiveBox ("Kill 9 Russian Mafia Members scattered around the City");
				objectiveCount++;
				break;
			case 13:
				dialogScript.hideObjBox();
				lm.level9Obj.SetActive (true);
				objectiveCount++;
				break;
			case 14:
				PlayerPrefs.SetInt (GameConstants.currency, PlayerPrefs.GetInt (GameConstants.currency) + 500);
				PlayerPrefs.Save ();
				LevelComplete ();
				objectiveCount=1;
				break;
			default:
				break;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Writes each gun's reserve (from ammoManager) and loaded count (from Guns[0] to Guns[3]) to
	/// PlayerPrefs under that gun's own and its Loaded key. Every weapon name must have an entry in
	/// ammoManager.ammos, or the count read fails. It sets the keys but does not call
	/// PlayerPrefs.Save; scene changes and OnApplicationQuit save them.
	/// </summary>
	public void saveAllAmmo(){
		
		Invector.Ammo ammo = ammoManager.ammos.Find(_ammo => _ammo.weaponName.Equals(GameConstants.pistol));
		PlayerPrefs.SetInt (GameConstants.pistol, ammo.count);
		PlayerPrefs.SetInt (GameConstants.pistolLoaded, Guns [0].GetComponent<vShooterWeapon> ().ammo);


		ammo = ammoManager.ammos.Find(_ammo => _ammo.weaponName.Equals(GameConstants.smg));
		PlayerPrefs.SetInt (GameConstants.smg, ammo.count);
		PlayerPrefs.SetInt (GameConstants.smgLoaded, Guns [1].GetComponent<vShooterWeapon> ().ammo);

		ammo = ammoManager.ammos.Find(_ammo => _ammo.weaponName.Equals(GameConstants.shotgun));
		PlayerPrefs.SetInt (GameConstants.shotgun, ammo.count);
		PlayerPrefs.SetInt (GameConstants.shotgunLoaded, Guns [2].GetComponent<vShooterWeapon> ().ammo);

		ammo = ammoManager.ammos.Find(_ammo => _ammo.weaponName.Equals(GameConstants.rifle));
		PlayerPrefs.SetInt (GameConstants.rifle, ammo.count);
		PlayerPrefs.SetInt (GameConstants.rifleLoaded, Guns [3].GetComponent<vShooterWeapon> ().ammo);

		ammoManager.UpdateTotalAmmo ();
	}

	/// <summary>
	/// Reverse of saveAllAmmo: keys that were never written give 0, so a new player starts with
	/// empty reserves and empty weapons.
	/// </summary>
	public void setAllAmmo(){

		Invector.Ammo ammo = ammoManager.ammos.Find(_ammo => _ammo.weaponName.Equals(GameConstants.pistol));
		ammo.count = PlayerPrefs.GetInt (GameConstants.pistol, 0);
		Guns [0].GetComponent<vShooterWeapon> ().ammo = PlayerPrefs.GetInt (GameConstants.pistolLoaded, 0);

		ammo = ammoManager.ammos.Find(_ammo => _ammo.weaponName.Equals(GameConstants.smg));
		ammo.count = PlayerPrefs.GetInt (GameConstants.smg, 0);
		Guns [1].GetComponent<vShooterWeapon> ().ammo = PlayerPrefs.GetInt (GameConstants.smgLoaded, 0);

		ammo = ammoManager.ammos.Find(_ammo => _ammo.weaponName.Equals(GameConstants.shotgun));
		ammo.count = PlayerPrefs.GetInt (GameConstants.shotgun, 0);
		Guns [2].GetComponent<vShooterWeapon> ().ammo = PlayerPrefs.GetInt (GameConstants.shotgunLoaded, 0);

		ammo = ammoManager.ammos.Find(_ammo => _ammo.weaponName.Equals(GameConstants.rifle));
		ammo.count = PlayerPrefs.GetInt (GameConstants.rifle, 0);
		Guns [3].GetComponent<vShooterWeapon> ().ammo = PlayerPrefs.GetInt (GameConstants.rifleLoaded, 0);

		ammoManager.UpdateTotalAmmo ();
	}

	/// <summary>
	/// Adds clipBullet to the named gun's reserve and overwrites Guns[gunNumber]'s loaded count
	/// with activeBullet. gunNumber must match gunName's index in Guns (pistol 0, SMG 1, shotgun 2,
	/// rifle 3). Only live objects change; nothing is written to PlayerPrefs here.
	/// </summary>
	public void saveAmmo(string gunName, int gunNumber, int activeBullet,int clipBullet){
		Debug.Log ("2");
		Invector.Ammo ammo = ammoManager.ammos.Find(_ammo => _ammo.weaponName.Equals(gunName));
		Debug.Log ("3");
		ammo.count += clipBullet;
		Debug.Log ("4");
		Guns [gunNumber].GetComponent<vShooterWeapon> ().ammo = activeBullet;
		Debug.Log ("5");
		ammoManager.UpdateTotalAmmo ();
		Debug.Log ("6");
	}

	/// <summary>
	/// Equips the slot held in activeGun and then stores the following slot, so each call cycles
	/// one step. A locked gun is skipped by adding one and calling again. Slot 5 needs no unlock
	/// and always stops the chain, so it recurses at most four times. Example: activeGun 2 with the
	/// SMG locked and the shotgun unlocked moves to 3, equips Guns[2] and leaves activeGun at 4.
	/// The button icons are not changed here.
	/// </summary>
	public void changeGun(){	// gun switch
		switch (activeGun) {
		case 1:
			if (PlayerPrefs.GetInt(GameConstants.pistolUnlocked) == 1) {
				Guns [0].SetActive (true);
				Guns [1].SetActive (false);
				Guns [2].SetActive (false);
				Guns [3].SetActive (false);
				Guns [4].SetActive (false);
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns[0]);
				activeGun = 2;
			} else {
				activeGun++;
				changeGun ();
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt(GameConstants.smgUnlocked) == 1) {
				Guns [0].SetActive (false);
				Guns [1].SetActive (true);
				Guns [2].SetActive (false);
				Guns [3].SetActive (false);
				Guns [4].SetActive (false);
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns[1]);
				activeGun = 3;
			} else {
				activeGun++;
				changeGun ();
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt(GameConstants.shotgunUnlocked) == 1) {
				Guns [0].SetActive (false);
				Guns [1].SetActive (false);
				Guns [2].SetActive (true);
				Guns [3].SetActive (false);
				Guns [4].SetActive (false);
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns[2]);
				activeGun = 4;
			} else {
				activeGun++;
				changeGun ();
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt(GameConstants.rifleUnlocked) == 1) {
				Guns [0].SetActive (false);
				Guns [1].SetActive (false);
				Guns [2].SetActive (false);
				Guns [3].SetActive (true);
				Guns [4].SetActive (false);
				// AttackID 1 is set only for the rifle; 0 is set when unarmed.
				player.GetComponent<Animator> ().SetInteger ("AttackID", 1);
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns[3]);
				activeGun = 5;
			} else {
				activeGun++;
				changeGun ();
			}
			break;
		case 5:
			Guns [0].SetActive (false);
			Guns [1].SetActive (false);
			Guns [2].SetActive (false);
			Guns [3].SetActive (false);
			Guns [4].SetActive (false);
			player.GetComponent<Animator> ().SetInteger ("AttackID", 0);
			player.GetComponent<vShooterManager> ().SetRightWeapon (Guns[4]);
			// After unarmed, the cycle wraps back to the pistol slot.
			activeGun = 1;
			break;
		default:
			break;
		}
	}
		
	/// <summary>
	/// Moves to the next slot, wrapping 5 to 1, then equips it and updates the gun and attack
	/// button icons. A locked slot recurses to the one after it; slot 5 always ends the chain.
	/// Example: unarmed (5) with the pistol locked and the SMG unlocked wraps to 1, skips to 2 and
	/// equips Guns[1] with gunImg[1].
	/// </summary>
	public void nextGun(){	// gun switch
		// Shown first and hidden again only if the chain ends on the unarmed slot.
		ammoCount.SetActive (true);

		if (activeGun == 5) {
			activeGun = 1;
		} else {
			activeGun++;
		}
		switch (activeGun) {
		case 1:
			if (PlayerPrefs.GetInt (GameConstants.pistolUnlocked) == 1) {
				Guns [0].SetActive (true);
				Guns [1].SetActive (false);
				Guns [2].SetActive (false);
				Guns [3].SetActive (false);
				Guns [4].SetActive (false);
				gunBtn.GetComponent<Image> ().sprite = gunImg [0];
				attackBtn.GetComponent<Image> ().sprite = shoot;
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [0]);
			} else {
				nextGun ();
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt (GameConstants.smgUnlocked) == 1) {
				Guns [0].SetActive (false);
				Guns [1].SetActive (true);
				Guns [2].SetActive (false);
				Guns [3].SetActive (false);
				Guns [4].SetActive (false);
				gunBtn.GetComponent<Image> ().sprite = gunImg [1];
				attackBtn.GetComponent<Image> ().sprite = shoot;
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [1]);
			} else {
				nextGun ();
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt (GameConstants.shotgunUnlocked) == 1) {
				Guns [0].SetActive (false);
				Guns [1].SetActive (false);
				Guns [2].SetActive (true);
				Guns [3].SetActive (false);
				Guns [4].SetActive (false);
				gunBtn.GetComponent<Image> ().sprite = gunImg [2];
				attackBtn.GetComponent<Image> ().sprite = shoot;
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [2]);
			} else {
				nextGun ();
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt (GameConstants.rifleUnlocked) == 1) {
				Guns [0].SetActive (false);
				Guns [1].SetActive (false);
				Guns [2].SetActive (false);
				Guns [3].SetActive (true);
				Guns [4].SetActive (false);
				gunBtn.GetComponent<Image> ().sprite = gunImg [3];
				attackBtn.GetComponent<Image> ().sprite = shoot;
				player.GetComponent<Animator> ().SetInteger ("AttackID", 1);
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [3]);
			} else {
				nextGun ();
			}
			break;
		case 5:
			Guns [0].SetActive (false);
			Guns [1].SetActive (false);
			Guns [2].SetActive (false);
			Guns [3].SetActive (false);
			Guns [4].SetActive (false);
			gunBtn.GetComponent<Image> ().sprite = gunImg [4];
			attackBtn.GetComponent<Image> ().sprite = punch;
			// Unarmed has no ammo, so the readout is hidden and the attack button shows the punch
			// icon.
			ammoCount.SetActive (false);
			player.GetComponent<Animator> ().SetInteger ("AttackID", 0);
			player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [4]);

			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Mirror of nextGun: steps down, wrapping 1 to 5, and a locked slot recurses to the one below.
	/// Example: slot 1 with the rifle locked, the shotgun locked and the SMG unlocked wraps to 5
	/// and equips unarmed at once, because slot 5 needs no unlock.
	/// </summary>
	public void prevGun(){	// gun switch
		ammoCount.SetActive (true);

		if (activeGun == 1) {
			activeGun = 5;
		} else {
			activeGun--;
		}
		switch (activeGun) {
		case 1:
			if (PlayerPrefs.GetInt(GameConstants.pistolUnlocked) == 1) {
				Guns [0].SetActive (true);
				Guns [1].SetActive (false);
				Guns [2].SetActive (false);
				Guns [3].SetActive (false);
				Guns [4].SetActive (false);
				gunBtn.GetComponent<Image> ().sprite = gunImg [0];
				attackBtn.GetComponent<Image> ().sprite = shoot;
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [0]);
			} else {
				prevGun ();
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt(GameConstants.smgUnlocked) == 1) {
				Guns [0].SetActive (false);
				Guns [1].SetActive (true);
				Guns [2].SetActive (false);
				Guns [3].SetActive (false);
				Guns [4].SetActive (false);
				gunBtn.GetComponent<Image> ().sprite = gunImg [1];
				attackBtn.GetComponent<Image> ().sprite = shoot;
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [1]);
			} else {
				prevGun ();
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt(GameConstants.shotgunUnlocked) == 1) {
				Guns [0].SetActive (false);
				Guns [1].SetActive (false);
				Guns [2].SetActive (true);
				Guns [3].SetActive (false);
				Guns [4].SetActive (false);
				gunBtn.GetComponent<Image> ().sprite = gunImg [2];
				attackBtn.GetComponent<Image> ().sprite = shoot;
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [2]);
			} else {
				prevGun ();
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt(GameConstants.rifleUnlocked) == 1) {
				Guns [0].SetActive (false);
				Guns [1].SetActive (false);
				Guns [2].SetActive (false);
				Guns [3].SetActive (true);
				Guns [4].SetActive (false);
				gunBtn.GetComponent<Image> ().sprite = gunImg [3];
				attackBtn.GetComponent<Image> ().sprite = shoot;
				player.GetComponent<Animator> ().SetInteger ("AttackID", 1);
				player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [3]);
			} else {
				prevGun ();
			}
			break;
		case 5:
			Guns [0].SetActive (false);
			Guns [1].SetActive (false);
			Guns [2].SetActive (false);
			Guns [3].SetActive (false);
			Guns [4].SetActive (false);
			gunBtn.GetComponent<Image> ().sprite = gunImg [4];
			attackBtn.GetComponent<Image> ().sprite = punch;
			ammoCount.SetActive (false);
			player.GetComponent<Animator> ().SetInteger ("AttackID", 0);
			player.GetComponent<vShooterManager> ().SetRightWeapon (Guns [4]);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Clears the wanted level: AI counts, car limits and stars go to zero, and every spawned unit
	/// under policeParentObj is removed.
	/// </summary>
	public void coolDown(){
		// restart cop AI
		mainCam.GetComponent<CreateAI>().policeAICount = 0;
		mainCam.GetComponent<CreateAI>().swatAICount = 0;

		GameConstants.policeCarMax = 0;
		GameConstants.swatCarMax = 0;
		GameConstants.starCount = 0;

		// Destroy is deferred to the end of the frame, so removing children while walking the
		// transform does not disturb the loop.
		foreach(Transform police in policeParentObj.transform){
			Destroy(police.gameObject);
		}
		// hide stars
		stars[4].SetActive(false);
		stars[3].SetActive(false);
		stars[2].SetActive(false);
		stars[1].SetActive(false);
		stars[0].SetActive(false);

	}
	/// <summary>
	/// Fades to black over 1.5 seconds and swaps into the car 2 seconds later, once the screen is
	/// dark; fadeIn also schedules the fade back. Both delays are in scaled time, so they are held
	/// back while the game is paused.
	/// </summary>
	public void enterCarCheck(){
		fadeIn (1.5f);
		// The flag is raised before the delayed swap, so other code sees an entry in progress
		// during the fade.
		GameConstants.enterCarCheck = true;
		Invoke ("enterCar", 2f);
	}
	/// <summary>
	/// Exit swaps after 1 second, while the fade to black is still in progress.
	/// </summary>
	public void exitCarCheck(){
		fadeIn (1.5f);
		Invoke ("exitCar", 1f);
	}
	/// <summary>
	/// Turns an AI traffic car into the player's car. activeCar must already point at the car. The
	/// path-following components are stopped and disabled so they no longer move it, then the car
	/// controller and non-kinematic physics take over. The player object is hidden and parented to
	/// the car so it travels with it and can be restored by exitCar. A car marked as a level car
	/// advances the story by one gameControl step.
	/// </summary>
	public void enterCar(){
		Debug.Log ("enterCar");
		activeCar.GetComponent<StraightTraffic> ().enabled = false;

		activeCar.GetComponent<SWS.splineMove> ().Pause (0f);
		activeCar.GetComponent<SWS.splineMove> ().Stop ();
		activeCar.GetComponent<SWS.splineMove> ().enabled = false;

		activeCar.GetComponent<RCC_CarControllerV3> ().enabled = true;
		activeCar.GetComponent<RCC_CarControllerV3> ().canControl = true;
		activeCar.GetComponent<Rigidbody> ().isKinematic = false;

		mainCam.SetActive (false);
		player.SetActive (false);
		playerControls.SetActive (false);
		player.transform.parent = activeCar.gameObject.transform;
		player.transform.rotation = activeCar.gameObject.transform.rotation;
		carCam.SetActive (true);
		carControls.SetActive (true);
		carCam.GetComponent<RCC_Camera>().SetPlayerCar(activeCar.gameObject);
		enterCarBtn.SetActive (false);
		exitCarBtn.SetActive (true);
		if (activeCar.GetComponent<Traffic> ().isLevelCar) {
			gameControl ();
		}
		mapArrow.transform.parent = activeCar.transform;
		ammoCount.SetActive (false);
		// Tagged Player while driven; exitCar sets it back to Traffic.
		activeCar.transform.tag = "Player";
	}

	public void setTutorial(){
		PlayerPrefs.SetInt (GameConstants.tutorial, 1);
		PlayerPrefs.Save ();
		tutorial.SetActive (false);
	}

	/// <summary>
	/// Leaves the car's physics and controller enabled but removes control, restores the on-foot
	/// camera and controls, and puts the player back at the car's position as a scene-root object.
	/// </summary>
	public void exitCar(){
		activeCar.GetComponent<RCC_CarControllerV3> ().canControl = false;
		activeCar.gameObject.tag = "Traffic";
		mainCam.SetActive (true);
		player.SetActive (true);
		playerControls.SetActive (true);
		// Keeps only the y and w parts of the car's rotation so the player stands upright and
		// faces roughly the car's heading, not its pitch or roll.
		player.transform.rotation = new Quaternion(0, activeCar.gameObject.transform.rotation.y, 0, activeCar.gameObject.transform.rotation.w);
		player.transform.parent = null;
		carCam.SetActive (false);
		carControls.SetActive (false);
		exitCarBtn.SetActive (false);
		ammoCount.SetActive (true);
		mapArrow.transform.parent = player.transform;
	}

	/// <summary>
	/// true lowers the SWAT AI count and false the police AI count by one.
	/// </summary>
	public void handleCarProblem(bool val){
		if (val) {
			mainCam.GetComponent<CreateAI> ().swatAICount--;
		} else {
			mainCam.GetComponent<CreateAI> ().policeAICount--;
		}
	}

	/// <summary>
	/// Sets the wanted level from the death counters, checking the highest tier first so the first
	/// match wins. Thresholds (civilians or police) and results: 20 or 15 gives 5 stars with 3
	/// police cars and 2 SWAT cars; 15 or 10 gives 4 stars with 3 and 1; 8 or 5 gives 3 stars with
	/// 2 and 1; 5 or 3 gives 2 stars with 2 and 0; 2 or 1 gives 1 star with 1 and 0. Example: 6
	/// civilians and 0 police gives 2 stars. Nothing changes while isSet is true.
	/// </summary>
	public void handleStars(){
		if (GameConstants.civilianDeadCount >=20 || GameConstants.policeDeadCount >=15) {	// stars -= 5
			if (!isSet) {	// 5 stars
				// restart cop AI
				mainCam.GetComponent<CreateAI>().policeAICount = 0;
				mainCam.GetComponent<CreateAI>().swatAICount = 0;
				GameConstants.policeCarMax = 3;
				GameConstants.swatCarMax = 2;
				GameConstants.starCount = 5;


				stars[4].SetActive(true);
				stars[3].SetActive(true);
				stars[2].SetActive(true);
				stars[1].SetActive(true);
				stars[0].SetActive(true);
				isSet = true;
			}
		}else if(GameConstants.civilianDeadCount >=15 || GameConstants.policeDeadCount >= 10){	// stars -= 4
			if (!isSet) {
				// restart cop AI
				mainCam.GetComponent<CreateAI>().policeAICount = 0;
				mainCam.GetComponent<CreateAI>().swatAICount = 0;
				GameConstants.policeCarMax = 3;
				GameConstants.swatCarMax = 1;
				GameConstants.starCount = 4;

				stars[4].SetActive(false);
				stars[3].SetActive(true);
				stars[2].SetActive(true);
				stars[1].SetActive(true);
				stars[0].SetActive(true);
				isSet = true;
			}
		}else if( GameConstants.civilianDeadCount >=8 || GameConstants.policeDeadCount >= 5){	// stars-=3
			if (!isSet) {
				// restart cop AI
				mainCam.GetComponent<CreateAI>().policeAICount = 0;
				mainCam.GetComponent<CreateAI>().swatAICount = 0;
				GameConstants.policeCarMax = 2;
				GameConstants.swatCarMax = 1;
				GameConstants.starCount = 3;

				stars[4].SetActive(false);
				stars[3].SetActive(false);
				stars[2].SetActive(true);
				stars[1].SetActive(true);
				stars[0].SetActive(true);
				isSet = true;
			}
		}else if(GameConstants.civilianDeadCount >=5 || GameConstants.policeDeadCount >=3){	// stars -=2
			if (!isSet) {
				Debug.Log ("1");
				// restart cop AI
				mainCam.GetComponent<CreateAI>().policeAICount = 0;
				mainCam.GetComponent<CreateAI>().swatAICount = 0;
				GameConstants.policeCarMax = 2;
				GameConstants.swatCarMax = 0;
				GameConstants.starCount = 2;

				stars[4].SetActive(false);
				stars[3].SetActive(false);
				stars[2].SetActive(false);
				stars[1].SetActive(true);
				stars[0].SetActive(true);
				isSet = true;
			}
		}else if(GameConstants.civilianDeadCount >=2 || GameConstants.policeDeadCount >=1){	// stars -=1
			if (!isSet) {
				Debug.Log ("2");
				// restart cop AI
				mainCam.GetComponent<CreateAI>().policeAICount = 0;
				mainCam.GetComponent<CreateAI>().swatAICount = 0;
				GameConstants.policeCarMax = 1;
				GameConstants.swatCarMax = 0;
				GameConstants.starCount = 1;

				stars[4].SetActive(false);
				stars[3].SetActive(false);
				stars[2].SetActive(false);
				stars[1].SetActive(false);
				stars[0].SetActive(true);
				isSet = true;
			}
		}
	}
	/// <summary>
	/// Every rigidbody within 5 units of obj, including kinematic ones, is made dynamic and pushed
	/// away with force 1000; the push fades out at the 5 unit edge.
	/// </summary>
	public void forceEffect(GameObject obj){
		Collider[] colliders = Physics.OverlapSphere(obj.transform.position, 5);
		foreach (Collider hit in colliders) 
		{
			Rigidbody rb = hit.GetComponent<Rigidbody>();
			if (rb != null){
				rb.isKinematic = false;
				rb.AddExplosionForce(1000, obj.transform.position, 5);
			}
		}
	}
	/// <summary>
	/// The static grenadeCheck flag blocks a second throw until resetThrow clears it 0.5 seconds of
	/// scaled time later.
	/// </summary>
	public void throwGrenade(){
		if (!GameConstants.grenadeCheck) {
			player.GetComponent<Animator> ().SetBool ("isThrow", true);
			GameConstants.grenadeCheck = true;
			Invoke ("resetThrow", 0.5f);
		}
	}
	public void resetThrow(){
		player.GetComponent<Animator> ().SetBool ("isThrow", false);
		GameConstants.grenadeCheck = false;
	}
	/// <summary>
	/// Shows an interstitial and then initializes the next one before loading the selection scene.
	/// </summary>
	public void toVehicleSelection(){
		TsAdsManager.ShowAdmobInterstitial ();
		TsAdsManager.InitializeAdmobInterstitial ();
		SceneManager.LoadScene ("CharacterSelection");
	}
	void OnApplicationQuit(){	/* Called when user quits game */

		// logGameTime also saves all ammo, so PlayerPrefs.Save then flushes both the ammo and the
		// currency.
		logGameTime ();
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Time.time is seconds since the app started, not since this scene started; divided by 60 it
	/// gives minutes, and one event is logged for the highest whole-minute bucket passed. Example:
	/// 250 seconds is about 4.17 minutes, so GreaterThanFour is logged with 4.17. Exactly 0 logs
	/// nothing.
	/// </summary>
	public void logGameTime(){
		float value = Time.time;
		value /= 60;
		// Ammo is saved here as well, so every caller of this method also stores ammo.
		saveAllAmmo ();

		if (value > 5) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanFive",value);

		} else if (value > 4) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanFour",value);
		
		} else if (value > 3) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanThree",value);
		
		} else if (value > 2) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanTwo",value);
		
		} else if (value > 1) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanOne",value);
		
		} else if (value > 0) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanZero",value);
		
		}
	}

	/// <summary>
	/// Called by Invoke one second after Start.
	/// </summary>
	private void RequestRewardedVideo()
	{
		rewardBasedVideoAd.RequestRewardBasedVideo();
	}

	public void showAdmobRewardedVideo()
	{
		rewardBasedVideoAd.showAdmobRewardedVideo();
	}
    /// <summary>
    /// Needs an object tagged Music with an AudioSource in the loaded scenes, or this lookup throws
    /// before Start runs.
    /// </summary>
    void Awake () {	// set music volume low at gameplay
		GameObject.FindGameObjectWithTag ("Music").GetComponent<AudioSource>().volume = 0.3f;
	}
	
	void Update () {

		// The fail check runs before the health check below, so a health drop triggers GameOver
		// one frame later.
		if (GameConstants.isLevelFail && !reverseCheck) {
			GameOver ();
			reverseCheck = true;
		}
		// Refreshed every frame so store purchases and rewards show up at once.
		playerCash.text = PlayerPrefs.GetInt (GameConstants.currency, 0).ToString ();

		// Health at 1 or less already counts as dead.
		if (health.value <= 1) {
			GameConstants.isLevelFail = true;
		}

		// Level 4 advances at once rather than after a delay; the checks compare with ==, so they
		// fire only on a frame where the count equals the threshold exactly.
		if (GameConstants.activeLevel == 4 && GameConstants.enemyDeadCount == 3 && !twoTimeCheck) {
			gameControl ();
			twoTimeCheck = true;
		}

		// Levels 5 to 9 need 4, 5, 5, 7 and 9 kills; the final story step runs 2 seconds later
		// through continueAfterKills.
		if (GameConstants.activeLevel == 5 && GameConstants.enemyDeadCount == 4 && !oneTimeCheck) {
			Invoke ("continueAfterKills", 2f);
			oneTimeCheck = true;
		}

		if (GameConstants.activeLevel == 6 && GameConstants.enemyDeadCount == 5 && !oneTimeCheck) {
			Invoke ("continueAfterKills", 2f);
			oneTimeCheck = true;
		}
		if (GameConstants.activeLevel == 7 && GameConstants.enemyDeadCount == 5 && !oneTimeCheck) {
			Invoke ("continueAfterKills", 2f);
			oneTimeCheck = true;
		}
		if (GameConstants.activeLevel == 8 && GameConstants.enemyDeadCount == 7 && !oneTimeCheck) {
			Invoke ("continueAfterKills", 2f);
			oneTimeCheck = true;
		}
		if (GameConstants.activeLevel == 9 && GameConstants.enemyDeadCount == 9 && !oneTimeCheck) {
			Invoke ("continueAfterKills", 2f);
			oneTimeCheck = true;
		}

	}

	/// <summary>
	/// Exists so that Invoke can call gameControl by name after a delay.
	/// </summary>
	public void continueAfterKills(){
		gameControl ();
	}

	/// <summary>
	/// Plays the Unity Ads rewarded placement if it is ready; otherwise only shows the message, and
	/// nothing is granted.
	/// </summary>
	public void ShowRewardedAd()
	{
		BtnSound.Play ();
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show("rewardedVideo",  options);
		}
		else
		{
			rewardText.text = "No Reward At the Moment";

		}
	}



	/// <summary>
	/// Only a finished ad gives the reward, which skips the level: nextLevel moves on and unlocks
	/// the level, then the level selection scene loads. A skipped or failed ad only shows a
	/// message.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			Analytics.LogEvent ("RewardedVideo", "UnitySkipLevel", GameConstants.activeLevel);
			nextLevel ();
			gotoLevelSelection ();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			rewardText.text = "No Reward At the Moment Or No Internet!";
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			rewardText.text = "No Reward At the Moment Or No Internet!";
			break;
		}
	}
	/// <summary>
	/// Freezes the game with timeScale 0 and swaps the HUD for the pause panel; the static
	/// pauseCheck lets other code ignore input while paused.
	/// </summary>
	public void pauseGame(){
		GameConstants.pauseCheck = true;
		BtnSound.Play ();
		Time.timeScale = 0;
		updateCheck = false;
		mainCanvas.SetActive (false);
		minimap.SetActive (false);
		pausePanel.SetActive (true);
	}
	public void resumeGame(){
		// pauseCheck stays true for 0.4 seconds after resuming, so the tap that closed the panel
		// does not also act on the game. timeScale is 1 again by the next frame, so the Invoke
		// still runs.
		Invoke("clearPauseCheck",0.4f);
		BtnSound.Play ();
		Time.timeScale = 1;
		minimap.SetActive (true);
		updateCheck = true;
		mainCanvas.SetActive (true);
		pausePanel.SetActive (false);
	}

	public void clearPauseCheck(){
		GameConstants.pauseCheck = false;
	}

	/// <summary>
	/// timeScale is reset before loading because it carries over into the next scene; ammo is saved
	/// because the scene's live weapons are lost on load.
	/// </summary>
	public void toMainMenuWithAd(){
		BtnSound.Play ();
		TsAdsManager.ShowAdmobInterstitial ();
		TsAdsManager.InitializeAdmobInterstitial ();
		Time.timeScale = 1;
		saveAllAmmo ();
		Application.LoadLevel ("MainMenu");
	}
	public void restartGameWithAd(){
		BtnSound.Play ();
		Time.timeScale = 1;
		TsAdsManager.ShowAdmobInterstitial ();
		TsAdsManager.InitializeAdmobInterstitial ();
		saveAllAmmo ();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);

	}
	public void toMainMenu(){
		BtnSound.Play ();
		Time.timeScale = 1;
		saveAllAmmo ();
		Application.LoadLevel ("MainMenu");
	}

	/// <summary>
	/// LevelComplete has already moved activeLevel to the next level, so a restart after completing
	/// steps back one to replay the same level. Example: finishing level 3 sets 4, and restart
	/// loads 3 again.
	/// </summary>
	public void restartGame(){
		BtnSound.Play ();
		Time.timeScale = 1;
		if (GameConstants.isLevelComplete) {
			GameConstants.activeLevel--;
		}
		saveAllAmmo ();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);

	}
	/// <summary>
	/// Moves activeLevel forward by one and raises the saved unlocked level only when playing at or
	/// beyond it. Example: unlocked 3 and playing 3 gives activeLevel 4 and saves 4. Replaying
	/// level 1 with 5 unlocked gives 2 and leaves 5 as it is.
	/// </summary>
	public void nextLevel(){
		if (GameConstants.activeLevel >= PlayerPrefs.GetInt (GameConstants.unlockedLevels, 0)) {
			
			GameConstants.activeLevel++;
			Debug.Log ("temp: " + GameConstants.activeLevel);
			PlayerPrefs.SetInt (GameConstants.unlockedLevels, GameConstants.activeLevel);
			PlayerPrefs.Save ();
		}else{
			GameConstants.activeLevel++;
		}
	}
	/* Go Back To Level Selection Menu */
	public void gotoLevelSelection(){
		BtnSound.Play ();
		saveAllAmmo ();
		Application.LoadLevel ("LevelSelection");
	}

	/* Toggle Ratus Form On/Off */
	public void toggleRatePanel(bool val){
		if (val) {
			if (GameConstants.rateUsCount == 2) {
				if (PlayerPrefs.GetInt (GameConstants.rateUs) != 1) {
					rateUsPanel.SetActive (true);
					minimap.SetActive (false);
				}
				GameConstants.rateUsCount = 0;
			} else {
				GameConstants.rateUsCount++;
			}
		} else {
			rateUsPanel.SetActive (false);
		}
	}

	/* toggle Confirmation Panel */
	public void toggleConfirmPanel(bool val){
		if (val) {
			confirmPanel.SetActive (true);
			minimap.SetActive (false);
		} else {
			confirmPanel.SetActive (false);
		}
	}
	/// <summary>
	/// The question panel takes over the screen, so the HUD and minimap are hidden while it is open
	/// and restored when it closes.
	/// </summary>
	public void toggleQuestionPanel(bool val){
		if (val) {
			questionPanel.SetActive (true);		// open confirmation panel
			minimap.SetActive (false);
			mainCanvas.SetActive (false);
		} else {
			questionPanel.SetActive (false);
			minimap.SetActive (true);
			mainCanvas.SetActive (true);

		}
	}
	public void toggleGunStorePanel(bool val){
		if (val) {
			gunStorePanel.SetActive (true);
		} else {
			gunStorePanel.SetActive (false);
	
		}
	}
	public void toggleBulletStorePanel(bool val){
		if (val) {
			bulletStorePanel.SetActive (true);
		} else {
			bulletStorePanel.SetActive (false);
		}
	}
	public void toggleStorePanel(bool val){
		if (val) {
			storePanel.SetActive (true);
		} else {
			storePanel.SetActive (false);
		}
	}
	/// <summary>
	/// Closing the not-enough panel also closes the question panel, which brings the HUD back.
	/// </summary>
	public void toggleNotEnoughPanel(bool val){
		if (val) {
			notEnoughPanel.SetActive (true);
		} else {
			notEnoughPanel.SetActive (false);
			toggleQuestionPanel (false);
		}
	}
	public void toggleInAppPanel(bool val){
		if (val) {
			inAppPanel.SetActive (true);
		} else {
			inAppPanel.SetActive (false);
		}
	}
	public void toggleUnlockPanel(bool val){
		if (val) {
			unlockPanel.SetActive (true);		// open Unlock panel
		} else {
			unlockPanel.SetActive (false);
		}
	}

	/// <summary>
	/// Closing the complete panel also unfreezes time, which LevelComplete had stopped.
	/// </summary>
	public void toggleComplatePanel(bool val){
		if (val) {
			levelCompletePanel.SetActive (true);		// open Complete panel
		} else {
			Time.timeScale = 1;
			levelCompletePanel.SetActive (false);
		}
	}

	/* game Over */
	public void GameOver(){
		if (!adCheck) {
			Analytics.LogLevelFail (GameConstants.activeLevel);
			levelFailPanel.SetActive (true);
			Time.timeScale = 0;
			Debug.Log ("Game Over "+adCheck);
			minimap.SetActive (false);
			if (GameConstants.toggleAdCheck == 1) {
				TsAdsManager.ShowChartboost ();
				GameConstants.toggleAdCheck = 2;
			} else {
				TsAdsManager.ShowAdmobInterstitial ();
				TsAdsManager.InitializeAdmobInterstitial ();
				GameConstants.toggleAdCheck = 1;
			}
			mainCanvas.SetActive (false);
			saveAllAmmo ();
			adCheck = true;
		}
	}

	/* Level Complete Het */
	public void LevelComplete(){
		if (!adCheck) {
			Analytics.LogLevelComplete (GameConstants.activeLevel);
			levelCompletePanel.SetActive (true);
			GameConstants.isLevelComplete = true;
			mainCanvas.SetActive (false);
			nextLevel ();
			toggleRatePanel (true);
			minimap.SetActive (false);
			Debug.Log ("Level Complete");
			Time.timeScale = 0;

			TsAdsManager.ShowAdmobInterstitial ();
			TsAdsManager.InitializeAdmobInterstitial ();
			saveAllAmmo ();
			adCheck = true;
		}
	}

	/* Rate Us */
	public void RateUs(){
		BtnSound.Play ();
		Application.OpenURL (GameConstants.rateUsLink);
		PlayerPrefs.SetInt (GameConstants.rateUs, 1);
		PlayerPrefs.Save ();
		toggleRatePanel (false);
	}

	/// <summary>
	/// Fades to black over the given seconds, but the fade back is always scheduled 2 seconds
	/// later, whatever value is passed. The parameter hides the Timer field of the same name.
	/// </summary>
	public void fadeIn(float time){
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 1f, "time", time));
		Invoke ("fadeOut", 2f);
	}
	/// <summary>
	/// Fades back to clear over 0.8 seconds.
	/// </summary>
	public void fadeOut(){
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 0f, "time", 0.8));
	}
	/// <summary>
	/// Adds 25 rifle rounds to the reserve, sets 25 loaded, then writes every gun's live counts to
	/// PlayerPrefs.
	/// </summary>
	public void saveRifleAmmo(){
		Debug.Log ("1");
		saveAmmo (GameConstants.rifle, 3, 25, 25);
		Debug.Log ("7");
		saveAllAmmo ();
		Debug.Log ("last");
	}
    /// <summary>
    /// Purchase callback: grants by product id and saves PlayerPrefs at once. Any id not listed
    /// falls to default and only sets the remove-ads flag. Cases that only write PlayerPrefs leave
    /// the live weapons as they are until setAllAmmo reads the keys at the next scene start. The
    /// shotgun and rifle cases also call saveAmmo so the gun is usable right away.
    /// </summary>
    public void onSuccess(Sdkbox.Product product)
    {
        Debug.Log("onSuccess: " + product.name);

        switch (product.id)
        {
		case "android.test.purchased":
			PlayerPrefs.SetInt (GameConstants.rifleUnlocked, 1);
			PlayerPrefs.SetInt (GameConstants.rifle, 25);
			PlayerPrefs.SetInt (GameConstants.rifleLoaded, 25);
			PlayerPrefs.Save ();
			// The live ammo update is delayed 3 seconds, until saveRifleAmmo runs by name.
			Invoke ("saveRifleAmmo", 3);
			Debug.Log ("start");
			toggleQuestionPanel (false);
			toggleGunStorePanel (false);
            Debug.Log("removeAd Complete: ");
            Analytics.LogEvent("InAppPurchase", "testPurchased", 1);
            break;
		case "smg.mmg.removeads":
            PlayerPrefs.SetInt(GameConstants.removeAds, 1);
            PlayerPrefs.Save();
            Debug.Log("removeAd Complete: ");
            Analytics.LogEvent("InAppPurchase", "removeAds", 1);
            break;
		case "smg.mmg.unlockselection":
            // Unlocks all four guns with a starting clip each: pistol and shotgun 8 in reserve and
            // 8 loaded, SMG and rifle 25 and 25.
            PlayerPrefs.SetInt(GameConstants.pistolUnlocked, 1);
			PlayerPrefs.SetInt(GameConstants.smgUnlocked, 1);
			PlayerPrefs.SetInt(GameConstants.shotgunUnlocked, 1);
			PlayerPrefs.SetInt(GameConstants.rifleUnlocked, 1);
			PlayerPrefs.SetInt(GameConstants.pistol, 8);
			PlayerPrefs.SetInt(GameConstants.smg, 25);
			PlayerPrefs.SetInt(GameConstants.shotgun, 8);
			PlayerPrefs.SetInt(GameConstants.rifle, 25);
			PlayerPrefs.SetInt(GameConstants.pistolLoaded, 8);
			PlayerPrefs.SetInt(GameConstants.smgLoaded, 25);
			PlayerPrefs.SetInt(GameConstants.shotgunLoaded, 8);
			PlayerPrefs.SetInt(GameConstants.rifleLoaded, 25);
            PlayerPrefs.Save();
            Debug.Log("unlock Slection Complete: ");
            Analytics.LogEvent("InAppPurchase", "UnlcokSelection", 1);
            break;
		case "smg.mmg.unlocklevels":
			// 10 is stored as the highest unlocked level.
			PlayerPrefs.SetInt (GameConstants.unlockedLevels, 10);
            PlayerPrefs.Save();
            Debug.Log("unlock levels Complete: ");
            Analytics.LogEvent("InAppPurchase", "unlockLevels", 1);
            break;
		case "smg.mmg.unlockall":
			// Combines the remove-ads, all-guns and all-levels grants in one purchase.
			PlayerPrefs.SetInt(GameConstants.removeAds, 1);
			PlayerPrefs.SetInt (GameConstants.pistolUnlocked, 1);
			PlayerPrefs.SetInt(GameConstants.smgUnlocked, 1);
			PlayerPrefs.SetInt(GameConstants.shotgunUnlocked, 1);
			PlayerPrefs.SetInt(GameConstants.rifleUnlocked, 1);
			PlayerPrefs.SetInt(GameConstants.pistol, 8);
			PlayerPrefs.SetInt(GameConstants.smg, 25);
			PlayerPrefs.SetInt(GameConstants.shotgun, 8);
			PlayerPrefs.SetInt(GameConstants.rifle, 25);
			PlayerPrefs.SetInt(GameConstants.pistolLoaded, 8);
			PlayerPrefs.SetInt(GameConstants.smgLoaded, 25);
			PlayerPrefs.SetInt(GameConstants.shotgunLoaded, 8);
			PlayerPrefs.SetInt(GameConstants.rifleLoaded, 25);
			PlayerPrefs.SetInt (GameConstants.unlockedLevels, 10);
            PlayerPrefs.Save();
            Debug.Log("unlock ALll Complete: ");
            Analytics.LogEvent("InAppPurchase", "unlockAll", 1);
            break;
		case "smg.mmg.unlockshotgun":
			PlayerPrefs.SetInt(GameConstants.shotgunUnlocked, 1);
			PlayerPrefs.SetInt(GameConstants.shotgun, 8);
			PlayerPrefs.SetInt(GameConstants.shotgunLoaded, 8);
			PlayerPrefs.Save();
			// The live weapon gets 8 more in reserve and 8 loaded, matching the starting values
			// just saved.
			saveAmmo(GameConstants.shotgun,2,8,8);
			toggleQuestionPanel (false);
			toggleGunStorePanel (false);
			Analytics.LogEvent("InAppPurchase", "UnlockShotgun", 1);
			break;
		case "smg.mmg.unlockrifle":
			PlayerPrefs.SetInt(GameConstants.rifleUnlocked , 1);
			PlayerPrefs.SetInt(GameConstants.rifle, 25);
			PlayerPrefs.SetInt(GameConstants.rifleLoaded, 25);
			PlayerPrefs.Save();
			// Same as the shotgun case with 25 rounds, but the store panels stay open.
			saveAmmo(GameConstants.rifle,3,25,25);
			Analytics.LogEvent("InAppPurchase", "UnlockRifle", 1);
			break;
        default:
            PlayerPrefs.SetInt(GameConstants.removeAds, 1);
            PlayerPrefs.Save();
            Debug.Log("default removeAds");
            break;
        }
    }
}
