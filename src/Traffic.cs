/*
 * Drives a traffic car that halts on its spline when the player or a stopped car ahead enters its
 * trigger and resumes a few seconds after they leave. A player who stays in the trigger while
 * GameConstants.enterCarCheck is set takes the car over after one second by making it
 * gpm.activeCar. otherObj holds the last object seen entering or leaving, and resumeMove reads it
 * when its delayed call fires. When the car itself is tagged Player, it kills any Human it
 * collides with.
 */
using UnityEngine;

public class Traffic : MonoBehaviour
{
    public GamePlayManager gpm;

    public bool isStopped;

    public bool isLevelCar;

    public bool isHelpCar;

    private GameObject otherObj;

    private bool enterCheck;

    private bool exitCheck;

    private void Start()
    {
    }

    public void OnTriggerStay(Collider other)
    {
        // enterCheck stays true until enterCar runs, so the stay callback schedules only one
        // takeover per wait rather than one per physics step.
        if (other.gameObject.tag == "Player" && GameConstants.enterCarCheck && !enterCheck)
        {
            Invoke("enterCar", 1f);
            enterCheck = true;
        }
    }

    public void enterCar()
    {
        Debug.Log("enterCar: " + base.gameObject.GetComponent<RCC_CarControllerV3>().transform.gameObject.name);
        // The controller sits on this same object, so the active car becomes this game object.
        gpm.activeCar = base.gameObject.GetComponent<RCC_CarControllerV3>().transform.gameObject;
        enterCheck = false;
        GameConstants.enterCarCheck = false;
    }

    public void OnCollisionEnter(Collision other)
    {
        // Only matters once the car is tagged Player; traffic-tagged cars run into humans without
        // killing them.
        if (base.gameObject.tag == "Player" && other.gameObject.tag == "Human")
        {
            other.gameObject.GetComponent<DestroyGameObject>().isDead = true;
            other.gameObject.GetComponent<DestroyGameObject>().die();
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (base.gameObject.tag == "Traffic")
        {
            if (other.gameObject.tag == "Player")
            {
                base.gameObject.GetComponent<SWS.splineMove>().Pause(0f);
                otherObj = other.gameObject;
                isStopped = true;
                for (int i = 0; i < base.gameObject.GetComponentsInChildren<AutoMoveAndRotate>().Length; i++)
                {
                    base.gameObject.GetComponentsInChildren<AutoMoveAndRotate>()[i].enabled = false;
                }
                gpm.enterCarBtn.SetActive(true);
                base.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            // Halting behind a car that is already stopped lets one stop spread back along a line
            // of traffic, each car waiting on the one in front.
            if (other.gameObject.tag == "Traffic" && other.gameObject.GetComponent<Traffic>().isStopped)
            {
                base.gameObject.GetComponent<SWS.splineMove>().Pause(0f);
                otherObj = other.gameObject;
                isStopped = true;
                for (int j = 0; j < base.gameObject.GetComponentsInChildren<AutoMoveAndRotate>().Length; j++)
                {
                    base.gameObject.GetComponentsInChildren<AutoMoveAndRotate>()[j].enabled = false;
                }
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            otherObj = other.gameObject;
            gpm.enterCarBtn.SetActive(false);
            if (!isHelpCar)
            {
                Invoke("resumeMove", 5f);
            }
        }
        // A car ahead that drives off lets this one follow after 3 seconds, compared with 5
        // seconds after the player leaves.
        if (other.gameObject.tag == "Traffic" && !other.gameObject.GetComponent<Traffic>().isStopped)
        {
            otherObj = other.gameObject;
            Invoke("resumeMove", 3f);
        }
    }

    public void resumeMove()
    {
        if (base.gameObject.tag == "Traffic")
        {
            // otherObj is read when the delayed call fires, so if another object entered or left
            // since the Invoke, the tag checked is that object's.
            if (otherObj.tag == "Player")
            {
                base.gameObject.GetComponent<SWS.splineMove>().Resume();
                isStopped = false;
                for (int i = 0; i < base.gameObject.GetComponentsInChildren<AutoMoveAndRotate>().Length; i++)
                {
                    base.gameObject.GetComponentsInChildren<AutoMoveAndRotate>()[i].enabled = true;
                }
            }
            if (otherObj.tag == "Traffic" && !otherObj.gameObject.GetComponent<Traffic>().isStopped)
            {
                base.gameObject.GetComponent<SWS.splineMove>().Resume();
                isStopped = false;
                for (int j = 0; j < base.gameObject.GetComponentsInChildren<AutoMoveAndRotate>().Length; j++)
                {
                    base.gameObject.GetComponentsInChildren<AutoMoveAndRotate>()[j].enabled = true;
                }
            }
        }
    }
}
