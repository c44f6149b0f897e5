/*
 * Counts down delayTime seconds in Update and then explodes once. The explosion spawns an effect
 * that is removed after 2 seconds, pushes every Rigidbody within blastRadius with blastForce,
 * deals 34 damage to and alerts each Enemy-tagged body, then destroys the grenade.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public float delayTime = 3f;
    public GameObject explosionEffect;
    public float blastRadius = 5f;
    public float blastForce = 700f;

    float countdown;
    bool hasExploded;
    // Start is called before the first frame update
    void Start()
    {
        countdown = delayTime;
    }

    // Update is called once per frame
    void Update()
    {
        countdown -= Time.deltaTime;
        if (countdown <=0 && !hasExploded)
        {
            explode();
            // Destroy takes effect at the end of the frame, and this flag keeps explode from
            // running twice.
            hasExploded = true;
        }
    }

    public void explode()
    {
        GameObject effect = Instantiate(explosionEffect, transform.position, transform.rotation);
        Destroy(effect,2f);

        Collider[] colliders = Physics.OverlapSphere(transform.position, blastRadius);

        foreach (Collider nearbyObject in colliders)
        {
            
            Rigidbody rb = nearbyObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // Bodies are made non-kinematic so the explosion force can act on them.
                rb.isKinematic = false;
                rb.AddExplosionForce(blastForce, transform.position, blastRadius);
                if(nearbyObject.gameObject.tag == "Enemy")
                {
                    // Enemy bodies go back to kinematic right after the force call.
                    rb.isKinematic = true;
                    nearbyObject.gameObject.GetComponent<EnemyAI>().Damage(34);
                    nearbyObject.gameObject.GetComponent<EnemyAI>().playerDetected = true;
                    nearbyObject.gameObject.GetComponent<EnemyAI>().changeAnimatorBool("playerDetected", true);
                }
            }
        }

        Destroy(gameObject);
    }
}
