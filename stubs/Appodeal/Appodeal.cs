// Plain stand-in for the Appodeal ad SDK: no ad service is reached. No ad is loaded unless a test's
// own call to cache() loads one; show() is recorded and printed.
using System.Collections.Generic;
using UnityEngine;

public static class Appodeal
{
	static readonly HashSet<int> setLoaded = new HashSet<int>();
	public static string strAppKey;

	public static void initialize(string appKey) { strAppKey = appKey; }

	public static bool isLoaded(int adTypes) { return setLoaded.Contains(adTypes); }

	/// <summary>For tests alone: makes an ad of that type ready.</summary>
	public static void cache(int adTypes) { setLoaded.Add(adTypes); }

	/// <summary>Forgets every loaded ad.</summary>
	public static void clear() { setLoaded.Clear(); }

	public static bool show(int adTypes)
	{
		if (!isLoaded(adTypes)) return false;
		Engine.Record("ad: " + adTypes);
		setLoaded.Remove(adTypes);
		return true;
	}
}
