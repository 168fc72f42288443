using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
 
 // This overly complex script is just for the menu, it does everything and it's mostly for looks and aesthetics
 // Slow camera orbit around, kart swirving at the start, kart colour changer, and also global light direction while i remember
public class CameraSlow : MonoBehaviour {
    public GameObject sun;
    public GameObject kart;
    private GameObject[] framePieces;
    private Renderer driver;
    public Material[] kartImages;
    /// <summary>
    /// Starts true, so the kart already moves during the first second, before SendDriver resets
    /// timePass and picks a lane.
    /// </summary>
    private bool rollTrue = true;
    public float endPoint;
    public float duration;
    private float randPoint;
    private float timePass;

	void Start () {
        // framePieces is only filled in below. SendDriver waits a second before using it, so this
        // order works.
        StartCoroutine(SendDriver());
        driver = GameObject.FindWithTag("Driver").GetComponent<Renderer>();
        framePieces = GameObject.FindGameObjectsWithTag("Frame");
	}
	
	void Update () {
        if (rollTrue)
        {
            timePass += Time.deltaTime;
            // The crossing takes 5 seconds, matching the 5 second wait in SendDriver. Lerp clamps
            // at 1, so the kart stays at the far end until the next cycle.
            kart.transform.localPosition = Vector3.Lerp(new Vector3(-22.9f, -4.06f, randPoint), new Vector3(23.12f, -4.06f, randPoint), timePass / 5);
        }

        // Uses time since startup, so the camera moves from -990 to endPoint over duration seconds
        // once, then stays there.
        transform.position = Vector3.Lerp(new Vector3(-990, transform.position.y, transform.position.z), new Vector3(endPoint, transform.position.y, transform.position.z), Time.time / duration);
        // The sun turns about 31 degrees over 184 seconds, then holds.
        sun.transform.localEulerAngles = Vector3.Lerp(new Vector3(-207.018f, 0, 0), new Vector3(-176.28f, 0, 0), Time.time / 184);
	}
    IEnumerator SendDriver()
    {
        
        yield return new WaitForSeconds(1);
        timePass = 0;
        // Each run picks a new random z lane for the kart.
        randPoint = Random.Range(4.13f, 19.1f);
        Color newKartColor = new Color(Random.value, Random.value, Random.value);
        for (int i = 0; i < framePieces.Length; i++)
        {
            framePieces[i].GetComponent<Renderer>().material.color = newKartColor;
        }
        
        rollTrue = true;
        yield return new WaitForSeconds(5);
        rollTrue = false;
        
        // Each cycle lasts 6 seconds: a 1 second pause, then a 5 second crossing in a new colour
        // and lane.
        StartCoroutine(SendDriver());
    }
}
