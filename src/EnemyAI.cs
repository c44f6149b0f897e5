using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public float health = 100f;

    public bool playerDetected;

    bool isDead;

    /// <summary>
    /// At 0 health the enemy dies once: GameConstants.enemyDeadCount, which GamePlayManager reads
    /// to finish levels 4 to 9, goes up by one and the body is removed.
    /// </summary>
    public void Damage(float amount)
    {
        if (isDead)
        {
            return;
        }
        health -= amount;
        if (health <= 0)
        {
            isDead = true;
            GameConstants.enemyDeadCount++;
            Destroy(gameObject);
        }
    }

    public void changeAnimatorBool(string name, bool value)
    {
        GetComponent<Animator>().SetBool(name, value);
    }
}
