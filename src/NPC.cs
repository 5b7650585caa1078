/*
 * Drives an NPC that either stands still or wanders on the NavMesh. When it is not static, each
 * physics step enables the agent and adds to the timer. It sets the walk animation from how far
 * the NPC moved since the last step. After wanderTimer seconds it sends the agent to a random
 * NavMesh point within wanderRadius. Kill switches it to static, makes it kinematic and a trigger,
 * plays the death animation and clears its tag.
 */
using UnityEngine;
using UnityEngine.AI;

public class NPC : MonoBehaviour
{
    public bool staticNPC;
    public float wanderRadius;
    public float wanderTimer;
    public UnityEngine.AI.NavMeshAgent agent;
    public float timer;
    Animator anim;
    Vector3 newPos;
    Vector3 oldPos;
    void Start(){
        oldPos = new Vector3(0, 0, 0);
        anim = GetComponent<Animator>();
        // Static NPCs have their agent disabled from the start.
        if(staticNPC == true){
            GetComponent<NavMeshAgent>().enabled = false;
        }
    }
    void OnEnable()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }
    public void FixedUpdate()
    {
        if(staticNPC == false){
            GetComponent<NavMeshAgent>().enabled = true;
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the timer counts
            // seconds.
            timer += Time.deltaTime;
            // Moving less than 0.01 units since the last step counts as standing still.
            if(Vector3.Distance(transform.position, oldPos)  < 0.01f)
            { 
                anim.SetFloat("isWalk", 0);
                
            }
            else{
                anim.SetFloat("isWalk", 1);
            }
            oldPos = transform.position;
            if (timer >= wanderTimer) {
                // A layer mask of -1 allows every NavMesh area.
                newPos = RandomNavSphere(transform.position, wanderRadius, -1);
                agent.SetDestination(newPos);
                timer = 0;
            }
        }else{
            anim.SetFloat("isWalk", 0);
            GetComponent<NavMeshAgent>().enabled = false;
        }
    }
    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask) {
        UnityEngine.AI.NavMeshHit navHit;

        // Picks a random point inside a sphere of radius dist around origin, then takes the
        // nearest NavMesh position within dist of it.
        UnityEngine.AI.NavMesh.SamplePosition (Random.insideUnitSphere * dist + origin, out navHit, dist, layermask);

        return navHit.position;
    }
    public void Kill(){
        staticNPC = true;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Collider>().isTrigger = true;
        GetComponent<Animator>().SetFloat("isDead", 1);
        // Clears the tag so CompareTag checks against this NPC no longer match.
        transform.tag = "Untagged";
    }
}
