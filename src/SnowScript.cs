using UnityEngine;

/// <summary>
/// Feeds snow settings to shaders as global values, shared by every material that reads them.
/// </summary>
public class SnowScript : MonoBehaviour {
	
	public	Texture2D            SnowTexture;        // snow texture
	public	float                snowShininess = 0.15f;   // snow's shininess
	public	float                SnowAmount = 0.6f;   // snow amount 
	public	float                SnowStartHeight = 100.0f;  // shader features snow above this height
	public	float                SnowTile = 10.0f;	
	// Use this for initialization
	void Start () {
		//generate snow
		if(SnowTexture)
		{
			Shader.SetGlobalTexture ("_SnowTexture", SnowTexture);
		}
		
		Shader.SetGlobalFloat ("_snowShininess", snowShininess);		// set the snow shininess
		Shader.SetGlobalFloat ("_SnowTile", SnowTile);		// set the snow tile
		Shader.SetGlobalFloat ("_SnowAmount", SnowAmount);		// set the amount of snow
		Shader.SetGlobalFloat ("_SnowStartHeight", SnowStartHeight);		// set hight of world at which snow is generated
		
	}
	
	// Update is called once per frame
	void Update () {
		// Sent again every frame so that changes from the inspector or the keys take effect.
		Shader.SetGlobalFloat ("_SnowAmount", SnowAmount);
		Shader.SetGlobalFloat ("_SnowStartHeight", SnowStartHeight);
		
		// Keys 1 and 2 step the amount by 0.025 per frame while held, which keeps it between about
		// 0 and 1. At 60 fps this is 1.5 per second, so the whole range passes in under a second.
		if (Input.GetKey("1") && SnowAmount > 0.025f)	// decrease the amount of snow
            SnowAmount -= 0.025f;
		
		if (Input.GetKey("2") && SnowAmount < (1.0f-0.025f))	// increase the amount of snow
            SnowAmount += 0.025f;
		
		Shader.SetGlobalFloat ("_snowShininess", snowShininess);	// set the snow shininess
		Shader.SetGlobalFloat ("_SnowTile", SnowTile);			    // set the tile scale
	}
}
