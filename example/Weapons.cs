// The weapon prefabs (assets) that the overseer's WeaponListScript holds, in the overseer's index order (the indices in
// RROverseerScript): 0 metal bat, 1 pipe, 2 sword, 3 sledgehammer, 4 tire iron, 5 shovel, 6 pipe bomb, 7 sticky bomb,
// 8 police baton, 9 nail bat, 10 grenade launcher.
//
// A weapon prefab: the Weapon component on the root, the physical model that goes into the rider's hand (with the
// collider and rigidbody it falls with when dropped), and for a melee weapon its attack and deflect triggers, which
// stay at the root (the combat object's weaponStandardTransform, where the weapon is put).
using UnityEngine;

public static class Weapons
{
    /// <summary>
    /// Cached after the first build, so every caller shares the same weapon assets.
    /// </summary>
    static Weapon[] overseerList;

    static Weapons()
    {
        // The cache is dropped on an engine reset, so the next OverseerList call builds the
        // weapons again.
        Engine.ResetHooks.Add(() => overseerList = null);
    }

    // Built once, as the project's assets are: the main menu's overseer and every level's pickups and AI riders share them.
    public static Weapon[] OverseerList()
    {
        // The order is the overseer's index order given above. Inserting or reordering entries
        // shifts every later index.
        return overseerList ?? (overseerList = new Weapon[]
        {
            Melee<TAGSubstanceMetalBlunt>("Metal Bat", MeleeWeapon.MeleeWeaponAttackSpeed.SLOW, 20f, 2.8f),
            Melee<TAGSubstanceMetalBlunt>("Pipe", MeleeWeapon.MeleeWeaponAttackSpeed.FAST, 15f, 2.5f),
            Melee<TAGSubstanceMetalSharp>("Sword", MeleeWeapon.MeleeWeaponAttackSpeed.FAST, 25f, 3f),
            Melee<TAGSubstanceMetalBlunt>("Sledgehammer", MeleeWeapon.MeleeWeaponAttackSpeed.VERY_SLOW, 35f, 3f),
            Melee<TAGSubstanceMetalBlunt>("Tire Iron", MeleeWeapon.MeleeWeaponAttackSpeed.FAST, 15f, 2.3f),
            Melee<TAGSubstanceMetalBlunt>("Shovel", MeleeWeapon.MeleeWeaponAttackSpeed.SLOW, 20f, 3f),
            Bomb<FuseDroppableExpendableCombatScript>("Pipe Bomb", 3f, 60f),
            Bomb<StickyBombFuseCombatScript>("Sticky Bomb", 4f, 80f),
            Melee<TAGSubstancePoliceBatonWeapon>("Police Baton", MeleeWeapon.MeleeWeaponAttackSpeed.FAST, 12f, 2.5f),
            Melee<TAGSubstanceWoodWeapon>("Nail Bat", MeleeWeapon.MeleeWeaponAttackSpeed.SLOW, 25f, 2.8f),
            GrenadeLauncher(),
        });
    }

    static MeleeWeapon Melee<TSubstance>(string name, MeleeWeapon.MeleeWeaponAttackSpeed speed, float damage, float range)
        where TSubstance : TAGSubstance
    {
        GameObject root = new GameObject(name);
        MeleeWeapon weapon = Scenes.Add<MeleeWeapon>(root, w =>
        {
            w.weaponAttackSpeedCategory = speed;
            w.WeaponBaseAttackDamagePts = damage;
            w.weaponRange = range;
        });
        Scenes.Add<TSubstance>(root);
        // Common must run before Trail, because Trail reads weaponName and PhysicalWeaponObject,
        // which Common sets.
        Common(weapon, name, new Vector3(0.1f, 0.1f, 1f));

        // the swing's hit zones on either side of the bike, out to the weapon's range from the bike's centre line, and
        // the deflect zones just in front of the rider
        float reach = (0.4f + range) / 2f;
        weapon.leftSideMeleeCollider = Trigger<TSubstance>("LeftAttackCollider", weapon, new Vector3(-reach, 0f, 0.3f), new Vector3(range - 0.4f, 1.2f, 1.6f));
        weapon.rightSideMeleeCollider = Trigger<TSubstance>("RightAttackCollider", weapon, new Vector3(reach, 0f, 0.3f), new Vector3(range - 0.4f, 1.2f, 1.6f));
        // Boxes 0.6 wide centred at x = ±0.6 span 0.3 to 0.9 on either side, 0.4 ahead of the
        // root.
        weapon.leftSideDeflectCollider = Trigger<TSubstance>("LeftDeflectCollider", weapon, new Vector3(-0.6f, 0.3f, 0.4f), new Vector3(0.6f, 1f, 1f));
        weapon.rightSideDeflectCollider = Trigger<TSubstance>("RightDeflectCollider", weapon, new Vector3(0.6f, 0.3f, 0.4f), new Vector3(0.6f, 1f, 1f));
        // The two swing sounds must exist as "<name> Swing 1" and "<name> Swing 2".
        weapon.AttackAudioSources = new AudioSource[]
        {
            Art.Sound(root, name + " Swing 1"),
            Art.Sound(root, name + " Swing 2"),
        };
        Trail(weapon);
        return Asset(weapon);
    }

    // A droppable bomb: the combat script on the weapon lights it, the rider drops or sticks a copy of it.
    static DroppableExplosiveWeapon Bomb<TCombat>(string name, float fuseTime, float damage) where TCombat : ExpendablesCombatScript
    {
        GameObject root = new GameObject(name);
        DroppableExplosiveWeapon weapon = Scenes.Add<DroppableExplosiveWeapon>(root, w =>
        {
            w.FuseTime = fuseTime;
            w.MinTimeBetweenDrops = 1.5f;
            w.MaxExplosionBaseDamagePts = damage;
            w.autoRearViewMirror = true;   // it is dropped behind the bike
        });
        Scenes.Add<TAGSubstanceMetalBlunt>(root);
        Scenes.Add<TCombat>(root, c => c.enabled = false);   // switched on while the weapon is selected
        Common(weapon, name, new Vector3(0.15f, 0.15f, 0.3f));
        // This needs the rigidbody that Common has just added, so it must come after Common.
        weapon.PhysicalWeaponDroppedRigidbody.drag = 5f;   // a dropped bomb rolls to a stop within a few metres

        weapon.fuseTextMesh = FuseText(name);
        weapon.fuseBurnEffect = Art.ParticlesPrefab(name + " Fuse Spark").gameObject;
        // The fuse sound lives on a prefab of its own rather than on the weapon root.
        weapon.fuseAudio = Art.Sound(Engine.Prefab(new GameObject(name + " Fuse")), name + " Fuse", false);
        // Each bomb gets its own explosion prefab, named after the weapon.
        weapon.explosionObj = Explosion(name + " Explosion");
        return Asset(weapon);
    }

    static PhysicalProjectileWeapon GrenadeLauncher()
    {
        GameObject root = new GameObject("Grenade Launcher");
        PhysicalProjectileWeapon weapon = Scenes.Add<PhysicalProjectileWeapon>(root, w =>
        {
            w.MinTimeBetweenShots = 1f;
            w.ClipSize = 6;
            w.TotalStartingBullets = 24;
            w.autoRearViewMirror = false;
            // The launch is 2.5 up and 12.5 forward, so a grenade leaves at a shallow upward arc.
            w.physProjectileInitForce = new Vector3(0f, 2.5f, 12.5f);
        });
        Scenes.Add<TAGSubstanceMetalBlunt>(root);
        Common(weapon, "Grenade Launcher", new Vector3(0.15f, 0.2f, 0.8f));
        GunParts(weapon, "Grenade Launcher");

        GameObject grenade = new GameObject("Grenade");
        Scenes.Add<Rigidbody>(grenade, r => r.mass = 0.5f);
        Scenes.Add<SphereCollider>(grenade, c => c.radius = 0.1f);
        Scenes.Add<GrenadeScript>(grenade, g => g.DetonatorExplosion = Explosion("Grenade Explosion"));
        weapon.PhysicalProjectile = Engine.Prefab(grenade);
        return Asset(weapon);
    }

    // A gun whose bullets are ray traces (the pickups hold them): full-auto fires while the trigger is held.
    public static RayTraceProjectileWeapon Gun(string name, bool fullAuto, float timeBetweenShots, float damage)
    {
        GameObject root = new GameObject(name);
        RayTraceProjectileWeapon weapon = Scenes.Add<RayTraceProjectileWeapon>(root, w =>
        {
            w.bFullAuto = fullAuto;
            w.MinTimeBetweenShots = timeBetweenShots;
            // Full-auto starts with 150 rounds in clips of 30, which is 5 clips. Other guns start
            // with 70 in clips of 7, which is 10 clips.
            w.ClipSize = fullAuto ? 30 : 7;
            w.TotalStartingBullets = fullAuto ? 150 : 70;
            w.RayTraceBulletDamage = damage;
            w.RayTraceBulletForce = 200f;
            w.autoAimPxRadiusStandard = 40f;
        });
        Scenes.Add<TAGSubstanceBullet>(root);   // what its hits are made of (armour and wounds read it)
        Common(weapon, name, new Vector3(0.1f, 0.2f, 0.4f));
        GunParts(weapon, name);
        return Asset(weapon);
    }

    // A gun's muzzle flash and its fire sound (the source is hidden in the inspector but saved on the prefab).
    static void GunParts(ProjectileWeapon weapon, string name)
    {
        weapon.MuzzleFlashPrefab = Art.ParticlesPrefab(name + " Muzzle Flash");
        weapon.FireAudioSource = Art.Sound(weapon.gameObject, name + " Fire");
        // The clip is read from the source that Art.Sound has just created, so this line must
        // follow it.
        weapon.FireSound = weapon.FireAudioSource.clip;
    }

    // The trail a melee weapon draws while it swings.
    static void Trail(Weapon weapon)
    {
        // The trail object sits 0.5 along the model's forward axis and moves with the model in the
        // hand.
        WeaponTrail trail = Scenes.Add<WeaponTrail>(Scenes.Obj(weapon.weaponName + " Trail", weapon.PhysicalWeaponObject, new Vector3(0f, 0f, 0.5f)));
        Scenes.Add<WeaponTrailControlScript>(weapon.gameObject, t => t.myWeaponTrail = trail);
    }

    // A decal prefab (bullet hole, scorch mark): the decal system's component on a blank object.
    public static GameObject Decal(string name)
    {
        GameObject go = new GameObject(name);
        Scenes.Add<DS_Decals>(go);
        return Engine.Prefab(go);
    }

    // What every weapon holds: its name and HUD icons, the selection sound, and the physical model in the hand.
    static void Common(Weapon weapon, string name, Vector3 modelSize)
    {
        weapon.weaponName = name;
        weapon.GUIIconSelected = Art.Texture(name + " Icon Selected");
        weapon.GUIIconUnselected = Art.Texture(name + " Icon");
        weapon.WeaponSelectedAudioSource = Art.Sound(weapon.gameObject, name + " Selected", false);

        GameObject model = Art.Model(name + " Model", weapon.gameObject, Vector3.zero);
        weapon.PhysicalWeaponObject = model;
        // While the weapon is held, the collider is off and the rigidbody is kinematic, so the
        // model neither collides nor falls. Both are set up here for when it is dropped.
        weapon.PhysicalWeaponDroppedCollider = Scenes.Add<BoxCollider>(model, c => { c.size = modelSize; c.enabled = false; });
        weapon.PhysicalWeaponDroppedRigidbody = Scenes.Add<Rigidbody>(model, r => { r.mass = 2f; r.isKinematic = true; });
        Scenes.Add<SolidColliderScript>(model);
    }

    // An attack or deflect trigger, of the weapon's substance (what a blow against it meets).
    static Collider Trigger<TSubstance>(string name, Weapon weapon, Vector3 position, Vector3 size) where TSubstance : TAGSubstance
    {
        GameObject go = Scenes.Obj(name, weapon.gameObject, position);
        Scenes.Add<MeleeColliderScript>(go, m => m.myWeapon = weapon);
        Scenes.Add<TSubstance>(go);
        // Triggers start disabled. Every attack and deflect box begins switched off.
        return Scenes.Add<BoxCollider>(go, c => { c.size = size; c.isTrigger = true; c.enabled = false; });
    }

    static TextMesh FuseText(string name)
    {
        GameObject go = new GameObject(name + " Fuse Countdown");
        Scenes.Add<FuseCountdownTextScript>(go);
        TextMesh text = Scenes.Add<TextMesh>(go, t => t.characterSize = 0.2f);
        Engine.Prefab(go);
        return text;
    }

    static GameObject Explosion(string name)
    {
        GameObject go = new GameObject(name);
        Scenes.Add<ExplosionScript>(go, e =>
        {
            e.ExplosionRadius = 6f;
            e.MaxExplosionForce = 20f;
            e.explosionAudio = Art.Sound(go, name + " Sound", false);
            // Camera shake reacts only to colliders on the MeleeTarget layer.
            e.cameraShakeCollisionLayers = ProjectSettings.Mask(ProjectSettings.MeleeTarget);
            e.AshDecalPrefab = Decal(name + " Ash Decal");
        });
        // The chunk model is made with no parent and saved as a prefab of its own, so the
        // explosion holds it only by reference.
        GameObject chunk = Art.Model(name + " Chunk", null, Vector3.zero);
        Scenes.Add<Rigidbody>(chunk, r => r.mass = 1f);
        Scenes.Add<BoxCollider>(chunk, c => c.size = new Vector3(0.2f, 0.2f, 0.2f));
        Scenes.Add<ExplosionVisualsScript>(go, v =>
        {
            v.explosionChunk = Engine.Prefab(chunk);
            v.bCreateHeatwavePlane = true;
            v.heatDistortShader = Shader.Find("HeatDistort");
            v.heatWaveTexture = Art.Texture("HeatWave");
        });
        // the flash: a light and a lens flare that fade out
        GameObject flash = Scenes.Obj(name + " Flash", go);
        // The light starts at intensity 4 and loses 4 per second, so it is gone after one second.
        Scenes.Add<Light>(flash, l => { l.intensity = 4f; l.range = 20f; });
        Serialized.Add<LightFadeScript>(flash, f => f.IntensityDecreasePerSec = 4f);
        Scenes.Add<LensFlare>(flash);
        Serialized.Add<LensFlareFadeOutScript>(flash, f => f.FadeOutSpeed = 1f);
        return Engine.Prefab(go);
    }

    /// <summary>
    /// Turns the weapon's root into a prefab and returns the same component, so callers can keep
    /// chaining on the weapon.
    /// </summary>
    static T Asset<T>(T weapon) where T : Weapon
    {
        Engine.Prefab(weapon.gameObject);
        return weapon;
    }
}
