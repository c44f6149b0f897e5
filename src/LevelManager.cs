/*
 * Sets up the scene for the level in GameConstants.activeLevel. In test mode, Awake first copies
 * the inspector level, character and police and SWAT car limits into GameConstants, and Start then
 * calls loadLevel. Level 1 plays a cutscene, fades at 11 seconds and places the player at 12
 * seconds. Levels 2 to 9 activate their level object, turn on the main camera, show an objective
 * and place the player. Levels 10 to 30 only activate and place.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Only when true do level, character, maxPoliceCar and maxSwatCar reach GameConstants.
    /// </summary>
    public bool testMode=false;

    public GamePlayManager gpm;
    /// <summary>
    /// Indexed by level minus one, so level 5 uses levels[4]; it needs an entry for every level
    /// that is played, up to 30, or loadLevel throws an index error.
    /// </summary>
    public GameObject[] levels;
    /// <summary>
    /// Uses the same level-minus-one indexing as levels; loadLevel1 also reads entry 0.
    /// </summary>
    public GameObject[] startingPoints;

    public GameObject vinniePoint;
    public GameObject donaldPoint;
    public GameObject alphonsePoint;

    public GameObject vinnieGarage;

    public GameObject level1CutScene;

    public GameObject level1Phone;
    public GameObject level1Car;
    public GameObject level2SUV;
    public GameObject level3Car;
    public GameObject level4Obj;

    public GameObject level5Obj;
    public GameObject level6Obj;
    public GameObject level7Obj;

    public GameObject level8Obj;

    public GameObject level9Obj;

    /// <summary>
    /// Copied to GameConstants.policeCarMax only in test mode.
    /// </summary>
    public int maxPoliceCar;
    public int maxSwatCar;


    /// <summary>
    /// Level number starting at 1, matching the case labels in loadLevel.
    /// </summary>
    public int level = 1;
    public int character = 1;

    /// <summary>
    /// Awake runs before any Start, so loadLevel reads the test values.
    /// </summary>
    private void Awake()
    {
        if (testMode == true)
        {
            GameConstants.activeLevel = level;
            GameConstants.activeCharacter = character;
            GameConstants.policeCarMax = maxPoliceCar;
            GameConstants.swatCarMax = maxSwatCar;
        }
    }
    void Start()
    {
        // Runs once per scene start; calling it again activates the level object again and moves
        // the player back to its starting point.
        loadLevel();
    }

    /// <summary>
    /// Reached by Invoke 12 seconds after the level 1 case, 1 second after fade starts.
    /// </summary>
    public void loadLevel1()
    {
        level1CutScene.SetActive(false);
        // Position and rotation are both copied, so the player also faces the starting point's
        // direction.
        gpm.player.transform.position = startingPoints[0].gameObject.transform.position;
        gpm.player.transform.rotation = startingPoints[0].gameObject.transform.rotation;
        // Hands control to GamePlayManager after the cutscene; canvas and minimap were hidden in
        // loadLevel.
        gpm.gameControl();
    }

    public void loadLevel()
    {
        // Each case N activates levels[N-1] and uses startingPoints[N-1]; cases differ only in
        // camera and objective handling.
        switch (GameConstants.activeLevel)
        {
            case 1:
                levels[0].SetActive(true);
                // Canvas and minimap are hidden for the cutscene; this method does not turn them
                // back on.
                gpm.mainCanvas.SetActive(false);
                gpm.minimap.SetActive(false);
                // The fade starts 1 second before loadLevel1 moves the player, so the move happens
                // 1 second into the 1.5-second fade.
                Invoke("fade", 11f);
                Invoke("loadLevel1",12f);
                break;
            // Levels 2 to 4 share one objective text, levels 5 and 6 another, and levels 7 to 9 a
            // third.
            case 2:
                levels[1].SetActive(true);
                // Only levels 2 to 9 switch the main camera on here.
                gpm.mainCam.SetActive(true);
                gpm.dialogScript.showObjectiveBox("Goto Vinnie's Place For Next Mission");

                // The player is placed after the objective box is shown; the order does not
                // matter, since both happen in the same frame.
                gpm.player.transform.position = startingPoints[1].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[1].gameObject.transform.rotation;


                break;
            case 3:
                levels[2].SetActive(true);
                gpm.mainCam.SetActive(true);
                gpm.dialogScript.showObjectiveBox("Goto Vinnie's Place For Next Mission");
                gpm.player.transform.position = startingPoints[2].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[2].gameObject.transform.rotation;
                break;
            case 4:
                levels[3].SetActive(true);
                gpm.mainCam.SetActive(true);
                gpm.dialogScript.showObjectiveBox("Goto Vinnie's Place For Next Mission");
                gpm.player.transform.position = startingPoints[3].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[3].gameObject.transform.rotation;
                break;
            case 5:
                levels[4].SetActive(true);
                gpm.mainCam.SetActive(true);
                // Level 5 activates levels[4] and uses startingPoints[4].
                gpm.dialogScript.showObjectiveBox("Goto Uncle Donnie's Place For Next Mission");
                gpm.player.transform.position = startingPoints[4].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[4].gameObject.transform.rotation;
                break;
            case 6:
                levels[5].SetActive(true);
                gpm.mainCam.SetActive(true);
                gpm.dialogScript.showObjectiveBox("Goto Uncle Donnie's Place For Next Mission");
                gpm.player.transform.position = startingPoints[5].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[5].gameObject.transform.rotation;
                break;
            case 7:
                levels[6].SetActive(true);
                gpm.mainCam.SetActive(true);
                // Level 7 uses index 6 in both arrays.
                gpm.dialogScript.showObjectiveBox("Goto Boss Alphonse Place For Next Mission");
                gpm.player.transform.position = startingPoints[6].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[6].gameObject.transform.rotation;
                break;
            case 8:
                levels[7].SetActive(true);
                gpm.mainCam.SetActive(true);
                gpm.dialogScript.showObjectiveBox("Goto Boss Alphonse Place For Next Mission");
                gpm.player.transform.position = startingPoints[7].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[7].gameObject.transform.rotation;
                break;
            case 9:
                levels[8].SetActive(true);
                gpm.mainCam.SetActive(true);
                gpm.dialogScript.showObjectiveBox("Goto Boss Alphonse Place For Next Mission");
                gpm.player.transform.position = startingPoints[8].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[8].gameObject.transform.rotation;
                break;
            // From level 10 on, neither the main camera nor the objective box is touched, so they
            // keep their scene state.
            case 10:
                levels[9].SetActive(true);
                gpm.player.transform.position = startingPoints[9].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[9].gameObject.transform.rotation;
                break;
            case 11:
                levels[10].SetActive(true);
                gpm.player.transform.position = startingPoints[10].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[10].gameObject.transform.rotation;
                break;
            case 12:
                levels[11].SetActive(true);
                gpm.player.transform.position = startingPoints[11].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[11].gameObject.transform.rotation;
                break;
            case 13:
                levels[12].SetActive(true);
                gpm.player.transform.position = startingPoints[12].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[12].gameObject.transform.rotation;
                break;
            case 14:
                levels[13].SetActive(true);
                gpm.player.transform.position = startingPoints[13].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[13].gameObject.transform.rotation;
                break;
            // Level 15 activates levels[14] and places the player at startingPoints[14].
            case 15:
                levels[14].SetActive(true);
                gpm.player.transform.position = startingPoints[14].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[14].gameObject.transform.rotation;
                break;
            case 16:
                levels[15].SetActive(true);
                gpm.player.transform.position = startingPoints[15].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[15].gameObject.transform.rotation;
                break;
            case 17:
                levels[16].SetActive(true);
                gpm.player.transform.position = startingPoints[16].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[16].gameObject.transform.rotation;
                break;
            case 18:
                levels[17].SetActive(true);
                gpm.player.transform.position = startingPoints[17].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[17].gameObject.transform.rotation;
                break;
            case 19:
                levels[18].SetActive(true);
                gpm.player.transform.position = startingPoints[18].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[18].gameObject.transform.rotation;
                break;
            // Level 20 uses index 19.
            case 20:
                levels[19].SetActive(true);
                gpm.player.transform.position = startingPoints[19].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[19].gameObject.transform.rotation;
                break;
            case 21:
                levels[20].SetActive(true);
                gpm.player.transform.position = startingPoints[20].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[20].gameObject.transform.rotation;
                break;
            case 22:
                levels[21].SetActive(true);
                gpm.player.transform.position = startingPoints[21].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[21].gameObject.transform.rotation;
                break;
            case 23:
                levels[22].SetActive(true);
                gpm.player.transform.position = startingPoints[22].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[22].gameObject.transform.rotation;
                break;
            case 24:
                levels[23].SetActive(true);
                gpm.player.transform.position = startingPoints[23].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[23].gameObject.transform.rotation;
                break;
            // Level 25 uses index 24.
            case 25:
                levels[24].SetActive(true);
                gpm.player.transform.position = startingPoints[24].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[24].gameObject.transform.rotation;
                break;
            case 26:
                levels[25].SetActive(true);
                gpm.player.transform.position = startingPoints[25].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[25].gameObject.transform.rotation;
                break;
            case 27:
                levels[26].SetActive(true);
                gpm.player.transform.position = startingPoints[26].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[26].gameObject.transform.rotation;
                break;
            case 28:
                levels[27].SetActive(true);
                gpm.player.transform.position = startingPoints[27].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[27].gameObject.transform.rotation;
                break;
            case 29:
                levels[28].SetActive(true);
                gpm.player.transform.position = startingPoints[28].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[28].gameObject.transform.rotation;
                break;
            // Level 30 is the highest handled, so both arrays need at least 30 entries to reach
            // it.
            case 30:
                levels[29].SetActive(true);
                gpm.player.transform.position = startingPoints[29].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[29].gameObject.transform.rotation;
                break;
            // Any other value, such as 0, a negative number or 31, activates nothing and leaves
            // the player where the scene placed it.
            default:
                break;

           
        }

        
    }

    /// <summary>
    /// Wrapped in its own method so Invoke can call it by name after a delay.
    /// </summary>
    public void fade()
    {
        gpm.fadeIn(1.5f);
    }

    /// <summary>
    /// Sets the third-person camera distance to 8.1 and height to 5.5; it throws if mainCam has no
    /// RCC_Camera component.
    /// </summary>
    public void changeControls()
    {
 
        gpm.mainCam.GetComponent<RCC_Camera>().TPSDistance = 8.1f;
        gpm.mainCam.GetComponent<RCC_Camera>().TPSHeight = 5.5f;
    }


}
