using UnityEngine;

//On a solid object such as a weapon's physical model: a ColliderScript whose associated rigidbody moves it (e.g. the
//bike of the rider holding this weapon), so whatever it hits can get that rigidbody's velocity.
public class SolidColliderScript : ColliderScript {
}
