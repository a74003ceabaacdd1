using UnityEngine;


/// <summary>
/// Stays kinematic and a trigger while worn, then becomes a physical body once destroyed.
/// </summary>
public class Helmet : Armor {

    private float currentHelmetHP;
	
    protected override void Start()
    {
       
        base.Start();
        // Starts kinematic and a trigger so it rides with the rider without physical collisions.
        ToggleRigidbodyAndCollider(false);
    }

    private void ToggleRigidbodyAndCollider(bool rigidbodyToggle)
    {
        if (GetComponent<Rigidbody>())
        {
            if(rigidbodyToggle == true)
            {
                //Turn on its rigidbody, so it falls to the ground
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
                gameObject.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;

                //Turn off its trigger collider
                gameObject.GetComponent<Collider>().isTrigger = false;



            }
            else
            {
                //Turn off its rigidbody, so it doesn't fall
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                gameObject.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;

                //Turn back on its trigger collider
                gameObject.GetComponent<Collider>().isTrigger = true;
            }

        }
    }


    //The armor is destroyed, so physically remove it from the character, so it falls to the ground
    public override void ArmorDestroyed()
    {
        // The body must be non-kinematic first, because velocity and forces have no effect on a
        // kinematic rigidbody.
        ToggleRigidbodyAndCollider(true);

       
        //our helmet gets the vel of the bike first, so the helmet doesn't get stuck inside the bike
        rigidbody.velocity = bikeRigidBody.velocity;
        // VelocityChange ignores mass. This adds 2.5 upward to the copied bike velocity, then a
        // spin of -15 about the helmet's local x axis.
        rigidbody.AddForce(Vector3.up * 2.5f, ForceMode.VelocityChange);
        rigidbody.AddRelativeTorque(Vector3.right * -15.0f, ForceMode.VelocityChange);

        //Set this particular helmet to have no parent, so it doesn't move with the rider
        transform.parent = null;

        //Additional hack for helmet because we need a collider on the helmet but it interferes with rider's colliders
        currentRider.ReactivateHeadCollider();
    }
}
