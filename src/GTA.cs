/*
 * Makes a spline-driven traffic car stop when the player or a stopped car enters its trigger, and
 * lets the player take the wheel. OnTriggerEnter pauses the splineMove path follower, disables
 * child AutoMoveAndRotate movers and shows the enter-car button. OnTriggerStay waits for
 * GameConstants.enterCarCheck, then schedules enterCar, which swaps cameras and controls through
 * GamePlayManager and hands driving to RCC_CarControllerV3. OnTriggerExit records the leaving
 * object in otherObj and schedules resumeMove, which reads that field to decide whether the car
 * starts again.
 */
using UnityEngine;
using SWS; 

public class GTA : MonoBehaviour
{
    public GamePlayManager gpm;

    /// <summary>
    /// Set when this car pauses and cleared in resumeMove.
    /// </summary>
    public bool isStopped;

    /// <summary>
    /// Last object that stopped or left this car; resumeMove reads its tag after a delay, so a
    /// later exit overwrites an earlier one before it is checked.
    /// </summary>
    GameObject otherObj;
    /// <summary>
    /// Once set, later OnTriggerStay calls schedule no further enterCar.
    /// </summary>
    bool enterCheck;
    bool exitCheck;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs on every physics step while any collider stays inside; the collider itself is not
    /// checked.
    /// </summary>
    public void OnTriggerStay(Collider other)
    {
        if (GameConstants.enterCarCheck == true)
        {
            if (!enterCheck)
            {
                // Invoke calls by method name, so renaming enterCar breaks this silently.
                Invoke("enterCar", 1f);
                enterCheck = true;
            }
        }
    }

    public void enterCar()
    {
        // Disabling the path follower stops it from moving the car while the player drives it.
        gameObject.GetComponentInParent<splineMove>().enabled = false;
        gameObject.GetComponentInParent<RCC_CarControllerV3>().canControl = true;

        gpm.mainCam.SetActive(false);
        gpm.player.SetActive(false);
        gpm.playerControls.SetActive(false);
        // Parenting keeps the inactive player object travelling with the car.
        gpm.player.transform.parent = gameObject.transform;
        gpm.carCam.SetActive(true);
        gpm.carControls.SetActive(true);
        gpm.carCam.GetComponent<RCC_Camera>().SetPlayerCar(gameObject.GetComponentInParent<RCC_CarControllerV3>().transform.gameObject);
        gpm.enterCarBtn.SetActive(false);
        gpm.exitCarBtn.SetActive(true);
        gpm.activeCar = gameObject.GetComponentInParent<RCC_CarControllerV3>().transform.gameObject;
        // Clearing the shared flag stops every trigger's OnTriggerStay from scheduling another
        // entry.
        GameConstants.enterCarCheck = false;
    }

    public void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter Other: " + other.gameObject.tag);

        if (gameObject.tag == "Traffic")
        {
            if (other.gameObject.tag == "Player")
            {
                gameObject.GetComponentInParent<splineMove>().Pause(0);
                otherObj = other.gameObject;
                isStopped = true;

                for (int i = 0; i < gameObject.GetComponentsInChildren<AutoMoveAndRotate>().Length; i++)
                {
                    gameObject.GetComponentsInChildren<AutoMoveAndRotate>()[i].enabled = false;
                }

                gpm.enterCarBtn.SetActive(true);
            }
            // A car that meets a stopped car also stops, so cars queue behind a paused one.
            if (other.gameObject.tag == "Traffic" && other.gameObject.GetComponent<Traffic>().isStopped == true)
            {
                gameObject.GetComponent<splineMove>().Pause(0);
                otherObj = other.gameObject;
                isStopped = true;

                for (int i = 0; i < gameObject.GetComponentsInChildren<AutoMoveAndRotate>().Length; i++)
                {
                    gameObject.GetComponentsInChildren<AutoMoveAndRotate>()[i].enabled = false;
                }
            }
        }

    }

    public void OnTriggerExit(Collider other)
    {
        Debug.Log("OnTriggerExit Other: " + other.gameObject.tag);

        if (other.gameObject.tag == "Player")
        {
            otherObj = other.gameObject;
            gpm.enterCarBtn.SetActive(false);

            // The player leaving releases the car after 5 seconds; a moving car ahead releases it
            // after 3 seconds.
            Invoke("resumeMove", 5);
        }

        if (other.gameObject.tag == "Traffic" && other.gameObject.GetComponent<Traffic>().isStopped == false)
        {
            otherObj = other.gameObject;
            Invoke("resumeMove",3);
        }
    }

    /// <summary>
    /// Restarts only if otherObj is the player, or a traffic car that is no longer stopped;
    /// otherwise the car stays paused.
    /// </summary>
    public void resumeMove()
    {
        if (gameObject.tag == "Traffic")
        {
            if(otherObj.tag == "Player")
            {
                gameObject.GetComponent<splineMove>().Resume();
                isStopped = false;

                for (int i = 0; i < gameObject.GetComponentsInChildren<AutoMoveAndRotate>().Length; i++)
                {
                    gameObject.GetComponentsInChildren<AutoMoveAndRotate>()[i].enabled = true;
                }
            }

            if (otherObj.tag == "Traffic" && otherObj.gameObject.GetComponent<Traffic>().isStopped == false)
            {
                gameObject.GetComponent<splineMove>().Resume();
                isStopped = false;

                for (int i = 0; i < gameObject.GetComponentsInChildren<AutoMoveAndRotate>().Length; i++)
                {
                    gameObject.GetComponentsInChildren<AutoMoveAndRotate>()[i].enabled = true;
                }
            }
        }
    }
}
