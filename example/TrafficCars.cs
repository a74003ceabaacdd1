// The traffic cars, as the project's prefabs hold them: UnityCar vehicles that TrafficControllerScript2 pools (its
// vehiclesPool and vehiclesPoolCount) and puts in the lanes, driven by UnityCarAIControlScript through their
// CarController. A car is its body (rigidbody, chassis collider, Car, CarController, the AI, the motion blur toggle) on
// the "VehicleColliders" layer, with four wheel colliders and breakable panels: a panel's intact mesh holds the collider
// that takes the hits (HealthScriptCarPart, HPColliderScript, TAGAcceptExplosionForce pointing at the car's rigidbody,
// so that explosions reach Car) and its damaged mesh (hidden, kinematic, collider off), which shows or falls off as
// debris at 0 HP. The driver inside shows when the driver's door falls off.
// Also an Edy's Vehicle Physics car in the level on its own (made from its prefab at start), as
// EdysVehicleAIControlScript (a CarExternalInput that starts driving from where it stands, and that no other script
// places or resets) is meant to be used: the traffic manager's pool cannot hold it, since it takes only cars with Car
// and UnityCarAIControlScript.
using UnityEngine;

public static class TrafficCars
{
    const float WheelRadius = 0.35f;
    const float Floor = 0.5f; // the body's underside, above the wheels' bottom (the car's origin, on the ground)

    // The prefab assets for TrafficControllerScript2.vehiclesPool.
    public static GameObject[] Prefabs()
    {
        return new[] { Car("TrafficSedan", 1.8f, 1.4f, 4.4f, 1200f), Car("TrafficVan", 2.0f, 2.1f, 5.0f, 1800f) };
    }

    // How many of each prefab the pool holds (TrafficControllerScript2.vehiclesPoolCount).
    public static int[] PoolCounts()
    {
        return new[] { 5, 4 };
    }

    static GameObject Car(string name, float width, float height, float length, float mass)
    {
        GameObject root = Scenes.Obj(name);
        Rigidbody body = Scenes.Add<Rigidbody>(root, r => { r.mass = mass; r.drag = 0.05f; r.angularDrag = 0.5f; });
        Scenes.Add<BoxCollider>(root, b =>
        {
            b.center = new Vector3(0f, Floor + (height - Floor) * 0.3f, 0f);
            b.size = new Vector3(width, (height - Floor) * 0.6f, length);
        });

        GameObject bodyMesh = Art.Model(name + "Body", root, new Vector3(0f, Floor + (height - Floor) * 0.5f, 0f));
        GameObject driver = Art.Model("Driver", root, new Vector3(-width * 0.2f, Floor + 0.6f, 0.2f));
        driver.SetActive(false);

        float panelY = Floor + (height - Floor) * 0.45f;
        GameObject hood = Panel("Hood", root, body, new Vector3(0f, panelY, length * 0.38f), new Vector3(width, 0.3f, length * 0.24f), 60f, true, false);
        GameObject trunk = Panel("Trunk", root, body, new Vector3(0f, panelY, -length * 0.4f), new Vector3(width, 0.3f, length * 0.2f), 60f, false, false);
        GameObject leftDoor = Panel("LeftDoor", root, body, new Vector3(-width * 0.5f, panelY, 0f), new Vector3(0.1f, 0.8f, length * 0.4f), 40f, false, true, driver);
        GameObject rightDoor = Panel("RightDoor", root, body, new Vector3(width * 0.5f, panelY, 0f), new Vector3(0.1f, 0.8f, length * 0.4f), 40f, false, true);

        float axle = length * 0.5f - 0.8f;
        float track = width * 0.5f - 0.1f;
        WheelCollider[] front = { Wheel("WheelFL", root, new Vector3(-track, WheelRadius, axle)), Wheel("WheelFR", root, new Vector3(track, WheelRadius, axle)) };
        WheelCollider[] rear = { Wheel("WheelRL", root, new Vector3(-track, WheelRadius, -axle)), Wheel("WheelRR", root, new Vector3(track, WheelRadius, -axle)) };

        CarController controller = Serialized.Add<CarController>(root, c =>
        {
            c.frontWheels = front;
            c.rearWheels = rear;
            c.maxMotorTorque = mass * 2.2f * WheelRadius; // about 4.4 m/s² from the two driven wheels
            c.maxBrakeTorque = mass * 2.5f * WheelRadius; // about 10 m/s² from all four
            c.allVehicleMeshes = new[] { bodyMesh, hood, trunk, leftDoor, rightDoor, front[0].gameObject, front[1].gameObject, rear[0].gameObject, rear[1].gameObject };
        });
        UnityCarAIControlScript ai = Serialized.Add<UnityCarAIControlScript>(root, a =>
        {
            a.carControl = controller;
            a.carTransform = root.transform;
            a.carRigidbody = body;
        });
        Serialized.Add<Car>(root, c => c.carAIScript = ai);
        Serialized.Add<CarMotionBlurToggle>(root);

        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = ProjectSettings.VehicleColliders;
        }
        return Engine.Prefab(root);
    }

    // A breakable panel: its intact mesh, holding the collider that takes the hits and the damaged mesh.
    static GameObject Panel(string name, GameObject root, Rigidbody carBody, Vector3 position, Vector3 size, float hp,
        bool fallOffWhenDestroyed, bool fallOffWhenDamagedMeshShows, params GameObject[] revealed)
    {
        GameObject mesh = Art.Model(name, root, position);
        GameObject part = Scenes.Obj(name + "Collider", mesh, position);
        Scenes.Add<BoxCollider>(part, b => b.size = size);
        Serialized.Add<HPColliderScript>(part, h => { h.damageAmplifyFactor = 1f; h.associatedRigidbody = carBody; });
        Serialized.Add<TAGAcceptExplosionForce>(part, t => t.OptionalRigidbody = carBody);
        Serialized.Add<TAGSubstanceMetalVehicle>(part);

        GameObject damaged = Art.Model(name + "Damaged", mesh, position);
        damaged.renderer.enabled = false;
        Scenes.Add<BoxCollider>(damaged, b => { b.size = size; b.enabled = false; });
        // light, so that the game's push sends it clear of the car; drag: it slides to a stop
        Scenes.Add<Rigidbody>(damaged, r => { r.mass = 2f; r.drag = 1f; r.isKinematic = true; });

        Serialized.Add<HealthScriptCarPart>(part, h =>
        {
            h.MaxHP = hp;
            h.initialHP = hp;
            h.damagedMesh = damaged;
            h.fallOffWhenDestroyed = fallOffWhenDestroyed;
            h.fallOffWhenDamagedMeshShows = fallOffWhenDamagedMeshShows;
            h.gameObjectsToActivateWhenMeshFallsOff = revealed;
        });
        return mesh;
    }

    // The Edy's coupe, which the level makes from its prefab at start (InstantiatePrefab) 900 m down the road in the
    // first right lane (3 m right of the centre, as EdysVehicleAIControlScript counts lanes), heading down the road. The
    // prefab: its body (on the vehicle layer), Edy's CarControl, the AI that drives it; the paint and glass colours
    // chosen from the game's coupe palette (EdysCoupeColor).
    public static void EdysCoupe(float bend)
    {
        const float lane = 3f;
        Quaternion heading = Road.Heading(900f, bend);
        GameObject spawn = Scenes.Obj("EdysCoupeSpawn", null, Road.Centre(900f, bend) + heading * new Vector3(lane, 0f, 0f));
        spawn.transform.rotation = heading;
        GameObject root = Scenes.Obj("EdysCoupe");
        root.layer = ProjectSettings.VehicleColliders;
        Scenes.Add<Rigidbody>(root, r => { r.mass = 1300f; r.drag = 0.05f; r.angularDrag = 0.5f; });
        Scenes.Add<BoxCollider>(root, b => { b.center = new Vector3(0f, 0.65f, 0f); b.size = new Vector3(1.8f, 1.3f, 4.3f); });
        Scenes.Add<CarControl>(root);
        Serialized.Add<EdysVehicleAIControlScript>(root, a => a.laneDistanceFromRoadCenter = lane);

        EdysCoupeColor.Initialize();
        GameObject body = Art.Model("EdysCoupeBody", root, Vector3.up * 0.65f);
        body.renderer.material.color = EdysCoupeColor.VehicleColors[2];
        GameObject glass = Art.Model("EdysCoupeGlass", root, Vector3.up * 1.1f);
        glass.renderer.material.color = EdysCoupeColor.DefaultGlass;
        Scenes.Add<InstantiatePrefab>(spawn, i => i.myPrefab = Engine.Prefab(root));
    }

    static WheelCollider Wheel(string name, GameObject root, Vector3 position)
    {
        GameObject go = Art.Model(name, root, position);
        return Scenes.Add<WheelCollider>(go, w => { w.radius = WheelRadius; w.suspensionDistance = 0.2f; });
    }
}
