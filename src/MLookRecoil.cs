using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

// This script is for projectiles rapidly fired in the last game, it is a downward recoil
public class MLookRecoil : MonoBehaviour
{
	/// <summary>
	/// Same look control as MouseLook, plus a pitch kick while Fire1 is held.
	/// </summary>
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;

    private float recoil;
	private float rotationY = 0F;
    private bool canFire = true;

	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -90F;
	public float maximumY = 90F;

	void Update ()
	{
		if (axes == RotationAxes.MouseXAndY)
		{
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
			
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
            // Recoil applies only in MouseY mode. It kicks the view above the aim, not the aim
            // itself, so the view settles back on the aim as recoil fades.
			transform.localEulerAngles = new Vector3(-Mathf.Clamp (rotationY + recoil, minimumY, maximumY), transform.localEulerAngles.y, 0);
		}
        // canFire limits restarts to one per 0.01 seconds, which in practice means about once per
        // frame.
        if (Input.GetButton("Fire1") && canFire)
        {
            StartCoroutine(AddRecoil());
        }
	}
	
	void Start ()
	{
        StartCoroutine(SubtractRecoil());
		// Make the rigid body not change rotation
   		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}

    IEnumerator AddRecoil()
    {
        canFire = false;
        // Recoil is set, not added, so it never goes above 5.
        recoil = 5;
        yield return new WaitForSeconds(0.01f);
        canFire = true;
    }

    IEnumerator SubtractRecoil()
    {
        // Recoil decays only while Fire1 is released, by 0.85 per tick. From 5 it drops below
        // 0.001 after about 53 ticks.
        if(recoil > 0.001 && !Input.GetButton("Fire1"))
        {
            recoil *= 0.85f;
        }
        yield return new WaitForSeconds(0.01f);
        // Keeps the loop going by starting a new coroutine each tick.
        StartCoroutine(SubtractRecoil());
    }
}
