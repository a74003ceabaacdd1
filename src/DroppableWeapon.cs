using UnityEngine;

public class DroppableWeapon : Weapon 
{
	#region variables

	[TooltipAttribute("The text mesh that will show the player how much time is left on the fuse")]
	public TextMesh				fuseTextMesh;

	
	[TooltipAttribute("The little spark that will represent the burning fuse.  Leave this blank if the weapon doesn't have a fuse.")]
	public GameObject				fuseBurnEffect;					//optional.  Displayed if our weapon has a fuse
	
	
	
	[TooltipAttribute("The sound that will play when our droppable fuse is burning / clock is ticking")]
	public AudioSource 			fuseAudio;

	
	/// <summary>
	/// A value of 0 or less skips the countdown: the copy detonates and is released on the same
	/// press that lights it.
	/// </summary>
	[TooltipAttribute("How long the player can hold this weapon's physical object until it explodes (or does whatever it does)")]
	public float					FuseTime = 2f;					//length of fuse   



	/// <summary>
	/// Counted from release. Attack input is ignored until it elapses and the held object
	/// reappears.
	/// </summary>
	[TooltipAttribute("The time between when we drop a copy of our weapon (ex: a pipe bomb), and when a new one appears in the rider's hand")]
	public float					MinTimeBetweenDrops = 1.5f;		//time for rider to throw / drop copy of droppable weapon before being able to produce another
    

	#endregion
	
	#region functions
	
	protected override void Start () 
	{
		base.Start();
	}
	
	#endregion
}
