/*
 * Sends this client's input to the server over uLink RPCs. Four on-screen buttons request a push
 * of plus or minus forceSize along X or Z. Each frame with non-zero movement axes sends a velocity
 * scaled by arrowKeysVelocity.
 */
using UnityEngine;

public class InputSender : uLink.MonoBehaviour {

    public int forceSize=500;
    public int arrowKeysVelocity = 10;


    void OnGUI()
    {
        //Give a force to the proxy cube from the client
        if (GUI.Button(new Rect(10, 10, 120, 30), "Add force X-axis"))
            networkView.RPC("AddForceX", uLink.NetworkPlayer.server, forceSize); //AddForceX is the name of the RPC function

        if (GUI.Button(new Rect(10, 50, 170, 30), "Add negative force X-axis"))
            networkView.RPC("AddForceX", uLink.NetworkPlayer.server, -forceSize);

        if (GUI.Button(new Rect(10, 90, 120, 30), "Add force Z-axis"))
            networkView.RPC("AddForceZ", uLink.NetworkPlayer.server, forceSize);

        if (GUI.Button(new Rect(10, 130, 170, 30), "Add negative force Z-axis"))
            networkView.RPC("AddForceZ", uLink.NetworkPlayer.server, -forceSize);
    }

    void Update()
    {

        //Example of tracking input

        float intX = Input.GetAxis("Horizontal");
        float intZ = Input.GetAxis("Vertical");

        // GetAxis gives values from -1 to 1, so with the default 10 a full right press sends
        // SetVelocity(10, 0). Frames with both axes at zero send nothing.
        if (intX != 0 || intZ != 0)
        {
            networkView.RPC("SetVelocity", uLink.NetworkPlayer.server, intX * arrowKeysVelocity, intZ * arrowKeysVelocity);
        }
    }
}
