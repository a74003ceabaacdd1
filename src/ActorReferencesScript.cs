/*
 * Builds one motorcycle actor at runtime from inspector-assigned prefabs and links the resulting
 * objects to each other. StartActor is the entry point and runs three phases in a fixed order.
 * InstantiatePrefabs replaces prefab fields with their live instances, SetupInterObjectReferences
 * hands those instances to the bike, combat, camera, health and ragdoll scripts, and
 * ObjectSetupMethods runs their setup calls and seats the rider on the bike. The input device
 * chooses the branch: AI actors get no camera, no environment effect and no camera-dependent gun
 * setup, and lose their camera pivot at the end. Missing prefabs are reported with Debug.Log, and
 * several of those cases also call RRStaticFunctions.Pause.
 */
using UnityEngine;

/// <summary>
/// After StartActor, each ...Prefab field that InstantiatePrefabs handles and that was assigned
/// points at the spawned scene instance rather than the asset, so later code reading those fields
/// talks to live objects.
/// </summary>
public class ActorReferencesScript : PimpedMonoBehaviour {
	
	//prefab variables
	
	[Tooltip("The rider object.  It's the thing that actually animates on top of the bike.")]
	public GameObject riderPrefab;
	
	/// <summary>
	/// Only read when the spawned rider has a RiderMakerScript; in that case the generated rider
	/// replaces the spawned prefab instance in riderPrefab.
	/// </summary>
	[Tooltip("If our riderPrefab is a rider generator, this is the fbx he'll use.")]
	public GameObject riderFbxReplace;
	
	[Tooltip("The helmet that our rider will be wearing.  You can leave this empty if you want, and he won't wear a helmet!")]
	public Helmet helmetPrefab;
	
	[Tooltip("The body armor that our rider will be wearing.  You can leave this empty if you want, and he won't wear body armor!")]
	public ProtectiveVest vestPrefab;
	
	[Tooltip("The actual bike the player will be riding.  The prefab contains all the meshes in addition to attributes such as top speed, acceleration, etc.")]
	public GameObject MotorcyclePrefab;
	
	[Tooltip("The camera, and all of its attaches scripts, for this actor.")]
	public CameraScript CameraPrefab;
	
	[Tooltip("The health tracker object for this actor.  Specifies the type of health system this actor will be using (complex or simple), as well as his max hp, etc.")]
	public HealthScriptMotoRider HealthTrackerPrefab;
	
	[Tooltip("The items (money, health, nitro) that this particular actor will drop upon death.  It's ok to leave this slot empty.")]
	public ItemDropScript ItemDropPrefab;
	
	[Tooltip("The weather effect that will follow this actor around, if he's player-controlled.  Example: sand in the desert, snow in the forrest, etc.")]
	public LocalEnvironEffectScript EnvironEffectsPrefab;
	
	[Tooltip("The particles that appear below our back tire, when we're driving off road")]
	public ParticleSystem OffRoadParticlePrefab;
	
	//prefab instantiation points, position holders
	
	[Tooltip("Where we'll create the instance of the motorcycle prefab.  We want this point to be close to the bottom of the motorcycle (where the wheels touch the ground)so when we lean on this pivot point, it will look natural")]
	public Transform motorcyclePrefabInstantiatePoint;
	
	public GameObject AIObject;
	
	//registrations of scripts
	
	[Tooltip("The script that control's this actor's AI behavior")]
	public AIBikeController AIBikeControllerScript;
	
	public InputManagerScript myInputManager;  
	
	
	
	//various useful references
	[Tooltip("Where we'll want our camera, which we generate from the camera prefab, to be located")]
	public Transform cameraLocation;
	
	[Tooltip("The location and rotation of the particle system that appears, near the bike's tires, when the bike drives offroad")]
	public Transform offRoadParticleTransform;
	
	/// <summary>
	/// Filled only for non-AI actors by InstantiateCameraPrefab; stays null for AI actors.
	/// </summary>
	[HideInInspector]
	public Camera myCamera;
	
	/// <summary>
	/// Cached from the final rider object in InstantiateRiderPrefab and read throughout
	/// SetupInterObjectReferences, so the rider needs a RiderAttributesScript.
	/// </summary>
	private RiderAttributesScript myRiderAttributesScript;
	private PlayerRiderAnimScript myRiderAnimScript;
	private BikeAttributesScript myBikeAttributesScript;
	
	
	
	[Tooltip("The camera pivot controls the rotation of the camera associated with this player.")]
	public GameObject myCameraPivot;
	
	
	/// <summary>
	/// Set to the same camera instance that CameraPrefab holds, and only for non-AI actors.
	/// </summary>
	[HideInInspector]
	public CameraScript myCameraNitroScript;
	
	
	
	
	/// <summary>
	/// Assigned in the inspector, not spawned here; the environment effect, off-road particles,
	/// melee, rider animation and ragdoll receive this reference, and ObjectSetupMethods hands it
	/// the spawned bike's BikeAttributesScript.
	/// </summary>
	public BikeScript myBikeScript;
	
	
	[Tooltip("Contains the scripts related to gun and melee combat and weapon selection.")]
	public GameObject myCombatObject;
	
	[Tooltip("Script that does the general functions, which are used by both the meleecombat script and the gun combat script")]
	public GeneralCombatScript generalCombatScript;
	public GunCombatScript myGunCombatScript;	
	
	
	
	
	
	[Tooltip("This object is for informing the player of 'oncoming obstacles!' if he's looking behind him")]
	public GameObject myLookAheadObject;
	
	
	[Tooltip("The object that keeps track of things like nitro, cash, etc.")]
	public PlayerResourcesScript myPlayerResourcesObj;
	
	
	public WeaponSelectionScript myWeaponSelectionScript;
	
	
	
	
	[Tooltip("The triggerbox that we utilize to decide how far back to zoom the camera when enemies come near")]
	public DynamicCameraZoneScript myDynamicCameraZone;
	
	[Tooltip("The script that keeps track of what's ahead of the player, so we can warn the player if he's looking backward and is about to hit something!")]
	public LookOutTriggerScript myLookOutTriggerScript;
	
	[Tooltip("The AI script of this bike")]
	public AIBikeController myAIbikeControlScript;
	
	[Tooltip("This object gives us the Y location for where sparks will appear when one of our (really tall) bike colliders collides with something")]
	public Transform impactEffectLocationForBikeCollisions;
	
	
	[Tooltip("The camera that displays the view behind our player's bike")]
	public RearviewMirrorCameraScript rearViewMirrorCamera;
	/// <summary>
	/// Starts false and is changed only through SetIfShowRearViewMirror.
	/// </summary>
	private bool rearViewMirrorActive;
	
	[Tooltip("The name that will appear in the GUI when this character is killed.  It only has GUI purposes.  It's not referenced by any other part of code.")]
	public string nickNameForGUI = "埃文·史密斯";
	
	//internal status
	[HideInInspector]
	public bool ActorStartedUpFromSceneController;
	
	/// <summary>
	/// The order matters: references can only be linked once the instances exist, and
	/// ObjectSetupMethods relies on both. Linking is skipped when riderPrefab is null, because
	/// nearly every step there reads the rider's components; ObjectSetupMethods still runs.
	/// </summary>
	public void StartActor(){
		ActorStartedUpFromSceneController = true;
		
		InstantiatePrefabs();
		if(riderPrefab != null)
			SetupInterObjectReferences();
		ObjectSetupMethods();
	}
	
	
	void Start () {
		//shouldn't be used anymore...because we need to run first...
    }
	
	/// <summary>
	/// Only player-controlled actors are checked: the scene controller's AllMotorcycleRiders list
	/// is copied to an array for the generic lookup, and if this actor is absent a warning is
	/// logged and Pause is called.
	/// </summary>
	void CheckForListedInSceneController(){
		if(myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI){
			if(!RRStaticFunctions.IsValueInUnspecifiedTypeArray(SceneControllerScript.sceneControllerScript.AllMotorcycleRiders.ToArray(), this)){
				Debug.Log("WARNING!!!!!!!!!! our actor " + gameObject.name + " is not in the AllMotorcycleRiders array in the game controller object!  This is a problem!  You need to add it directly orassign it to a mission script!",gameObject);
				RRStaticFunctions.Pause();
			}
		}
	}
	
	
	/// <summary>
	/// The bike is spawned first so that later steps have a motorcycle instance, and the camera is
	/// spawned only for non-AI input devices. Each helper overwrites its own prefab field with the
	/// instance it creates.
	/// </summary>
	void InstantiatePrefabs(){
		InstantiateBikePrefab();
		
		InstantiateRiderPrefab();
		
		if(myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI){
		   	InstantiateCameraPrefab();
		}
		
		InstantiateRiderEquipmentPrefabs();
		
		InstantiateHealthTrackerPrefab();

	 	InstantiateLocalEnvironEffectsPrefab();

		InstantiateOffRoadParticlesPrefab();
	}
	
	
	/// <summary>
	/// Spawns the bike at motorcyclePrefabInstantiatePoint, falling back to this actor's own
	/// transform with a warning, and parents it under the actor so it moves with the actor. An
	/// unset MotorcyclePrefab only produces a log here.
	/// </summary>
	void InstantiateBikePrefab(){
		if(MotorcyclePrefab != null){
			if(motorcyclePrefabInstantiatePoint){
				MotorcyclePrefab = Instantiate(MotorcyclePrefab,motorcyclePrefabInstantiatePoint.position,motorcyclePrefabInstantiatePoint.rotation) as GameObject;
			}else{
				Debug.Log("WARNING!!!! The instantiation point for our motorcycle prefab is unassigned in the ActorReferences script!!",gameObject);	
				MotorcyclePrefab = Instantiate(MotorcyclePrefab,transform.position,transform.rotation) as GameObject;
			}
			MotorcyclePrefab.transform.parent = transform;
		}else{
			Debug.Log("WARNING: The MotorcyclePrefab variable is unnassigned in the ActorReferencesScript for bike " + gameObject.name  + ". 这就是为什么你的赛车看起来很愚蠢的原因！！！");
		}
	}
	
	void InstantiateRiderPrefab(){
		if(riderPrefab != null){
			//this is a riderPrefab that's to be instantiated
			riderPrefab = Instantiate(riderPrefab, transform.position, transform.rotation) as GameObject;
			// A RiderMakerScript marks a rider generator. MakeNewRider builds a rider from
			// riderFbxReplace, and its return value becomes riderPrefab, so the attribute and
			// animation scripts below are read from the generated rider, not from the generator.
			if(riderPrefab.GetComponent<RiderMakerScript>()){
				if(riderFbxReplace){
					riderPrefab = riderPrefab.GetComponent<RiderMakerScript>().MakeNewRider(riderFbxReplace);
				}else{
					Debug.Log("WARNING!!!! Your bike has a rider generator prefab assigned but no fbx rider assigned with which to generate!!!",gameObject);
					RRStaticFunctions.Pause();
				}
			}else if(riderFbxReplace){
				Debug.Log("WARNING!!!! You have a rider prefab without a rider maker script and yet you also have a replacement fbx assigned to this bike.  Which is it??",gameObject);
			}
			// Either lookup yields null if the rider lacks that component;
			// SetupInterObjectReferences reads both.
			myRiderAttributesScript = riderPrefab.GetComponent<RiderAttributesScript>();
			myRiderAnimScript = riderPrefab.GetComponent<PlayerRiderAnimScript>();
		}else{
			Debug.Log("WARNING!!!!!!!!!!!!! The riderPrefab variable is unnassigned in the ActorReferencesScript for bike " + gameObject.name +".", gameObject);
			RRStaticFunctions.Pause();
		}
		
	}
	
	/// <summary>
	/// Non-AI only. The camera is instantiated without a pose, then given cameraLocation's world
	/// position and rotation and parented under the camera pivot so that turning the pivot turns
	/// the camera. Needs cameraLocation and myCameraPivot assigned.
	/// </summary>
	void InstantiateCameraPrefab(){
		CameraPrefab = Instantiate(CameraPrefab) as CameraScript;
		CameraPrefab.transform.position = cameraLocation.position;
		CameraPrefab.transform.rotation = cameraLocation.rotation;
		CameraPrefab.transform.parent = myCameraPivot.transform;
		myCamera = CameraPrefab.transform.GetComponent<Camera>();
		
		myCameraNitroScript = CameraPrefab;
	}
	
	/// <summary>
	/// The helmet is spawned only when a rider exists because it attaches to the rider's
	/// HelmetAttach transform; position and rotation are copied after parenting so it sits exactly
	/// on that point.
	/// </summary>
	void InstantiateRiderEquipmentPrefabs(){
		if(helmetPrefab && riderPrefab){
			helmetPrefab = (Instantiate(helmetPrefab.gameObject) as GameObject).GetComponent<Helmet>();
			helmetPrefab.transform.parent = riderPrefab.GetComponent<RiderAttributesScript>().HelmetAttach;
			helmetPrefab.transform.position = riderPrefab.GetComponent<RiderAttributesScript>().HelmetAttach.position;
			helmetPrefab.transform.rotation = riderPrefab.GetComponent<RiderAttributesScript>().HelmetAttach.rotation;
			helmetPrefab.SetRider(riderPrefab.GetComponent<RiderAttributesScript>());
			helmetPrefab.gameObject.AddComponent<TAGRiderHeadArea>();
		}
		if(vestPrefab){
			
		}
	}
	
	void InstantiateHealthTrackerPrefab(){
		// The spawned object's HealthScriptMotoRider replaces the prefab reference.
		// Player-controlled actors are expected to use the HealthScriptMotoRiderComplex subtype:
		// the as-cast yields null for any other type, which logs and calls Pause, but the tracker
		// stays in place.
		if(HealthTrackerPrefab){
			GameObject HealthObj = Instantiate(HealthTrackerPrefab.gameObject, transform.position, transform.rotation) as GameObject;
			HealthObj.transform.parent = transform;
			HealthTrackerPrefab = HealthObj.GetComponent<HealthScriptMotoRider>();
			if(myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI){
				if((HealthTrackerPrefab as HealthScriptMotoRiderComplex) == null){
					Debug.Log("WARNING!!!! Our actor is set to be player controlled but he isn't using the more complex healthtracker script!!",gameObject);
					RRStaticFunctions.Pause();
				}
			}
		}else{
			Debug.Log("WARNING!!!!! Your actor doesn't have a healthtracker prefab.  He won't be able to lose or gain HP!!",gameObject);
			RRStaticFunctions.Pause();
		}
		
	}
	
	/// <summary>
	/// Spawned only for non-AI actors that have a prefab. The effect is parented to the actor and
	/// given myBikeScript, so it follows this bike. AI actors skip it without a log; player actors
	/// without a prefab get a log.
	/// </summary>
	void InstantiateLocalEnvironEffectsPrefab(){
		if((EnvironEffectsPrefab != null) && (myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)){
			EnvironEffectsPrefab = Instantiate(EnvironEffectsPrefab,transform.position, transform.rotation) as LocalEnvironEffectScript;
			EnvironEffectsPrefab.transform.parent = transform;
			EnvironEffectsPrefab.SetBike(myBikeScript);
		}else if(myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI){
			Debug.Log("玩家控制的角色没有分配本地环境影响预设！",gameObject);
		}	
	}
	/// <summary>
	/// Placed at offRoadParticleTransform, parented to the actor and stopped at once, so nothing
	/// emits at spawn. SetupInterObjectReferences later hands this system to the bike script.
	/// </summary>
	void InstantiateOffRoadParticlesPrefab(){
		if(OffRoadParticlePrefab){
			OffRoadParticlePrefab = Instantiate(OffRoadParticlePrefab,offRoadParticleTransform.position,offRoadParticleTransform.rotation) as ParticleSystem;
			OffRoadParticlePrefab.transform.parent = transform;
			OffRoadParticlePrefab.Stop();
		}else{
			Debug.Log("Warning! Our actor doesn't have a prefab for a particle system that will display when he's driving off-road.  You need to set one in the Actor references script.",gameObject);
		}
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Runs only when a rider was assigned. It calls SetupBikeScript on this object's BikeScript
	/// first, then passes the rider's attach points and colliders to the weapon, melee, gun and
	/// self-collision scripts. myCombatObject must carry MeleeCombatScript, GunCombatScript and
	/// DontHurtYourselfScript. The camera pivot is still alive here even for AI actors, and
	/// ObjectSetupMethods destroys it only afterwards.
	/// </summary>
	void SetupInterObjectReferences(){
		//sets up references between the generated objects such as the bike, the rider, etc...
		GetComponent<BikeScript>().SetupBikeScript();
		if(OffRoadParticlePrefab){
			myBikeScript.SetOffRoadParticleSystem(OffRoadParticlePrefab);
		}
		myWeaponSelectionScript.SetLeftAndRightHandTransforms(myRiderAttributesScript.LeftHandWeaponAttach,myRiderAttributesScript.RightHandWeaponAttach);
		myWeaponSelectionScript.SetRiderAnimScript(myRiderAnimScript);
		myWeaponSelectionScript.SetLineOfFireOrigin(myRiderAttributesScript.GunWeaponLineOfFireOrigin);		
		
		MeleeCombatScript myMeleeCombatScript = myCombatObject.GetComponent<MeleeCombatScript>();
		myMeleeCombatScript.SetBikeScript(myBikeScript);
		myMeleeCombatScript.SetRiderAnimScript(myRiderAnimScript);
		myMeleeCombatScript.SetHealthTrackerScript(HealthTrackerPrefab);
		myMeleeCombatScript.SetKickColliders(myRiderAttributesScript.LeftKickCollider, myRiderAttributesScript.RightKickCollider);
		
		myCombatObject.GetComponent<GunCombatScript>().SetLineOfFireOrigin(myRiderAttributesScript.GunWeaponLineOfFireOrigin);
		
		// Body and head colliders are registered as the actor's own colliders; the resulting
		// selfColliders collection is then passed to the camera pivot below.
		myCombatObject.GetComponent<DontHurtYourselfScript>().AddAdditionalSelfCollider(myRiderAttributesScript.mainBodyCollider);
		myCombatObject.GetComponent<DontHurtYourselfScript>().AddAdditionalSelfCollider(myRiderAttributesScript.mainHeadCollider);
		
		if(myRiderAttributesScript.mainBodyCollider){
			myCameraPivot.GetComponent<PlayerCameraPivotScript>().SetRiderReference(myRiderAttributesScript.mainBodyCollider.transform);
		}
		
		myCameraPivot.GetComponent<PlayerCameraPivotScript>().SetSelfColliders(myCombatObject.GetComponent<DontHurtYourselfScript>().selfColliders);
		
		// rigidbody is the Rigidbody on this actor's own object; the rider attributes, helmet,
		// helmet HP collider and ragdoll all receive this same body.
		myRiderAttributesScript.SetupActorHealthTrackerReferences(HealthTrackerPrefab);
		myRiderAttributesScript.SetReferencesToBike(rigidbody);
		
		if(myRiderAttributesScript.LeftKickCollider){
			myRiderAttributesScript.LeftKickCollider.GetComponent<KickObjScript>().SetMeleeCombatScript(myCombatObject.GetComponent<MeleeCombatScript>());
		}
		if(myRiderAttributesScript.RightKickCollider){
			myRiderAttributesScript.RightKickCollider.GetComponent<KickObjScript>().SetMeleeCombatScript(myCombatObject.GetComponent<MeleeCombatScript>());
		}
		
		// With a helmet, the helmet's collider joins the self colliders, and a
		// StickyBombAttachScript on the head collider is copied to the helmet with the same
		// AttachTransform. This matches ObjectSetupMethods calling DeactivateHeadCollider for
		// helmeted riders.
		if(helmetPrefab){
			myCombatObject.GetComponent<DontHurtYourselfScript>().AddAdditionalSelfCollider(helmetPrefab.collider);
			helmetPrefab.SetCurrentBikeRigidbody(rigidbody);
			
			if(myRiderAttributesScript.mainHeadCollider.GetComponent<StickyBombAttachScript>()){
				helmetPrefab.gameObject.AddComponent<StickyBombAttachScript>().AttachTransform = myRiderAttributesScript.mainHeadCollider.GetComponent<StickyBombAttachScript>().AttachTransform;
			}	
			// The helmet's HPColliderScript gets the health tracker and this actor's rigidbody; a
			// helmet without one only logs a warning.
			if(helmetPrefab.GetComponent<HPColliderScript>()){
				helmetPrefab.GetComponent<HPColliderScript>().SetHealthTrackerScript(HealthTrackerPrefab);
				helmetPrefab.GetComponent<HPColliderScript>().associatedRigidbody = rigidbody;
			}else{
				Debug.Log("WARNING!!!!!! Our bike is wearing a helmet that's missing its AttackableColliderScript!",gameObject);	
			}
			
		}
		
		
		myRiderAnimScript.SetInputManager(myInputManager);
		myRiderAnimScript.SetMeleeCombatScript(myCombatObject.GetComponent<MeleeCombatScript>());
		myRiderAnimScript.SetBikeScript(myBikeScript);
		myRiderAnimScript.SetCameraPivotObj(myCameraPivot.transform);
		
		// The ragdoll script gets the bike's rigidbody and the weapon selection script, and is
		// registered with the bike script; a rider without one logs a warning, and
		// SetRiderPosition then parents the rider directly.
		if(riderPrefab.GetComponent<RagDollControlScript>()){
			riderPrefab.GetComponent<RagDollControlScript>().SetBikeRigidbody(rigidbody);
			riderPrefab.GetComponent<RagDollControlScript>().SetWeaponSelectionScript(myWeaponSelectionScript);
			myBikeScript.SetRagDollControlScript(riderPrefab.GetComponent<RagDollControlScript>());
		}else{
			Debug.Log("WARNING!!! Your rider doesn't have a ragdoll control script!  Ragdoll stuff will be fucked up!",gameObject);
		}
		
		// HealthTrackerPrefab is null when no health prefab was assigned, which is the reason for
		// this check; the tracker receives this actor's references component plus the rider and
		// melee scripts.
		if(HealthTrackerPrefab){
			HealthTrackerPrefab.SetActorReferencesScript(GetComponent<ActorReferencesScript>());
			HealthTrackerPrefab.SetRiderAnimScript(myRiderAnimScript);
			HealthTrackerPrefab.SetRiderAttributesScript(riderPrefab.GetComponent<RiderAttributesScript>());
			HealthTrackerPrefab.SetMeleeCombatScript(myCombatObject.GetComponent<MeleeCombatScript>());
		}
		
		// Camera-dependent links are made only for player-controlled actors, since CameraPrefab
		// was never instantiated for AI actors. The gun script gets the camera before its
		// line-of-fire endpoint is set up, and depth of field is focused on the actor.
		if(myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI){
			myCombatObject.GetComponent<GunCombatScript>().SetCamera(CameraPrefab.camera);
			myCombatObject.GetComponent<GunCombatScript>().SetupLineOfFireEndpointPosition();
			CameraPrefab.myBike = transform;
			CameraPrefab.myCameraPivotObject = myCameraPivot.transform;
			CameraPrefab.SetDynamicZoomTriggerZone(myDynamicCameraZone);
			CameraPrefab.GetComponent<DepthOfFieldScatter>().focalTransform = transform;
			myCameraPivot.GetComponent<PlayerCameraPivotScript>().SetPlayerCamera(CameraPrefab.transform);
			myCameraPivot.GetComponent<PlayerCameraPivotScript>().depthOfFieldScript = CameraPrefab.GetComponent<DepthOfFieldScatter>();
		}
	
		// Bike collider setup runs last, after all rider and helmet references are in place.
		GetComponent<BikeColliderScript>().SetupBikeCollider();
		
	}
	
	
	
	/// <summary>
	/// Runs whether or not a rider exists. AI actors have no camera, so their camera pivot is
	/// destroyed here, after SetupInterObjectReferences has finished using it.
	/// </summary>
	void ObjectSetupMethods(){
		//methods that perform the initializing start() methods in the various reference objects
	
		myBikeScript.SetupBikePrefabInstance(MotorcyclePrefab.GetComponent<BikeAttributesScript>());
		
		if(myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI){
			myCameraPivot.GetComponent<PlayerCameraPivotScript>().SetupCameraPivotObject();
		}else{
			Destroy(myCameraPivot);
		}
		
		//if we're assigning the predefined rider prefab object...(as opposed to assigning a muscle material)
		if(riderPrefab){
			
			// With a helmet, the rider's own head collider is deactivated after the rider is
			// seated.
			SetRiderPosition();
			if(helmetPrefab){
				riderPrefab.GetComponent<RiderAttributesScript>().DeactivateHeadCollider();
			}
		}
		
		// Weapon setup runs after the rider and helmet are in place, so it sees the hand attach
		// points passed in SetupInterObjectReferences.
		myWeaponSelectionScript.SetupCombatObject();
		
		// Parenting the impact point under the spawned bike keeps it moving and leaning with the
		// bike.
		if(impactEffectLocationForBikeCollisions){
			impactEffectLocationForBikeCollisions.parent = MotorcyclePrefab.transform;			
		}
		
	}
	
	/// <summary>
	/// Moves the rider to the bike's riderPivotPosition. Parenting goes through the ragdoll script
	/// when there is one; otherwise the rider becomes a direct child of the bike. Without a bike
	/// only a warning is logged, and the rider is left unparented.
	/// </summary>
	void SetRiderPosition(){
		if(MotorcyclePrefab){
			riderPrefab.transform.position = MotorcyclePrefab.GetComponent<BikeAttributesScript>().riderPivotPosition.position;
			if(riderPrefab.GetComponent<RagDollControlScript>()){
				riderPrefab.GetComponent<RagDollControlScript>().SetParentMotorcycle(MotorcyclePrefab.transform);	
			}else{
				riderPrefab.transform.parent = MotorcyclePrefab.transform;
			}
		}else{
			Debug.Log("WARNING!!! The riderPrefab needs to be a child of the motorcycle prefab, but no motorcycle prefab is set in the Actor references script of this object!!",gameObject);
		}
	}
	
	
	/// <summary>
	/// Plain accessors for rearViewMirrorActive.
	/// </summary>
	public bool GetIfShowRearViewMirror(){
		return rearViewMirrorActive;
	}
	
	public void SetIfShowRearViewMirror(bool rearViewState){
		rearViewMirrorActive = rearViewState;
	}
	
}
