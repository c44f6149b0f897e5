using UnityEngine;

public class DestroyGameObject : MonoBehaviour
{
    public GamePlayManager gpm;

    public bool isDead;

    /// <summary>
    /// Counts the civilian for the wanted level, and clears isSet so that handleStars shows the
    /// stars for the new count.
    /// </summary>
    public void die()
    {
        GameConstants.civilianDeadCount++;
        gpm.civilianDeathSound.Play();
        gpm.isSet = false;
        gpm.handleStars();
        Destroy(gameObject);
    }
}
