/*
 * Adds visuals when an explosion starts: chunks flung outward, and optionally a heat-distortion
 * plane. The plane is a collider-less primitive parented here. Each frame it is turned toward the
 * main camera, grown, and its distortion weakened over HeatWaveDuration.
 */
using UnityEngine;

public class ExplosionVisualsScript : PimpedMonoBehaviour 
{
	#region variables (public)
	
	public int				numberOfChunks	= 5;
	
	public float 			chunkInitVelocity	= 10;
	public float			chunkEmitSphereRadius = 1;
	
	public GameObject		explosionChunk;
	
	
	[TooltipAttribute("Create a plane with a distortion texture.  Disabling this fixes errors where we can't see the explosion when soft particles is turned on")]
	public bool			bCreateHeatwavePlane;
	
	
	public Shader 			heatDistortShader;
	
	public Texture2D 		heatWaveTexture;
	
	
	public float			MaxHeatWaveSize = 10;

	public float 			HeatWaveDuration = 2;
	
	public float 			HeatWaveDistortion = 10;

	#endregion
	
	#region variables (private)
	
	private Material					heatWaveMaterial;
	private GameObject					heatWave;
	
	
	private float						explosionInitMoment;
	private	Vector3						explosionInitPosition;
	

	private	float 						heatWaveSize;
	private	float						explosionTime;
	
	#endregion

	#region functions
	private void Start()
	{
		if (bCreateHeatwavePlane)
		{
			CreateHeatWave();
		}
		CreateExplosionChunks();
	}
	
	private void CreateHeatWave()
	{
		// Without image-effect support no plane is made, so heatWave stays null and Update does
		// nothing.
		if (SystemInfo.supportsImageEffects)
		{
			explosionInitMoment = Time.time;
			heatWaveMaterial 	= new Material(heatDistortShader);
				
			heatWaveMaterial.SetTexture("_BumpMap", heatWaveTexture);
				
				
			heatWave	= GameObject.CreatePrimitive(PrimitiveType.Plane);
				
			Destroy(heatWave.GetComponent(typeof(MeshCollider)));
			
			heatWave.renderer.material	= heatWaveMaterial;
				
				
			heatWave.transform.parent	= transform;
			explosionInitPosition = transform.position;
		}
	}
	
	private void CreateExplosionChunks()
	{
		for (int i = 0; i < numberOfChunks; i++)
		{
			// The spawn offset and velocity share one direction, so each chunk starts on the
			// sphere's surface and flies straight outward.
			Vector3 randomUnitDir							= Random.onUnitSphere * chunkEmitSphereRadius;
			GameObject chunk								= Instantiate(explosionChunk, transform.position + randomUnitDir , transform.rotation) as GameObject;
			
			chunk.rigidbody.velocity						= randomUnitDir.normalized * chunkInitVelocity;
		}
	}
	
	private void Update()
	{
		if (heatWave)
		{
			UpdateHeatWave();
		}
	}
	
	private void UpdateHeatWave()
	{		
		heatWave.transform.rotation	= Quaternion.FromToRotation(Vector3.up, Camera.main.transform.position - heatWave.transform.position);
		
		// This pins the plane to its start point plus 0.15 along world forward, even if this
		// object later moves.
		heatWave.transform.position	= explosionInitPosition + (Vector3.forward * 0.15f);
		
		explosionTime				= Time.time - explosionInitMoment;
		// Lerp clamps its factor, so the size grows to MaxHeatWaveSize and then holds. With the
		// defaults it is 5 after 1 second.
		heatWaveSize				= Mathf.Lerp(0, MaxHeatWaveSize, explosionTime / HeatWaveDuration);
		
		
		// This factor is not clamped. With the defaults it is 10 at start, 5 at 1 second and 0 at
		// 2 seconds.
		heatWave.renderer.material.SetFloat("_BumpAmt", (1f - (explosionTime / HeatWaveDuration)) * HeatWaveDistortion);
		heatWave.transform.localScale	= new Vector3(heatWaveSize, heatWaveSize, heatWaveSize);
	}
	#endregion
}
