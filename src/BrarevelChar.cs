using UnityEngine;

// Another incredibly messy script which is wobbly af
public class BrarevelChar : MonoBehaviour {

    /// <summary>
    /// 2D character moved directly by MovePosition, with its own vertical speed yMov instead of
    /// rigidbody gravity.
    /// </summary>
    private float lastupdated;

    private float jumpTime;
    private Rigidbody2D myRb;

    // Lastdirection is used for directional input, i could rework this script to be more like a first person one which would be my priority for the next game
    // InputNum is the calculation used here
    private float inputNum;
    private float lastDir;
    private float xMov;
    private float yMov;
    public float baseSpeed;

    private bool grounded;
    private bool jumping;
    private bool swimming;

    private float moveSpeed;
    private Vector2 moveVect;

    private Vector2 myPos;
    private RaycastHit2D hit;
    public LayerMask mask;
    // This is used for other various things, its warped so much im surprised it didnt break
    public GameObject coinCounter;
    private TextMesh coinText;
    private float coins;

    void Start () {
        myRb = gameObject.GetComponent<Rigidbody2D>();
        myRb.freezeRotation = true;
        coinText = coinCounter.GetComponent<TextMesh>();
        coinText.text = "Coins: " + coins;
	}

    void Update()
    {
        // Remember, only focus on one axis per player movement type
        inputNum = Input.GetAxisRaw("Horizontal");

        // Jump controls and euqations
        grounded = Physics2D.Raycast(myPos, Vector2.down, gameObject.transform.localScale.y * 0.52f, mask);
        if (grounded)
        {
            hit = Physics2D.Raycast(myPos, Vector2.down, gameObject.transform.localScale.y * 0.52f, mask);
        }
        // Space is checked as held, so holding it jumps again on each landing.
        if (Input.GetKey(KeyCode.Space) && (grounded && jumping == false && swimming == false))
        {
            jumpTime = 0;
            jumping = true;
        }
        if (jumping == true)
        {
            jumpTime += Time.deltaTime;
            if (jumpTime < 0.5)
            {
                // Jump speed is 35t(1 - 2t). It peaks at 4.375 when t is 0.25 and reaches 0 at t
                // 0.5, so the 15 clamp is not reached.
                yMov = 35 * jumpTime * (1 - jumpTime / 0.5f);
                yMov = Mathf.Clamp(yMov, 0f, 15f);
            }
            else
            {
                yMov = 0;
                jumping = false;
            }
        }
        // Falling uses gravity 25 with a limit of -25. Swimming uses 12.5 with a limit of -5, and
        // holding Space keeps the current speed.
        if (!grounded && !jumping)
        {
            if (swimming)
            {
                if (!Input.GetKey(KeyCode.Space))
                {
                    yMov -= 12.5f * Time.deltaTime;
                    yMov = Mathf.Clamp(yMov, -5, Mathf.Infinity);
                }
            }
            else
            {
                yMov -= 25f * Time.deltaTime;
                yMov = Mathf.Clamp(yMov, -25, Mathf.Infinity);
            }
        }
        else if (!jumping)
        {
            // On the ground vertical speed is zeroed, unless the player is swimming with Space
            // held.
            if (!(swimming && Input.GetKey(KeyCode.Space)))
            {
                yMov = 0;
            }
        }


        if (inputNum != 0)
        {
            moveSpeed = baseSpeed;
            // With no input, lastDir is kept, so the character slides on in its last direction
            // while moveSpeed decays.
            lastDir = inputNum;
        }
        xMov = lastDir * moveSpeed;

        lastupdated += Time.deltaTime;
        // Decay runs in fixed 60 Hz ticks whatever the frame rate. At 0.8 per tick, speed 10 falls
        // below 0.001 and snaps to 0 after about 42 ticks, near 0.7 seconds.
        while(lastupdated > 0.01667f)
        {
            lastupdated -= 0.01667f;
            Smooth();
        }
        // swimming function removed. 
    }

    void Smooth()
    {
        if (inputNum == 0)
        {
            if (moveSpeed > 0.001f)
            {
                moveSpeed *= 0.8f;
            }
            else
            {
                moveSpeed = 0;
            }
        }
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Coin")
        {
            coins++;
            Destroy(other.gameObject);
            coinText.text = "Coins: " + coins;
        }

        // Touching a layer 11 object in the air restarts the jump and destroys that object.
        if (other.gameObject.layer == 11)
        {
            if (grounded == false)
            {
                jumpTime = 0;
                jumping = true;
                Destroy(other.gameObject);
            }
        }
    }

    // Apparently you need to use FixedUpdate with Rigidbodies as it jitters like a nuffter in Update
    void FixedUpdate () {
        // Movement application function
        myPos = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
        moveVect = new Vector2(xMov, yMov);
        // Inside FixedUpdate, Time.deltaTime returns the fixed step.
        myRb.MovePosition(myPos + (moveVect * Time.deltaTime));
	}
}
