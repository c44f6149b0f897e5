/*
 * Drives a garbage pickup as a chain of timed Invoke calls: pickUpGarbage hooks the can and starts
 * the pick animation, dropGarbage follows 7 seconds later, startFade 7 seconds after that, and
 * returnToGame 1.3 seconds into the fade. returnToGame restores camera, canvas and player physics,
 * then decides level completion from GameConstants. Enemy collisions cost time, and the
 * CivilianReturn steps walk the civilian back and hide it.
 */
using UnityEngine;

public class GarbageTruck : MonoBehaviour
{
    public GamePlayManager gpm;

    public GameObject civilian;
    public GameObject trashCan;
    public GameObject hooks;
    public GameObject truckBody;
    public GameObject garbage;
    public GameObject nextDestination;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void hidetimeImg()
    {
    }

    public void OnCollisionEnter(Collision other)
    {
        Debug.Log("test");
        if (other.gameObject.tag == "Enemy")
        {
            // Each enemy hit removes 3 seconds, e.g. 20 becomes 17.
            gpm.time.timeLeft = gpm.time.timeLeft - 3;
            Invoke("hidetimeImg",1f);
        }
    }

    public void returnToGame()
    {
        // Moves the can from the hooks back under the truck before hiding it.
        trashCan.transform.parent = gameObject.transform;
        trashCan.SetActive(false);
        garbage.SetActive(false);
        gpm.mainCam.SetActive(true);
        gpm.mainCanvas.SetActive(true);
        gpm.player.GetComponent<Rigidbody>().isKinematic = false;

        // Level 1 completes after one pickup; levels 2 and 3 take neither branch.
        if(GameConstants.activeLevel==1)
        {
            Invoke("Complete", 1.5f);
        }

        // From level 4 on, the first pickup reveals nextDestination and sets the flag; the second
        // pickup completes.
        if (GameConstants.activeLevel >= 4)
        {
            if (GameConstants.firstObjectiveCleared == true)
            {
                Invoke("Complete", 1.5f);
            }
            else
            {
                nextDestination.SetActive(true);
                GameConstants.firstObjectiveCleared = true;
            }
        }
    }

    public void startFade()
    {
        gpm.fadeIn(1.5f);
        // returnToGame runs 1.3 seconds in, before the 1.5-second fade duration ends.
        Invoke("returnToGame", 1.3f);
    }

    public void pickUpGarbage()
    {
        trashCan.transform.parent = hooks.transform;
        GetComponent<Animator>().SetBool("isPick", true);
        Invoke("dropGarbage", 7f);
    }

    public void dropGarbage()
    {
        GetComponent<Animator>().SetBool("isDrop", true);
        Invoke("startFade", 7f);
    }

    public void CivilianReturn()
    {
        civilian.GetComponent<Animator>().SetBool("isIdle", true);
        civilian.GetComponent<Animator>().SetBool("isWalking",true);
        civilian.GetComponent<MyWayPoint>().reverse = true;
        // Animator flags are set first; the waypoint walk starts 0.5 seconds later.
        Invoke("CivilianReturn2", 0.5f);

    }

    public void CivilianReturn2()
    {
        civilian.GetComponent<MyWayPoint>().go = true;
        Invoke("CivilianReturn3", 4.5f);
    }

    public void CivilianReturn3()
    {
        civilian.SetActive(false);
     
    }

    public void Complete()
    {
        gpm.LevelComplete();
    }

    public void Fail()
    {
        gpm.GameOver();
    }
}
