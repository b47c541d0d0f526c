/*
 * Keeps a fighter turned toward its Target and tells the Animator whether to move, by comparing
 * the distance with a tolerance band around distanceToKeep. CombatBehaviour switches canRotate off
 * while a hit window is open.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
    public Transform Target;
    public Transform thisPostion;
    public float distance;
    public float angle;
    public float distanceToKeep;
    public float distanceOffsetUp;
    public float distanceOffsetDown;
    public bool canRotate;

    private Animator anim;
    private CombatBehaviour combat;
	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
        combat = GetComponent<CombatBehaviour>();
        canRotate = true;
	}
	
	void Update ()
    {
        distance = Vector3.Distance(transform.position, Target.position);
        // Move is true outside the band. With distanceToKeep 3 and offsets of 0.5 down and 1 up, a
        // distance of 2.4 or 4.2 moves, while 3.5 stays put.
        anim.SetBool("Move", (distance < distanceToKeep - distanceOffsetDown || distance > distanceToKeep + distanceOffsetUp));
        anim.SetFloat("Distance", distance);
        if (canRotate && !combat.dead)
        {
            // Slerping by 10 × deltaTime eases the turn toward the target instead of snapping to
            // it.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Target.position - thisPostion.transform.position),
            10 * Time.deltaTime);
        }
	}

    public void EnableRotation()
    {
        canRotate = true;
    }
}
