/*
 * Keeps a NavMeshAgent wandering. OnEnable sends it to a random NavMesh point within wanderRadius,
 * and Update picks a new point whenever the current one is reached or no path remains.
 */
using UnityEngine;

public class WanderingAI : MonoBehaviour
{

    NavMeshAgent agent;
    float timer;
    /// <summary>
    /// Radius in world units for both the random offset and the NavMesh search distance.
    /// </summary>
    public float wanderRadius = 200;
    Vector3 newPos;

    void Start()
    {
    }

    void OnEnable()
    {
        // The agent is fetched on every enable, so a re-enabled object starts a fresh wander
        // target.
        agent = GetComponent<NavMeshAgent>();
        agent.enabled = true;
        newPos = RandomNavSphere(transform.position, wanderRadius, -1);
        agent.SetDestination(newPos);

    }

    void Update()
    {
        if (agent.isActiveAndEnabled)
        {
            // A new point is chosen within 1 unit of the destination or when the agent has no
            // path and none is pending.
            if (Vector3.Distance(transform.position, agent.destination) < 1 || (!agent.pathPending && !agent.hasPath))
            {
                newPos = RandomNavSphere(transform.position, wanderRadius, -1);
                agent.SetDestination(newPos);
            }
        }
    }

    public Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        // The random point lies anywhere inside a sphere of radius dist around origin, including
        // above or below the mesh.
        Vector3 randDirection = UnityEngine.Random.insideUnitSphere * dist;

        randDirection += origin;

        NavMeshHit navHit;

        // Snaps the point to the nearest NavMesh position within dist; a layermask of -1 accepts
        // every area.
        NavMesh.SamplePosition(randDirection, out navHit, dist, layermask);

        return navHit.position;
    }
}
