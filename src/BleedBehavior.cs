using UnityEngine;

//On a player's camera: the full-screen damage effect when he is hurt (blood at the edges of his screen that fades away).
//This is an image effect: in Unity it draws its blood overlay over the camera's finished picture (OnRenderImage), which
//is all it does; nothing is drawn here, so it only keeps how much blood is on the screen.  A hit puts the full amount
//on, and it fades out by itself.
public class BleedBehavior : PimpedMonoBehaviour {
	
	[Tooltip("How much blood covers the screen right after we're hurt (0 = none, 1 = all the overlay).")]
	public float BloodAmountOnDamage = 1f;
	[Tooltip("How much of the blood fades from the screen each second.")]
	public float BloodFadeOutPerSecond = 0.8f;
	
	[HideInInspector]
	public float bloodAmount;	//how much blood is on the screen right now
	
	public void DoFullScreenDamageEffect() {
		// A new hit sets the amount instead of adding to it, so repeated hits never push it past
		// BloodAmountOnDamage.
		bloodAmount = BloodAmountOnDamage;
	}
	
	void Update() {
		// Fades linearly and stops at zero. For example, from 1 at 0.8 a second the screen is
		// clear after 1.25 seconds.
		bloodAmount = Mathf.Max(0f, bloodAmount - BloodFadeOutPerSecond * Time.deltaTime);
	}
}
