/*
 * Steers a NavMeshAgent from the movement axes. Each frame it sets the destination to the object's
 * position plus the input direction turned into world space, then prints the agent's velocity.
 */
using UnityEngine;

// Ignore this script entirely, it's another one I failed to use
public class NMControl : MonoBehaviour {
    private NavMeshAgent agent;
    private Vector3 dir;

    void Start () {
        agent = gameObject.GetComponent<NavMeshAgent>();
	}

    void Update()
    {
        dir = transform.TransformDirection(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));

        agent.SetDestination(gameObject.transform.position + dir);
        print(agent.velocity);
    }

    private void FixedUpdate()
    {
        if (Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0)
        {
            dir = dir * 0.98f;
        }
    }
}
