/*
 * Walks a 2D enemy sideways at 5 units per second in the sign of direction. It turns back when a
 * wall in mask lies within 1.5 units ahead, and falls when no ground lies within 1.34 units below.
 * Update works out direction and yMov, and FixedUpdate applies them with MovePosition.
 */
using UnityEngine;

public class BrarevelEnemy : MonoBehaviour {
    public float direction;
    private float yMov;
    private Rigidbody2D myRb;
    private RaycastHit hit;
    private Vector2 myPos;
    private Vector2 moveVect;
    public LayerMask mask;

    private void Start()
    {
        myRb = gameObject.GetComponent<Rigidbody2D>();
        myRb.freezeRotation = true;
    }

    void Update () {
        // The probes use myPos from the last FixedUpdate. Once it flips, direction keeps only its
        // sign, so a direction of 2 becomes -1 and the speed drops from 10 to 5.
        if (Physics2D.Raycast(myPos, Vector2.right * Mathf.Sign(direction), 1.5f, mask))
        {
            direction = -Mathf.Sign(direction);
        }
        if (!(Physics2D.Raycast(myPos, Vector2.down, 1.34f, mask)))
        {
            // Gravity is 30 units/s². The clamp caps the fall at 25 and keeps yMov from going
            // positive.
            yMov -= 30 * Time.deltaTime;
            yMov = Mathf.Clamp(yMov, -25, 0);
        }
        else
        {
            yMov = 0;
        }
    }

    public void EnemDeath()
    {

    }

    private float BoolToFloat(bool btf)
    {
        float a = 0;
        if(btf == true)
        {
            a = 1;
        }
        return a;
    }

    private void FixedUpdate()
    {
        moveVect = new Vector2((5 * direction), yMov);
        myPos = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
        myRb.MovePosition(myPos + (moveVect * Time.deltaTime));
    }
}
