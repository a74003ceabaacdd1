/*
 * Base for weapons that fire projectiles from a clip: holds ammo counts, muzzle flash and sound
 * settings, and on Start runs the Weapon setup before tuning its audio sources.
 */
using UnityEngine;
using RosettaUtility;


public abstract class ProjectileWeapon : Weapon
{
	
    
	public float MinTimeBetweenShots = 0.1f;
	
	public int ClipSize = 7;


	[HideInInspector]
	public int bulletsRemainingInClip;

    [HideInInspector]
    public int totatlBulletsRemaining;
    public int TotalStartingBullets = 100;
	
	
    public ParticleSystem MuzzleFlashPrefab;
    [HideInInspector]
    public ParticleSystem MuzzleFlashSystem;

	
	public AudioClip FireSound;
	[HideInInspector]
	public AudioSource FireAudioSource;
	
	public AudioClip GunCockSound;
	[HideInInspector]
	public AudioSource GunCockAudioSource;
	
	public AudioClip ReloadSound;
	[HideInInspector]
	public AudioSource ReloadAudioSource;
	
    public bool bFullAuto;
    public bool bBurstFire;

	// Use this for initialization
	protected override void Start() 
	{
		base.Start();
		SetupProjectileWeaponAudioSources();
	}

    private void SetupProjectileWeaponAudioSources()
    {
        // Each source is tuned only when its clip is assigned; the sources are not created here,
        // so they must already be set when Start runs.
        if (FireSound)
        {
            FireAudioSource.minDistance = 20.0f;
            FireAudioSource.dopplerLevel = 0.0f;
            // For full-auto weapons the fire clip loops, and Stop leaves the source silent until
            // something plays it.
            if (bFullAuto) FireAudioSource.loop = true;
            FireAudioSource.Stop();
        }
        if (GunCockSound)
        {
            GunCockAudioSource.minDistance = 20.0f;
        }
    }
	
	
}
