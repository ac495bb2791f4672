using UnityEngine;

public class WaterFlow : MonoBehaviour {
	public float m_SpeedU = 0.1f;	// These variables store the speed of the U and V scroll
	public float m_SpeedV = -0.1f;  // The higher the value, the more rapid the scroll
	
	
	// Update is called once per frame
	void Update()
	{
		// Calculate the new offset of the main texture
		float newOffsetU = Time.time * m_SpeedU;
		// The offset comes from absolute time, so the scroll position depends on elapsed time, not
		// frame rate. U and V scroll at their own speeds.
		float newOffsetV = Time.time*m_SpeedV;
		
		if(GetComponent<Renderer>()){
			// Set the main texture's offset value to the new calculated offset value
			GetComponent<Renderer>().material.mainTextureOffset = new Vector2(newOffsetU, newOffsetV);
		}
	}
}
