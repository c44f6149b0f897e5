using UnityEngine;

public class IKHandling : MonoBehaviour
{
    private Animator anim;
    public Transform IKTarget;
    public float IKWeight = 1f;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Pulls the right hand toward IKTarget on every IK pass. IKWeight 0 leaves the animation
    /// unchanged and 1 places the hand fully on the target. The Animator layer must have IK Pass
    /// enabled for this to run.
    /// </summary>
    void OnAnimatorIK()
    {
        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, IKWeight);
       anim.SetIKPosition(AvatarIKGoal.RightHand, IKTarget.position);
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
