using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Xml; 
using System.Collections.Generic;

public class XMLWriter : MonoBehaviour {

	string xmlMapData;
	GameObject[] blocks;
	GameObject[] igObjects;
	// Use this for initialization
	void Start () {
		WriteXML();
	}

	void WriteXML() {

		// Only objects tagged "block" and "thing" are exported.
		blocks = GameObject.FindGameObjectsWithTag("block");
		igObjects = GameObject.FindGameObjectsWithTag("thing");

		MapData mapdata = new MapData();
		BlockEntry block = new BlockEntry();
		ObjectEntry obj = new ObjectEntry();

		//Map Beginning Data (Very Placebo)
		mapdata.mapId = "0001";
		mapdata.mapName = "TestLevel";
		mapdata.creator = "SampleMapper01";
		mapdata.datePosted = "2/24/2002";
		mapdata.version = "0.1.0";
		mapdata.rating = "34";

		#region Blocks
		//Block Loading
		for(int i = 0; i < blocks.Length; i++) {
			block = new BlockEntry();
			block.position = blocks[i].transform.position;
			block.scale = blocks[i].transform.localScale;
			// Reading material creates a per-object material copy at runtime.
			block.color = blocks[i].GetComponent<Renderer>().material.color;
			// The object name is stored as the block's properties string.
			block.properties = blocks[i].name;
			mapdata.blockData.Add(block);
		}
		#endregion

		#region Objects
		//Objects (Interactive 'things')
		for(int i = 0; i < igObjects.Length; i++) {
			obj = new ObjectEntry();
			obj.position = igObjects[i].transform.position;
			// Thing objects must be named with an integer type, or the export throws.
			obj.type= int.Parse(igObjects[i].name);
			mapdata.objectData.Add(obj);
		}
		#endregion

		#region XML Serialization (Thanks Unity)
		//Semi black magic, serializes the MapData from user editor
		XmlSerializer serializer = new XmlSerializer(typeof(MapData));
		StringWriter stringWriter = new StringWriter();
		serializer.Serialize(stringWriter, mapdata);
		//Gets entire string and stores it.
		xmlMapData = stringWriter.ToString();
		//Prints out string length for size testing.
		print(xmlMapData.Length);
		#endregion
	} 

}

//Classes to write down, each object in the scene does it's own thing.
//Map Xml writer wants to be the brain.

//Class dedicated to Map Metadata
public class MapData {
	public string mapId;
	public string mapName;
	public string creator;
	public string datePosted;
	public string version;
	public string rating;
	//Pretty much everything below declares foreach object to be saved with user-placed objects.
	public List<BlockEntry> blockData = new List<BlockEntry>(); 
	public List<ObjectEntry> objectData = new List<ObjectEntry>();
}

//Block metadata, user placed blocks.
public class BlockEntry {
	public Vector3 position;
	public Vector3 scale;
	public Color color;
	public string properties;
}

//Object metadata, user placed misc.
public class ObjectEntry {
	public int type;

	public Vector3 position;
}
