using UnityEngine;

//The scene's spawn pool: hands out copies of prefabs (impact effects, weapons) into the scene.
public class RRSpawnPool : PimpedMonoBehaviour {
	
	public static RRSpawnPool rrSpawnPool;
	
	void Awake() {
		rrSpawnPool = this;
	}
	
	//a copy where the prefab stands (a weapon, given as its Weapon component: the copy's Weapon is returned)
	public Object Spawn(Object prefab) {
		return Instantiate(prefab);
	}
	
	//a copy at the given place (an effect)
	public Object Spawn(Object prefab, Vector3 position, Quaternion rotation) {
		return Instantiate(prefab, position, rotation);
	}
}
