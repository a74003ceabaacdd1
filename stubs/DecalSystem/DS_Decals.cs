// Stand-in for the Edelweiss Decal System (Edelweiss Interactive): DS_Decals, the decal component on a decal prefab; the game only hands it on.
using UnityEngine;

public class DS_Decals : MonoBehaviour
{
}
