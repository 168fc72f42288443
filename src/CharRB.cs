/*
 * A first-person controller built on a CharacterController. Update turns input into a smoothed
 * horizontal velocity (finalInputMove, magnitude at most 1), a vertical speed upM and an explosion
 * push expForce, then moves the controller; FixedUpdate decays the horizontal terms while
 * grounded. Left click fires a blast that pushes the player and gives "block" objects rigidbodies.
 * P swaps between the controller and a free Rigidbody, carrying velocity across. DialogueHandler
 * freezes movement through SetControl.
 */
using System.Collections;
using UnityEngine;

// Overly complex set-piece for some of the achievements. Terrible quality, not worth trying to make it better
public class CharRB : MonoBehaviour
{
    /// <summary>
    /// Only the first Start to run sets this. DialogueHandler reaches the player through it.
    /// </summary>
    public static CharRB instance;
    private CharacterController controller;
    private GameObject mainCamera;
    private float bobCalculation;
    private Vector2 inputVect;
    private Vector3 finalInputMove;
    private Vector3 expForce;
    public float baseSpeed;
    private float finalSpeed;
    private float upM;
    private float xRot;
    private float yRot;
    private float zRot;
    public float mouseSens;
    private bool controlLock;
    private bool dialogue;
    private RaycastHit hit;
    public LayerMask mask;
    public LayerMask expMask;
    public GameObject testBall;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        // testBall waits 100 units below the origin until expGraphic shows it at a hit point.
        testBall.transform.position = Vector3.down * 100;
        controller = gameObject.GetComponent<CharacterController>();

        mainCamera = GameObject.FindWithTag("MainCamera");
        if (!Application.isEditor)
        {
            Cursor.visible = false;
        }
    }

    void Update()
    {
        // Bob amplitude is 0.1, scaled by horizontal speed and shrunk as |upM| nears 50. At full
        // speed with upM at -3 it is 0.1 × 0.94 = 0.094.
        bobCalculation = (Mathf.Sin(Time.time * 15) / 10) * finalInputMove.magnitude * (1 - Mathf.Abs(upM) / 50);
        inputVect = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        if (inputVect.magnitude != 0 && !dialogue)
        {
            Accelerate(inputVect);
        }
        xRot += Input.GetAxis("Mouse X") * mouseSens;
        yRot += Input.GetAxis("Mouse Y") * mouseSens;
        yRot = Mathf.Clamp(yRot, -90, 90);
        // Roll is the local sideways part of the velocity. The camera leans twice that, so a
        // full-speed strafe tilts it 2 degrees.
        zRot = transform.InverseTransformDirection(finalInputMove).x;
        transform.Rotate(new Vector3(0, Input.GetAxis("Mouse X") * 10, 0));
        mainCamera.transform.localEulerAngles = new Vector3(-yRot, 0, -zRot * 2);
        mainCamera.transform.localPosition = new Vector3(0, 0.635f + bobCalculation, 0);
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            Shoot();
        }
        if (Input.GetKeyDown(KeyCode.P) && !dialogue)
        {
            if (!controlLock)
            {
                BecomePhysObject();
            }
            else
            {
                ReturnControl();
            }
        }
        // While a Rigidbody is in charge, gravity, jumping, signs and the controller move are all
        // skipped, but look and shooting above still run.
        if (controlLock)
        {
            return;
        }
        if (controller.isGrounded)
        {
            upM = -3;
            // finalSpeed is the acceleration rate used by Accelerate: 12 on the ground and 1.2 in
            // the air.
            finalSpeed = 12f;
        }
        else
        {
            upM -= 30f * Time.deltaTime;
            upM = Mathf.Clamp(upM, -50, 50);
            finalSpeed = 1.2f;
        }
        if (Input.GetKeyDown(KeyCode.Space) && controller.isGrounded && !dialogue)
        {
            upM = 12f;
        }
        // Opening a sign needs no open dialogue and a "Sign" collider within 2 units along the
        // camera's view. That collider must carry a DialogueContainer.
        if (Input.GetKeyDown(KeyCode.E) && !DialogueHandler.instance.active && Physics.Raycast(mainCamera.transform.position, mainCamera.transform.forward, out hit, 2, mask) && hit.collider.tag == "Sign")
        {
            DialogueHandler.instance.ReceiveChain(hit.collider.GetComponent<DialogueContainer>().dl);
        }
        controller.Move((finalInputMove * baseSpeed + new Vector3(0f, upM, 0f) + expForce) * Time.deltaTime);
    }

    private void FixedUpdate()
    {
        // Ground friction applies only with no input. It multiplies by 0.85 per physics step, so
        // four steps leave about 0.52 of the speed.
        if (inputVect.magnitude == 0 && controller.isGrounded)
        {
            finalInputMove *= 0.85f;
        }
        // The push decays only on the ground, so an airborne push keeps its full strength until
        // landing.
        if (expForce.magnitude > 0.001f && controller.isGrounded)
        {
            expForce *= 0.9f;
        }
    }

    void Accelerate(Vector2 directionRequest)
    {
        if (controlLock)
        {
            return;
        }
        // Normalizing keeps diagonal input from accelerating faster than straight input.
        directionRequest = directionRequest.normalized;
        // On the ground, holding forward for 1/12 s adds 12 × 1/12 = 1, which reaches the cap.
        finalInputMove += transform.TransformDirection(new Vector3(directionRequest.x, 0, directionRequest.y)) * finalSpeed * Time.deltaTime;
        finalInputMove = Vector3.ClampMagnitude(finalInputMove, 1);
    }

    void Shoot()
    {
        if (Physics.Raycast(mainCamera.transform.position, mainCamera.transform.forward, out hit, Mathf.Infinity, mask))
        {
            DebugExplosion(hit.point);
        }
    }

    void DebugExplosion(Vector3 hpoint)
    {
        StartCoroutine(expGraphic(hpoint));
        Collider[] hitInRange = Physics.OverlapSphere(hpoint, 2.5f, expMask);
        for (int x = 0; x < hitInRange.Length; x++)
        {
            if (hitInRange[x].tag == "Player")
            {
                // The player is pushed 10 units per second away from the blast point.
                ApplyExplosionForce((transform.position - hpoint).normalized * 10);
            }
            if (hitInRange[x].tag == "block")
            {
                if (!hitInRange[x].gameObject.GetComponent<Rigidbody>())
                {
                    hitInRange[x].gameObject.AddComponent<Rigidbody>();
                    // Mass is the product of the local scale, so a 2×1×3 block weighs 6 and moves
                    // less under the same 2500 force.
                    hitInRange[x].GetComponent<Rigidbody>().mass = hitInRange[x].gameObject.transform.localScale.x * hitInRange[x].gameObject.transform.localScale.y * hitInRange[x].gameObject.transform.localScale.z;
                }
                hitInRange[x].gameObject.GetComponent<Rigidbody>().AddExplosionForce(2500, hpoint, 2.5f);
            }
        }
    }

    private void ApplyExplosionForce(Vector3 force)
    {
        expForce += new Vector3(force.x, 0, force.z);
        // The vertical part goes into upM, where Update's gravity wears it down.
        upM += force.y;
    }

    private void BecomePhysObject()
    {
        expForce = Vector3.zero;
        gameObject.AddComponent<Rigidbody>();
        // Horizontal velocity is finalInputMove times 10, whatever baseSpeed is. The vertical part
        // works out to upM itself.
        gameObject.GetComponent<Rigidbody>().velocity = (finalInputMove + new Vector3(0, upM / 10, 0)) * 10;
        finalInputMove = Vector3.zero;
        controller.enabled = false;
        controlLock = true;
    }

    private void ReturnControl()
    {
        Rigidbody physObj = gameObject.GetComponent<Rigidbody>();
        // The body's velocity is handed back, horizontal into expForce and vertical into upM. The
        // rotation is reset because the free body may have tumbled.
        expForce = new Vector3(physObj.velocity.x, 0, physObj.velocity.z);
        upM = physObj.velocity.y;
        Destroy(physObj);
        gameObject.transform.eulerAngles = Vector3.zero;
        controller.enabled = true;
        controlLock = false;
    }

    public void SetControl(bool set)
    {
        // While set, Accelerate, jumping and the P toggle are blocked. Clearing finalInputMove
        // stops the player sliding.
        dialogue = set;
        if (set)
        {
            finalInputMove = Vector3.zero;
        }
    }

    IEnumerator expGraphic(Vector3 point)
    {
        testBall.transform.position = point;
        yield return new WaitForSeconds(0.35f);
        testBall.transform.position = Vector3.down * 100;
    }
}
