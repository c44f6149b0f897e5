/*
 * Launches a missile that homes on the closest object tagged "target". Fire runs at Start, plays
 * the launch clip and picks the target. Each physics step, FixedUpdate sets the velocity along the
 * missile's forward axis and turns the Rigidbody toward the target by at most turn degrees.
 * OnCollisionEnter is a coroutine: on hitting a target or a "Finish" object it stops the smoke,
 * removes the model, detaches and plays the explosion, and destroys the missile 5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomingMissile : MonoBehaviour
{
    public Rigidbody homingMissile;
    public Transform target;
    public float missileVelocity = 100f;
    public float turn = 20f;
    public float missileRange = 100f;
    public float fuseDelay;
    public GameObject missileMod;
    public ParticleSystem SmokePrefab;
    public AudioClip missileClip;
    public GameObject explosion;




    // Start is called before the first frame update
    void Start()
    {
        Fire();
    }

    void FixedUpdate()
    {
        if (target == null || homingMissile == null )
        {
            // With no target, the missile aims at itself, and the next step's main path keeps its
            // current heading.
            target = gameObject.transform;

            Quaternion ownHeading = Quaternion.LookRotation(transform.forward);

            homingMissile.MoveRotation(Quaternion.RotateTowards(transform.rotation, ownHeading, turn));

            // Schedules self-removal after 10 seconds.
            Destroy(gameObject, 10f);

            return;
           
        }
        
        

        homingMissile.velocity = transform.forward * missileVelocity;

        // Aiming at itself uses its own forward axis instead of a zero-length direction.
        Quaternion targetRotation = Quaternion.LookRotation(target == transform ? transform.forward : target.position - transform.position);

        homingMissile.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, turn));
    }

    public void Fire()
    {
        AudioSource.PlayClipAtPoint(missileClip, transform.position);

        float closestDistance = missileRange;

        GameObject[] targets = GameObject.FindGameObjectsWithTag("target");

        foreach (GameObject candidate in targets)
        {
            float sqrDistance = (candidate.transform.position - transform.position).sqrMagnitude;
            // Squared distance is compared with missileRange; with a range of 100, a target 9
            // units away (81) qualifies, one 11 away (121) does not.
            if (sqrDistance < closestDistance)
            {
                closestDistance = sqrDistance;
                target = candidate.transform;

            }
        }
    }

    public IEnumerator OnCollisionEnter(Collision theCollision)
    {
        // After the first hit destroys the model, it compares equal to null, so later collisions
        // end here.
        if (missileMod == null)
        {
            yield break;
        }
        if (theCollision.gameObject.tag == "target")
        {
            theCollision.collider.gameObject.GetComponent<EnemyAI>().Damage(100);
     
     
            SmokePrefab.emissionRate = 0f;
 
       
            Destroy(missileMod.gameObject);
            // Detaching lets the explosion stay where it is, independent of the missile, until it
            // is destroyed after 3 seconds.
            explosion.transform.parent = null;
            explosion.SetActive(true);
            explosion.GetComponentInChildren<AudioSource>().enabled = true;
            explosion.GetComponentInChildren<AudioSource>().Play();
            Destroy(explosion, 3f);
            // Keeps the missile object alive for 5 seconds after impact.
            yield return new WaitForSeconds(5f);
            Destroy(this.gameObject);
        }

        else  if (theCollision.gameObject.tag == "Finish")
        {

            SmokePrefab.emissionRate = 0f;

            Destroy(missileMod.gameObject);
            explosion.transform.parent = null;
            explosion.SetActive(true);
            explosion.GetComponentInChildren<AudioSource>().enabled = true;
            explosion.GetComponentInChildren<AudioSource>().Play();
            Destroy(explosion, 3f);
            yield return new WaitForSeconds(5f);
            Destroy(this.gameObject);
        }
    }
}
