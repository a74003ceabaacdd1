/*
 * Declares the vest as an Armor type with no behaviour of its own, so all of its behaviour comes
 * from Armor.
 */
using UnityEngine;


public class ProtectiveVest : Armor {

}
