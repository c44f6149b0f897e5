using UnityEngine;

public class DestroyGameObject : MonoBehaviour
{
    public GamePlayManager gpm;

    public bool isDead;

    /// <summary>
    /// Counts the civilian for the wanted level. When the count reaches a new tier of handleStars,
    /// isSet is cleared so that the tier's stars and police are set up, once per tier.
    /// </summary>
    public void die()
    {
        GameConstants.civilianDeadCount++;
        gpm.civilianDeathSound.Play();
        if (System.Array.IndexOf(new[] { 2, 5, 8, 15, 20 }, GameConstants.civilianDeadCount) >= 0)
        {
            gpm.isSet = false;
        }
        gpm.handleStars();
        Destroy(gameObject);
    }
}
