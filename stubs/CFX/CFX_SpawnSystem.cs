// Small working replacement for Cartoon FX's spawn system: a pool of inactive copies made in Awake;
// GetNextActiveObject hands out an inactive copy, or null when every copy is in use.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour
{
	public GameObject[] objectsToPreload = new GameObject[0];
	public int[] objectsToPreloadTimes = new int[0];
	static CFX_SpawnSystem instance;
	readonly Dictionary<int, List<GameObject>> dicPool = new Dictionary<int, List<GameObject>>();

	void Awake()
	{
		instance = this;
		for (int i = 0; i < objectsToPreload.Length; i++) Preload(objectsToPreload[i], i < objectsToPreloadTimes.Length ? objectsToPreloadTimes[i] : 1);
	}

	void Preload(GameObject prefab, int intCount)
	{
		if (!dicPool.TryGetValue(prefab.GetInstanceID(), out List<GameObject> lst)) dicPool[prefab.GetInstanceID()] = lst = new List<GameObject>();
		for (int i = 0; i < intCount; i++)
		{
			GameObject go = (GameObject)Instantiate(prefab);
			go.name = prefab.name;
			go.SetActive(false);
			lst.Add(go);
		}
	}

	public static GameObject GetNextActiveObject(GameObject sourceObj, bool activateObject)
	{
		if (instance == null || sourceObj == null || !instance.dicPool.TryGetValue(sourceObj.GetInstanceID(), out List<GameObject> lst)) return null;
		foreach (GameObject go in lst)
			if (go != null && !go.activeSelf)
			{
				if (activateObject) go.SetActive(true);
				return go;
			}
		return null;
	}

	public static void PreloadObject(GameObject sourceObj, int poolSize)
	{
		if (instance != null) instance.Preload(sourceObj, poolSize);
	}
}

/// <summary>
/// Cartoon FX's auto-destruct on a pooled effect: once its particles have played (fltLifetime
/// seconds) the effect is deactivated and goes back to the pool.
/// </summary>
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate = true;
	public float fltLifetime = 1;

	void OnEnable() { StartCoroutine(CheckIfAlive()); }

	System.Collections.IEnumerator CheckIfAlive()
	{
		yield return new WaitForSeconds(fltLifetime);
		if (OnlyDeactivate) gameObject.SetActive(false);
		else Destroy(gameObject);
	}
}
