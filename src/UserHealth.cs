using UnityEngine;

public class UserHealth : MonoBehaviour
{
    public GamePlayManager gpm;

    public GameObject health1;

    public GameObject health2;

    public GameObject health3;

    public GameObject health4;

    public GameObject health5;

    private void Start()
    {
    }

    /// <summary>
    /// Each hit from an object tagged "Enemy" takes a fifth of the 100 health and hides one icon,
    /// so the fifth hit brings the slider to GamePlayManager's game over.
    /// </summary>
    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            GameConstants.hitCount++;
            gpm.health.value = gpm.health.value - 20;
            changeHealth();
        }
    }

    public void changeHealth()
    {
        // Each call hides one icon, from health5 down to health1. It relies on being called after
        // every increment of hitCount. Counts outside 1–5 change nothing.
        switch (GameConstants.hitCount)
        {
            case 1:
                this.health5.SetActive(false);
                break;
            case 2:
                this.health4.SetActive(false);
                break;
            case 3:
                this.health3.SetActive(false);
                break;
            case 4:
                this.health2.SetActive(false);
                break;
            case 5:
                this.health1.SetActive(false);
                break;
        }
    }
}
