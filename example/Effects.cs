// The impact effects a level's scene controller holds (its ImpactEffectsScript): the particle effect prefabs it puts
// where things hit (assets: a blank particle system each), and its impact sounds (audio sources in the scene, under
// the controller, which the script moves to where the hit is before playing one), two takes of each sound.
using UnityEngine;

/// <summary>
/// Fills an ImpactEffectsScript's particle and sound fields with new objects, using helpers built
/// on Art.
/// </summary>
public static class Effects
{
    /// <summary>
    /// Length in seconds given to every take that Sounds makes. Art.Sound makes each clip empty, so
    /// each take's length is set here to 0.8.
    /// </summary>
    const float SoundLength = 0.8f;

    /// <summary>
    /// Gives each particle field its own new prefab and each sound field two takes. Every call
    /// makes new objects, so calling it twice for one controller leaves a second ImpactSounds child
    /// and a second set of prefabs.
    /// </summary>
    public static void Impacts(ImpactEffectsScript i, GameObject controller)
    {
        i.bloodSplatterPrefab = Particles("Blood Splatter");
        i.impactBulletSparksPrefab = Particles("Bullet Sparks");
        i.impactSparksPrefab = Particles("Impact Sparks");
        i.impactImageDistortPrefab = Particles("Impact Distortion Wave");
        i.impactBodyDustPrefab = Particles("Body Dust");
        i.impactBigSparkPrefab = Particles("Big Spark");
        i.impactGroundDirtCloud = Particles("Ground Dirt Cloud");
        i.impactGroundSnowCloudLight = Particles("Snow Cloud Light");
        i.impactGroundSnowCloudThick = Particles("Snow Cloud Thick");
        i.impactKickDust = Particles("Kick Dust");
        i.bigGlassShatter = Particles("Glass Shatter");
        i.carDebris = Particles("Car Debris");
        i.bikeOnRoadDebris = Particles("Bike Debris");
        i.bikeOnRoadDustCloud = Particles("Bike Dust Cloud");
        i.bikeImpactDirtCloud = Particles("Bike Impact Dirt Cloud");
        i.metalOnMetalDeflectPrefab = Particles("Metal Deflect Sparks");
        i.impactWoodShatterObstacle = Particles("Wood Splinters");
        i.impactWoodWeaponDeflect = Particles("Wood Weapon Deflect");
        i.impactPoliceBatonDeflect = Particles("Police Baton Deflect");

        // One child of the controller holds every take, so all the impact sounds sit in the scene
        // under it. Each take is its own child of this object, for example Glass Shatter 1 and
        // Glass Shatter 2.
        GameObject sounds = Scenes.Obj("ImpactSounds", controller);
        i.glassShatterSounds = Sounds(sounds, "Glass Shatter");
        i.bangOnMetalSounds = Sounds(sounds, "Bang On Metal");
        i.swordOnMetalSounds = Sounds(sounds, "Sword On Metal");
        i.swordOnRoadSounds = Sounds(sounds, "Sword On Road");
        i.carCrashSounds = Sounds(sounds, "Car Crash");
        i.vehicleOnVehicleSounds = Sounds(sounds, "Vehicle On Vehicle");
        i.bodyOnGroundSounds = Sounds(sounds, "Body On Ground");
        i.stabbingSounds = Sounds(sounds, "Stabbing");
        i.stabHelmetSounds = Sounds(sounds, "Stab Helmet");
        i.bluntOnHelmetSounds = Sounds(sounds, "Blunt On Helmet");
        i.bluntOnBodySounds = Sounds(sounds, "Blunt On Body");
        i.bluntOnRoadSounds = Sounds(sounds, "Blunt On Road");
        i.bluntMetalOnBluntMetalSounds = Sounds(sounds, "Blunt Metal On Blunt Metal");
        i.swordOnWoodWeaponSounds = Sounds(sounds, "Sword On Wood");
        i.woodOnWoodWeaponSounds = Sounds(sounds, "Wood On Wood");
        i.metalBluntOnWoodWeaponSounds = Sounds(sounds, "Metal On Wood");
        i.skullCrackingSounds = Sounds(sounds, "Skull Crack");
        i.woodWeaponOnSkullSounds = Sounds(sounds, "Wood On Skull");
        i.kickMetalSounds = Sounds(sounds, "Kick Metal");
        i.metalOnMetalDeflectSounds = Sounds(sounds, "Metal Deflect");
        i.woodShatterSounds = Sounds(sounds, "Wood Shatter");
        i.helmetHitRoadSounds = Sounds(sounds, "Helmet On Road");
        i.woodWeaponOnRoadSounds = Sounds(sounds, "Wood On Road");
    }

    /// <summary>
    /// The fields take GameObjects, so this returns the gameObject of the particle system that
    /// Art.ParticlesPrefab makes and turns into a prefab.
    /// </summary>
    static GameObject Particles(string name)
    {
        return Art.ParticlesPrefab(name).gameObject;
    }

    static AudioSource[] Sounds(GameObject parent, string name)
    {
        // Art.Sound, with its default ownObject, makes a new child of parent at parent's position
        // for each take, named after the sound plus 1 or 2. For example, "Car Crash" gives Car
        // Crash 1 and Car Crash 2.
        AudioSource[] takes = { Art.Sound(parent, name + " 1"), Art.Sound(parent, name + " 2") };
        // Both takes get the same clip length, so the two takes of a sound do not differ in
        // length.
        foreach (AudioSource take in takes) take.clip.length = SoundLength;
        return takes;
    }
}
