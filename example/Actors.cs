// The riders (the game's "RRActor" prefab, placed in the level scenes) and the prefab assets an actor is assembled
// from when the scene controller starts it up (ActorReferencesScript.StartActor): the rider template and the rider
// models it turns into riders, the helmet, the motorcycle model, the player camera, the health trackers, the item
// drop, the weather effect and the off-road dust.
//
// An actor is the bike's body (rigidbody, tall collider, BikeScript, its input) with its parts as children: wheels,
// the AI, the combat object (weapon selection, melee, guns), the camera pivot and where the camera goes, the rear-view
// mirror, the camera zoom zone, the look-out trigger, the melee range and the enemy marker.
using UnityEngine;

/// <summary>
/// The prefab assets that every actor in a level shares; Build makes each of them once, and Actor
/// hands them to each rider it places.
/// </summary>
public class ActorPrefabs
{
    public GameObject riderTemplate;
    public GameObject playerRiderModel;
    public GameObject thugRiderModel;
    public Helmet helmet;
    public GameObject motorcycle;
    public CameraScript playerCamera;
    public HealthScriptMotoRider playerHealthTracker;
    public HealthScriptMotoRider aiHealthTracker;
    public ItemDropScript itemDrop;
    public LocalEnvironEffectScript environEffect;
    public ParticleSystem offRoadParticles;
    public GameObject aiStateTextMesh;
    public GameObject bulletHoleDecal;

    // The rider's skeleton, the same in the template and in the rider models: bone, parent, position on the parent.
    static readonly (string bone, string parent, Vector3 position)[] Bones =
    {
        ("Bip01", null, new Vector3(0f, 0.1f, 0f)),
        ("Bip01 Spine", "Bip01", new Vector3(0f, 0.25f, 0f)),
        ("Bip01 Head", "Bip01 Spine", new Vector3(0f, 0.5f, 0.05f)),
        ("Bip01 L UpperArm", "Bip01 Spine", new Vector3(-0.2f, 0.4f, 0f)),
        ("Bip01 L Forearm", "Bip01 L UpperArm", new Vector3(0f, -0.28f, 0.1f)),
        ("Bip01 L Hand", "Bip01 L Forearm", new Vector3(0f, -0.25f, 0.1f)),
        ("Bip01 R UpperArm", "Bip01 Spine", new Vector3(0.2f, 0.4f, 0f)),
        ("Bip01 R Forearm", "Bip01 R UpperArm", new Vector3(0f, -0.28f, 0.1f)),
        ("Bip01 R Hand", "Bip01 R Forearm", new Vector3(0f, -0.25f, 0.1f)),
        ("Bip01 L Thigh", "Bip01", new Vector3(-0.12f, -0.05f, 0f)),
        ("Bip01 L Calf", "Bip01 L Thigh", new Vector3(0f, -0.42f, 0.1f)),
        ("Bip01 L Foot", "Bip01 L Calf", new Vector3(0f, -0.42f, -0.05f)),
        ("Bip01 R Thigh", "Bip01", new Vector3(0.12f, -0.05f, 0f)),
        ("Bip01 R Calf", "Bip01 R Thigh", new Vector3(0f, -0.42f, 0.1f)),
        ("Bip01 R Foot", "Bip01 R Calf", new Vector3(0f, -0.42f, -0.05f)),
    };

    // The bones that have a ragdoll body (the others move with their parent's).
    static readonly string[] RagDollBones =
    {
        "Bip01", "Bip01 Spine", "Bip01 Head", "Bip01 L UpperArm", "Bip01 L Forearm", "Bip01 R UpperArm",
        "Bip01 R Forearm", "Bip01 L Thigh", "Bip01 L Calf", "Bip01 R Thigh", "Bip01 R Calf",
    };

    /// <summary>
    /// environEffect names the weather effect's object. Every other prefab keeps a fixed name.
    /// </summary>
    public static ActorPrefabs Build(string environEffect)
    {
        ActorPrefabs p = new ActorPrefabs();
        p.riderTemplate = RiderTemplate();
        p.playerRiderModel = RiderModel("Biker_Hero");
        p.thugRiderModel = RiderModel("Biker_Thug");
        p.helmet = Helmet();
        p.motorcycle = Motorcycle();
        p.playerCamera = PlayerCamera();
        p.playerHealthTracker = HealthTracker<HealthScriptMotoRiderComplex>("PlayerHealthTracker", 100f, 90f);
        p.aiHealthTracker = HealthTracker<HealthScriptMotoRider>("AIHealthTracker", 50f, 50f);
        p.itemDrop = Serialized.Add<ItemDropScript>(new GameObject("ItemDrop"), d => { d.healthToDrop = 10f; d.nitroToDrop = 10f; d.moneyToDrop = 50; });
        Engine.Prefab(p.itemDrop.gameObject);
        p.environEffect = Serialized.Add<LocalEnvironEffectScript>(new GameObject(environEffect));
        Scenes.Add<ParticleSystem>(p.environEffect.gameObject);
        Engine.Prefab(p.environEffect.gameObject);
        p.offRoadParticles = Art.ParticlesPrefab("OffRoadDust");
        p.aiStateTextMesh = Engine.Prefab(new GameObject("AIStateText"));
        Scenes.Add<TextMesh>(p.aiStateTextMesh);
        Scenes.Add<LookAtCamera>(p.aiStateTextMesh);   // turned to player 1's camera (the level sets it)
        p.bulletHoleDecal = Weapons.Decal("BulletHoleDecal");
        return p;
    }

    // ---- the rider ----

    // The rider generator: the skeleton with the ragdoll, hit zones, kick colliders and attach points, and the rider's
    // scripts; RiderMakerScript moves all of it onto a rider model (riderFbxReplace).
    static GameObject RiderTemplate()
    {
        GameObject root = new GameObject("RiderTemplate");
        // Skeleton returns the bones in Bones order, so bones[0] is "Bip01", the root that
        // RiderMakerScript moves across.
        Transform[] bones = Skeleton(root);
        GameObject skeleton = bones[0].gameObject;

        // Each bone's joint connects to its parent's Rigidbody, so RagDollBones lists every parent
        // before its children. Every ragdoll bone except "Bip01" also needs a ragdoll parent.
        foreach (string name in RagDollBones) RagDollBone(Bone(bones, name));

        GameObject head = Bone(bones, "Bip01 Head");
        GameObject spine = Bone(bones, "Bip01 Spine");
        // the rider's mesh as the models name it: the hit zones show their wounds on it (the models' own once made a rider)
        Renderer mesh = Scenes.Obj("Biker_Mesh", root).AddComponent<SkinnedMeshRenderer>();
        // The order bruise, cut, bullet wound is the order HitZone reads them in (wounds[0], [1],
        // [2]).
        Material[] wounds = System.Array.ConvertAll(new[] { "Bruise", "Cut", "Bullet Wound" }, n => new Material((Shader)null) { name = n });
        GameObject helmetAttach = Scenes.Obj("HelmetAttach", head, head.transform.position + new Vector3(0f, 0.12f, 0f));
        // The head and body zones share the one mesh and wound set. The head scales damage by 1.4
        // and the body by 1.
        Collider headCollider = HitZone("HeadCollider", head, new Vector3(0f, 0.1f, 0f), 1.4f, mesh, wounds);
        Scenes.Add<TAGSubstanceSkull>(headCollider.gameObject);
        Collider bodyCollider = HitZone("BodyCollider", spine, new Vector3(0f, 0.2f, 0f), 1f, mesh, wounds);
        Scenes.Add<TAGSubstanceClothing>(bodyCollider.gameObject);
        Scenes.Add<TAGAimAssistTarget>(bodyCollider.gameObject);   // what a gun's aim assist locks onto
        GameObject leftHand = Bone(bones, "Bip01 L Hand");
        GameObject rightHand = Bone(bones, "Bip01 R Hand");

        // The hand attach points sit on the hands themselves. The gun's line of fire starts 0.6 m
        // ahead of the right hand.
        Serialized.Add<RiderAttributesScript>(root, a =>
        {
            a.LeftHandWeaponAttach = Scenes.Obj("LeftHandWeaponAttach", leftHand, leftHand.transform.position).transform;
            a.RightHandWeaponAttach = Scenes.Obj("RightHandWeaponAttach", rightHand, rightHand.transform.position).transform;
            a.GunWeaponLineOfFireOrigin = Scenes.Obj("GunLineOfFireOrigin", rightHand, rightHand.transform.position + new Vector3(0f, 0f, 0.6f)).transform;
            a.HelmetAttach = helmetAttach.transform;
            a.mainHeadCollider = headCollider;
            a.mainBodyCollider = bodyCollider;
            a.LeftKickCollider = KickCollider("LeftKickCollider", Bone(bones, "Bip01 L Foot"), -1f);
            a.RightKickCollider = KickCollider("RightKickCollider", Bone(bones, "Bip01 R Foot"), 1f);
        });
        Animator animator = Scenes.Add<Animator>(root, a => a.runtimeAnimatorController = RiderAnimations());
        Serialized.Add<PlayerRiderAnimScript>(root, r => { r.myAnimator = animator; r.allowLeaningPoses = true; });
        // The Rigidbodies come from RagDollBone in the loop above, so this must run after it. They
        // are listed in RagDollBones order.
        Serialized.Add<RagDollControlScript>(root, r => r.ragDollRigidbodies = System.Array.ConvertAll(RagDollBones, b => Bone(bones, b).GetComponent<Rigidbody>()));
        Serialized.Add<RiderMakerScript>(root, m => m.originalRootSkeleton = skeleton);

        // The true flag includes inactive children, so everything under the template ends up on
        // the Ragdoll layer.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = ProjectSettings.Ragdoll;
        // but the feet kick bikes, which the Ragdoll layer passes through
        RiderAttributesScript attributes = root.GetComponent<RiderAttributesScript>();
        // This must follow the loop above, which would otherwise put the feet back on Ragdoll.
        // Layer 0 is Default.
        attributes.LeftKickCollider.gameObject.layer = attributes.RightKickCollider.gameObject.layer = 0;
        return Engine.Prefab(root);
    }

    // A rider model as it comes from the modelling program: the skinned mesh, the skeleton, an Animator.
    static GameObject RiderModel(string name)
    {
        // The template and the model share the same Bones, so their bone names match one for one.
        GameObject root = new GameObject(name);
        Skeleton(root);
        Scenes.Obj("Biker_Mesh", root).AddComponent<SkinnedMeshRenderer>();
        Scenes.Add<Animator>(root);
        return Engine.Prefab(root);
    }

    /// <summary>
    /// Each bone's position is its parent's position plus its offset. For a root at the origin, the
    /// head ends at y 0.85 (0.1 + 0.25 + 0.5), z 0.05.
    /// </summary>
    static Transform[] Skeleton(GameObject root)
    {
        Transform[] bones = new Transform[Bones.Length];
        for (int i = 0; i < bones.Length; i++)
        {
            // The parent must come earlier in Bones. A parent that isn't there yet is not found,
            // and Bone throws.
            GameObject parent = Bones[i].parent == null ? root : Bone(bones, Bones[i].parent);
            bones[i] = Scenes.Obj(Bones[i].bone, parent, parent.transform.position + Bones[i].position).transform;
        }
        return bones;
    }

    static void RagDollBone(GameObject bone)
    {
        // Kinematic, so physics does not move the bones while this stays set.
        Scenes.Add<Rigidbody>(bone, r => { r.mass = 8f; r.drag = 2f; r.isKinematic = true; });   // drag: a thrown rider slides to a stop
        if (bone.name == "Bip01") Scenes.Add<BoxCollider>(bone, c => c.size = new Vector3(0.35f, 0.25f, 0.2f));
        else if (bone.name == "Bip01 Head") Scenes.Add<SphereCollider>(bone, c => c.radius = 0.12f);
        else Scenes.Add<CapsuleCollider>(bone, c => { c.radius = 0.07f; c.height = 0.4f; });
        // "Bip01" is the ragdoll's root and has no ragdoll parent to joint to.
        if (bone.name == "Bip01") return;
        Scenes.Add<CharacterJoint>(bone, j => j.connectedBody = bone.transform.parent.GetComponent<Rigidbody>());
        Scenes.Add<EnhanceCharacterJoint>(bone);
    }

    // A trigger that passes weapon and bullet hits on to the rider's health (damage amplified on this part) and shows
    // the wound (bruise, cut, bullet wound) on the rider's mesh.
    static Collider HitZone(string name, GameObject bone, Vector3 offset, float damageAmplify, Renderer mesh, Material[] wounds)
    {
        // The zone sits at the bone plus its offset: a 0.2 m trigger sphere.
        GameObject go = Scenes.Obj(name, bone, bone.transform.position + offset);
        Serialized.Add<HPColliderScript>(go, h => h.damageAmplifyFactor = damageAmplify);
        Serialized.Add<WoundMaterialTrigger>(go, w => { w.woundedRenderer = mesh; w.bruiseWoundMaterial = wounds[0]; w.cutWoundMaterial = wounds[1]; w.bulletWoundMaterial = wounds[2]; });
        // The point a sticky bomb attaches to, 0.15 m in front of the zone.
        Serialized.Add<StickyBombAttachScript>(go, s => s.AttachTransform = Scenes.Obj(name + "StickyBombPoint", go, go.transform.position + new Vector3(0f, 0f, 0.15f)).transform);
        return Scenes.Add<SphereCollider>(go, c => { c.radius = 0.2f; c.isTrigger = true; });
    }

    // Where the leg reaches when it kicks out to its side: from the foot to 1.6 m beside the bike, so that it meets a
    // bike up to 2 m away (AIBikeController's kickRange).
    static Collider KickCollider(string name, GameObject foot, float side)
    {
        // side is -1 for the left foot and 1 for the right. The box's centre sits 0.8 m out, so
        // its 1.6 m width runs from the foot to 1.6 m beside it.
        GameObject go = Scenes.Obj(name, foot, foot.transform.position + new Vector3(side * 0.8f, 0f, 0f));
        Serialized.Add<KickObjScript>(go);
        Scenes.Add<TAGSubstanceShoe>(go);
        return Scenes.Add<BoxCollider>(go, c => { c.size = new Vector3(1.6f, 0.4f, 1f); c.isTrigger = true; });
    }

    // The animation asset's clips for the triggers the rider's scripts set, with the animation events they wait for.
    static RuntimeAnimatorController RiderAnimations()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.name = "RiderAnimations";
        // Each event time falls inside the clip's length: 0.2, 0.3 and 0.45 within 0.6 s. For Kick
        // it is 0.15, 0.2 and 0.4 within 0.5 s.
        AnimationClip attack = c.AddClip("LowAttack", "Attack", 0.6f,
            new AnimationEvent(0.2f, "OnEndAttackWarmupAnim"), new AnimationEvent(0.3f, "OnAttackAtSixOrTwelveAnim"),
            new AnimationEvent(0.45f, "OnEndAttackSwingAnim"));
        // The high attack plays the low attack's clip, so it sends the same events at the same
        // times.
        c.AddClip("HighAttack", attack);
        c.AddClip("Kick", "Kick", 0.5f,
            new AnimationEvent(0.15f, "OnEndAttackWarmupAnim"), new AnimationEvent(0.2f, "OnAttackAtSixOrTwelveAnim"),
            new AnimationEvent(0.4f, "OnEndAttackSwingAnim"));
        c.AddClip("Deflect", "Block", 0.5f);
        c.AddClip("AttackDeflected", "Deflected", 0.6f);
        c.AddClip("AttackedHead", "Hit_Head", 0.5f);
        c.AddClip("AttackedBody", "Hit_Body", 0.5f);
        c.AddClip("HoldDroppable", "HoldDroppable", 0.4f);
        c.AddClip("DropDroppable", "DropDroppable", 0.5f, new AnimationEvent(0.25f, "OnDropBombAnim"));
        c.AddClip("AttachStickyBomb", "AttachStickyBomb", 0.8f,
            new AnimationEvent(0.2f, "OnAttachStickyStart"), new AnimationEvent(0.6f, "OnAttachStickyEnd"));
        c.AddClip("SwitchWeapon", "SwitchWeapon", 0.3f);
        c.AddClip("JostleForward", "Jostle", 0.5f);
        return c;
    }

    // ---- the rest of the actor's prefabs ----

    static Helmet Helmet()
    {
        GameObject go = Art.Model("Helmet", null, Vector3.zero);
        // On the Ragdoll layer like the rider's bones. Its trigger takes hits through
        // HPColliderScript at unamplified damage.
        go.layer = ProjectSettings.Ragdoll;
        Scenes.Add<SphereCollider>(go, c => { c.radius = 0.17f; c.isTrigger = true; });
        Scenes.Add<Rigidbody>(go, r => { r.mass = 1.5f; r.isKinematic = true; });
        Serialized.Add<HPColliderScript>(go, h => h.damageAmplifyFactor = 1f);
        Scenes.Add<TAGSubstanceHelmet>(go);
        Helmet helmet = Serialized.Add<Helmet>(go, h => { h.StartingArmorHp = 20f; h.protectionPoints = 10f; });
        Engine.Prefab(go);
        return helmet;
    }

    static GameObject Motorcycle()
    {
        GameObject root = new GameObject("Motorcycle_Chopper");
        Art.Model("Chopper_Body", root, new Vector3(0f, 0.6f, 0f));
        // The wheel models match the WheelFL and WheelRL colliders: 0.35 m up, 0.75 m ahead of and
        // behind the middle.
        Art.Model("Chopper_FrontWheel", root, new Vector3(0f, 0.35f, 0.75f));
        Art.Model("Chopper_RearWheel", root, new Vector3(0f, 0.35f, -0.75f));
        Serialized.Add<BikeAttributesScript>(root, a => a.riderPivotPosition = Scenes.Obj("RiderPivot", root, new Vector3(0f, 0.9f, -0.15f)).transform);
        return Engine.Prefab(root);
    }

    // The player's camera with its image effects; the quality settings switch the effects on and off.
    static CameraScript PlayerCamera()
    {
        GameObject go = new GameObject("PlayerCamera");
        // Depth 0: the rear-view mirror's camera, at depth 1, draws over this one.
        Scenes.Add<Camera>(go, c => { c.fieldOfView = 60f; c.farClipPlane = 2000f; c.depth = 0f; });
        AmplifyMotionEffect motionBlur = Scenes.Add<AmplifyMotionEffect>(go);
        Scenes.Add<DepthOfFieldScatter>(go);
        Scenes.Add<GlobalFog>(go);
        Scenes.Add<Bloom>(go);
        Scenes.Add<Vignetting>(go);
        Scenes.Add<ColorCorrectionCurves>(go);
        Scenes.Add<LensDirtiness>(go);
        Serialized.Add<CameraShakeScriptNoCoroutines>(go);
        Serialized.Add<BleedBehavior>(go);
        CameraScript camera = Serialized.Add<CameraScript>(go, c => { c.myAmplifyMotionScript = motionBlur; c.nitroCameraShake = true; });
        Engine.Prefab(go);
        return camera;
    }

    /// <summary>
    /// Player: 100 max, starting at 90. AI: 50 and 50. The same crash loss of 20 is a fifth of a
    /// player's maximum and two fifths of an AI rider's.
    /// </summary>
    static HealthScriptMotoRider HealthTracker<T>(string name, float maxHP, float initialHP) where T : HealthScriptMotoRider
    {
        T tracker = Serialized.Add<T>(new GameObject(name), h => { h.MaxHP = maxHP; h.initialHP = initialHP; h.HPLossOnCrash = 20f; });
        Engine.Prefab(tracker.gameObject);
        return tracker;
    }

    // ---- the actor placed in the scene ----

    // One rider on his bike. Players' input devices are the scene's defaults (the overseer then sets each player's
    // device from the menu's choice); AI riders fight for their team with the weapons they start with.
    public static ActorReferencesScript Actor(string name, GameObject parent, Vector3 position,
        InputManagerScript.EnumInputDevice device, AIBikeController.AIType ai, GameObject riderModel, ActorPrefabs p, params Weapon[] weapons)
    {
        // Whether this rider is AI decides his team, the rubber band, the health tracker, the item
        // drop and the weather effect.
        bool isAI = device == InputManagerScript.EnumInputDevice.AI;
        GameObject root = Scenes.Obj(name, parent);
        // MeleeTarget is one of the layers in the AI's ObstacleAndMeleeAndShootableLayers.
        root.layer = ProjectSettings.MeleeTarget;
        // angular drag 20: the AI's turning torque (BikeScriptAI) settles at a sane turn rate; it takes a third of the player's
        // turn away each step, so BikeScript's TurnSpeed of 135 turns the player at 90 degrees a second. Drag 0.45: the air
        // and the tyres hold the bike back. The player's engine (BikeScript) makes it up to his top speed of 60; the AI's
        // (BikeScriptAI, 100 m/s without drag) then tops out at 49 m/s at full gas, 39 at the rubber band's 0.68 ahead of
        // the player, just under 60 at the 1.55 of the rider ahead of his team mate; from 32 m behind him, faster than him
        Scenes.Add<Rigidbody>(root, r => { r.mass = 200f; r.drag = 0.45f; r.angularDrag = 20f; r.interpolation = RigidbodyInterpolation.Interpolate; });
        // From the ground to 2.2 m (centre 1.1), tall enough to hold the rider. The kick zone
        // shares this height.
        BoxCollider body = Scenes.Add<BoxCollider>(root, c => { c.center = new Vector3(0f, 1.1f, 0f); c.size = new Vector3(0.8f, 2.2f, 2.2f); });
        Scenes.Add<TAGSubstanceMetalMotorcycle>(root);
        Scenes.Add<TAGAcceptExplosionForce>(root);
        Scenes.Add<TAGPlayer>(root);   // the AI game controller takes it off the AI riders
        InputManagerScript input = Serialized.Add<InputManagerScript>(root, i => i.inputDevice = device);
        PlayerResourcesScript resources = Serialized.Add<PlayerResourcesScript>(root, r => { r.MaxNitro = 100f; r.StartingNitro = 30f; });
        Serialized.Add<BikeColliderScript>(root, b => b.bikeColliders = new Collider[] { body });

        GameObject instantiatePoint = Scenes.Obj("MotorcyclePrefabInstantiatePoint", root);
        // The wheels have radius 0.35 and sit 0.35 m up, so they reach down to the root's ground
        // level, where the models' wheels are.
        WheelCollider front = Scenes.Add<WheelCollider>(Scenes.Obj("WheelFL", root, new Vector3(0f, 0.35f, 0.75f)), w => w.radius = 0.35f);
        WheelCollider rear = Scenes.Add<WheelCollider>(Scenes.Obj("WheelRL", root, new Vector3(0f, 0.35f, -0.75f)), w => w.radius = 0.35f);
        BikeScript bike = Serialized.Add<BikeScript>(root, b => { b.inputScript = input; b.colliderFL = front; b.colliderRL = rear; b.TurnSpeed = 135f; });
        Serialized.Add<BikeScriptAI>(root);

        // the combat object: weapon selection, melee and gun combat
        GameObject combat = Scenes.Obj("CombatObject", root);
        GameObject weaponStandard = Scenes.Obj("WeaponStandardTransform", combat, new Vector3(0f, 1.2f, 0.3f));
        WeaponSelectionScript weaponSelection = Serialized.Add<WeaponSelectionScript>(combat, w =>
        {
            w.associatedBike = root;
            w.weaponStandardTransform = weaponStandard.transform;
            // Three slots. More than three weapons would run past the array, and fewer leave null
            // slots, which the readers skip.
            w.weaponInventory = new Weapon[3];
            for (int i = 0; i < weapons.Length; i++) w.weaponInventory[i] = weapons[i];
        });
        MeleeCombatScript melee = Serialized.Add<MeleeCombatScript>(combat, m =>
        {
            m.KickSounds = new AudioSource[] { Art.Sound(combat, "Kick 1"), Art.Sound(combat, "Kick 2") };
            m.DeflectAttemptSounds = new AudioSource[] { Art.Sound(combat, "Deflect Attempt") };
            m.TargetsDistanceDifference = 1f;
            m.Block = new MeleeCombatScript.ComplexAttackType { CanCancelEverything = true };
        });
        GunCombatScript gun = Serialized.Add<GunCombatScript>(combat, g =>
        {
            g.myWeaponSelectionScript = weaponSelection;
            g.associatedBike = root.transform;
            g.decalPrefabTestDEBUG = p.bulletHoleDecal;
            // not Default (the riders' helper triggers) nor the bikes' bodies (their box holds the rider): riders, cars, ground
            g.ShootableLayers = ProjectSettings.Mask(ProjectSettings.Road, ProjectSettings.Terrain, ProjectSettings.Ragdoll, ProjectSettings.VehicleColliders);
        });
        GeneralCombatScript general = Serialized.Add<GeneralCombatScript>(combat);
        Serialized.Add<DontHurtYourselfScript>(combat, d => d.selfColliders = new Collider[8]);

        // the AI (players have one too: it keeps their place on the road)
        GameObject aiObject = Scenes.Obj("AI", root);
        // The 15 m zone of nearby riders.
        Scenes.Add<SphereCollider>(aiObject, c => { c.radius = 15f; c.isTrigger = true; });   // the riders near us (AIBikeController's zone)
        AIBikeController aiController = Serialized.Add<AIBikeController>(aiObject, a =>
        {
            // AI riders are team 1 and players team 0.
            a.AITeam = isAI ? 1 : 0;
            a.typeOfAI = ai;
            a.bikeScript = bike;
            a.inputController = input;
            a.CombatObject = combat;
            a.textMeshPrefab = p.aiStateTextMesh;
            a.traceDistance = 60f;   // at 70 m/s a car seen 30 m ahead is too close to ride round
            a.applyRubberbanding = isAI;
            a.ObstacleLayer = ProjectSettings.Mask(ProjectSettings.VehicleColliders);   // the traffic (the riders' own helper triggers are on Default)
            a.ObstacleAndMeleeAndShootableLayers = ProjectSettings.Mask(ProjectSettings.VehicleColliders, ProjectSettings.MeleeTarget);
        });
        // beside the bike: an AI rider whose bike comes in here is close enough to kick us (KickZoneScript)
        GameObject kickZone = Scenes.Obj("KickZone", root, new Vector3(0f, 1.1f, 0f));
        // 2.4 m wide: 1.2 m to each side of the bike, as tall as its body.
        Scenes.Add<BoxCollider>(kickZone, c => { c.size = new Vector3(2.4f, 2.2f, 1f); c.isTrigger = true; });
        Serialized.Add<KickZoneScript>(kickZone);
        GameObject meleeRange = Scenes.Obj("MeleeRange", aiObject, new Vector3(0f, 1f, 0f));
        // A 4 m sphere around the rider at 1 m up.
        Scenes.Add<SphereCollider>(meleeRange, c => { c.radius = 4f; c.isTrigger = true; });
        Serialized.Add<MeleeRangeDetectionScript>(meleeRange, m => { m.aiBikeController = aiController; m.meleeCombatScript = melee; m.inputController = input; });

        // the camera pivot (it leaves the bike when set up) and where the camera sits on it
        GameObject pivot = Scenes.Obj("CameraPivot", root, new Vector3(0f, 0.9f, 0f));
        Scenes.Add<Rigidbody>(pivot, r => r.useGravity = false);
        // the aim assist trigger: down the line of sight as far as a bullet flies (300 m), the road's width
        Scenes.Add<BoxCollider>(pivot, c => { c.center = new Vector3(0f, 0f, 150f); c.size = new Vector3(24f, 8f, 300f); c.isTrigger = true; });
        Serialized.Add<PlayerCameraPivotScript>(pivot, c =>
        {
            c.associatedBike = root.transform;
            c.playerCombatObject = combat;
            c.HorizontalAimingSensitivityStandard = 2f;
            c.VerticalAimingSensitivityStandard = 1.5f;
            c.bRecenterAimIfNoGunToggleDEBUG = true;
            c.NoGunAimRecenterLerp = 0.5f;
        });
        // far back: the scene controller moves the camera forward to suit the screen's aspect (13.2 m at 16:9)
        GameObject cameraLocation = Scenes.Obj("CameraLocation", pivot, new Vector3(0f, 3.5f, -19f));
        // Pitched 8 degrees down toward the bike.
        cameraLocation.transform.rotation = Quaternion.Euler(8f, 0f, 0f);

        GameObject mirror = Scenes.Obj("RearViewMirrorCamera", root, new Vector3(0f, 1.6f, 0.5f));
        // Turned 180 degrees to look backward.
        mirror.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        Scenes.Add<Camera>(mirror, c => c.depth = 1f);
        RearviewMirrorCameraScript mirrorScript = Serialized.Add<RearviewMirrorCameraScript>(mirror);
        // Starts inactive.
        mirror.SetActive(false);   // the weapon selection shows it for the weapons that want it

        GameObject zoomZone = Scenes.Obj("DynamicCameraZone", root, new Vector3(0f, 1f, 0f));
        Scenes.Add<BoxCollider>(zoomZone, c => { c.size = new Vector3(16f, 4f, 10f); c.isTrigger = true; });
        DynamicCameraZoneScript zoom = Serialized.Add<DynamicCameraZoneScript>(zoomZone);

        // With its centre 20 m ahead and 30 m long, it covers 5 m to 35 m in front of the bike, 3
        // m to each side.
        GameObject lookOut = Scenes.Obj("LookOutTrigger", root, new Vector3(0f, 1f, 20f));
        Scenes.Add<BoxCollider>(lookOut, c => { c.size = new Vector3(6f, 3f, 30f); c.isTrigger = true; });
        LookOutTriggerScript lookOutScript = Serialized.Add<LookOutTriggerScript>(lookOut, l => { l.PlayerBike = root.transform; l.PlayerCameraPivot = pivot.transform; });

        GameObject marker = Scenes.Obj("EnemyIndicator", root, new Vector3(0f, 1f, 0f));
        // Enemies within 25 m. The arrow floats 4 m above the marker.
        Scenes.Add<SphereCollider>(marker, c => { c.radius = 25f; c.isTrigger = true; });
        GameObject arrow = Art.Model("EnemyIndicatorArrow", marker, new Vector3(0f, 4f, 0f));

        ActorReferencesScript actor = Serialized.Add<ActorReferencesScript>(root, a =>
        {
            a.riderPrefab = p.riderTemplate;
            a.riderFbxReplace = riderModel;
            a.helmetPrefab = p.helmet;
            a.MotorcyclePrefab = p.motorcycle;
            a.CameraPrefab = p.playerCamera;
            // AI riders get the AI tracker and an item drop but no weather effect. Players get the
            // player tracker, the weather effect and no drop.
            a.HealthTrackerPrefab = isAI ? p.aiHealthTracker : p.playerHealthTracker;
            a.ItemDropPrefab = isAI ? p.itemDrop : null;
            a.EnvironEffectsPrefab = isAI ? null : p.environEffect;
            a.OffRoadParticlePrefab = p.offRoadParticles;
            a.motorcyclePrefabInstantiatePoint = instantiatePoint.transform;
            a.AIObject = aiObject;
            // Both fields hold the same controller.
            a.AIBikeControllerScript = aiController;
            a.myAIbikeControlScript = aiController;
            a.myInputManager = input;
            a.cameraLocation = cameraLocation.transform;
            a.offRoadParticleTransform = Scenes.Obj("OffRoadParticlePoint", root, new Vector3(0f, 0.1f, -0.9f)).transform;
            a.myCameraPivot = pivot;
            a.myBikeScript = bike;
            a.myCombatObject = combat;
            a.generalCombatScript = general;
            a.myGunCombatScript = gun;
            a.myLookAheadObject = lookOut;
            a.myPlayerResourcesObj = resources;
            a.myWeaponSelectionScript = weaponSelection;
            a.myDynamicCameraZone = zoom;
            a.myLookOutTriggerScript = lookOutScript;
            a.impactEffectLocationForBikeCollisions = Scenes.Obj("ImpactEffectLocation", root, new Vector3(0f, 0.6f, 0f)).transform;
            a.rearViewMirrorCamera = mirrorScript;
            a.nickNameForGUI = name;
        });
        // The scripts made before the actor get their back-references here, once it exists.
        bike.actorReferences = actor;
        melee.actorReferences = actor;
        gun.myActorReferences = actor;
        general.actorReferences = actor;
        mirrorScript.myActorReferences = actor;
        zoom.actorReferences = actor;
        Serialized.Add<EnemyIndicatorScript>(marker, e => { e.associatedActor = actor; e.indicator = arrow; });

        // Moved last, so the children placed above keep where they were put relative to the root.
        root.transform.position = position;
        root.transform.rotation = Quaternion.identity;
        return actor;
    }

    /// <summary>
    /// Skeleton calls this while the array is still filling, hence the null check. A name not in
    /// the array throws.
    /// </summary>
    static GameObject Bone(Transform[] bones, string name)
    {
        return System.Array.Find(bones, b => b != null && b.name == name).gameObject;
    }
}
