using UnityEngine;

public class CreatePersistentObjects : MonoBehaviour 
{
	public GameObject[] objToCreate;

	/// <summary>
	/// Creates each prefab only if no object with the same name exists yet, so revisiting a scene
	/// does not duplicate persistent objects.
	/// </summary>
	private void Awake()
	{
		foreach( GameObject g in objToCreate)
		{
			var o = GameObject.Find(g.name);
			
			if(o == null)
			{
				o = Instantiate(g, Vector3.zero, Quaternion.identity) as GameObject;
				// Renamed so that later lookups by the prefab name find this instance.
				o.name = g.name; // Unity Adds (Clone) to the instances class name
			}
			else Debug.Log("Object Exists");
		}
	}

	
}
