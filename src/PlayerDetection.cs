/*
 * Switches the parent enemy between walking and running depending on whether a Player-tagged
 * collider is inside this object's trigger. Awake takes the Animator and NavMeshAgent from the
 * parents. The Walk and Run animator bools are kept opposite, with agent speed set to match.
 */
using UnityEngine;

public class PlayerDetection : MonoBehaviour {

    [SerializeField]
    [ReadOnly]
    private Animator anim;
    [SerializeField]
    [ReadOnly]
    private NavMeshAgent agent;
    [ReadOnly]
    [SerializeField]
    private WanderingAI _wanderingAI;

    /// <summary>
    /// Agent speeds in NavMesh units per second: 2 while walking, 4 after a Player enters the
    /// trigger.
    /// </summary>
    float RunSpeed = 4, WalkSpeed=2;
    #region MonoBehaviours
    private void Awake()
    {
        anim = transform.GetComponentInParent<Animator>();
        agent = transform.GetComponentInParent<NavMeshAgent>();
        // WanderingAI is cached only when a parent has one; otherwise the field stays null.
        if (GetComponentInParent<WanderingAI>())
        {
            _wanderingAI = GetComponentInParent<WanderingAI>();
        }
        agent.speed = WalkSpeed;
        anim.SetBool("Walk", true);
        // Unity sends trigger events only if one of the two colliders has a Rigidbody. A kinematic
        // one is added so physics does not move this object.
        if(!GetComponent<Rigidbody>())
        {
            gameObject.AddComponent<Rigidbody>();
            GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    /// <summary>
    /// The enemy begins walking at WalkSpeed and runs only once the player enters the trigger.
    /// </summary>
    void Start () {
        anim.SetBool("Run", false);
        anim.SetBool("Walk", true);
        agent.speed = WalkSpeed;

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (transform.parent.CompareTag("Enemy")) 
            {
            }
            anim.SetBool("Run", true);
            anim.SetBool("Walk", false);
            agent.speed = RunSpeed;
        }
    }

    /// <summary>
    /// Leaving the trigger restores the walking state set in Awake and Start.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {

            anim.SetBool("Walk", true);
            anim.SetBool("Run", false);
            agent.speed = WalkSpeed;
            
        }
    }

    #endregion

}
