using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// A plain data holder filled in the Inspector. The stat fields carry no meaning inside this
/// component.
/// </summary>
public class Specs : MonoBehaviour {
    // Each object will be categorised with their type and stats which are written here
    public string category;
    public float stat1;
    public float stat2;
    public float stat3;
    public GameObject stat4;
}
