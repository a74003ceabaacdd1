using UnityEngine;

//The scene's spawn pool: hands out copies of prefabs (impact effects, weapons).
public class RRSpawnPool : PimpedMonoBehaviour {
	
	public static RRSpawnPool rrSpawnPool;
	
	void Awake() {
		rrSpawnPool = this;
	}
	
	public Object Spawn(Object prefab) {
		return Instantiate(prefab); // filled in issue 7
	}
	
	public Object Spawn(Object prefab, Vector3 position, Quaternion rotation) {
		return Instantiate(prefab, position, rotation); // filled in issue 7
	}
}
