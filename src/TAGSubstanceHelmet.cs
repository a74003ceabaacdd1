using UnityEngine;

//a rider's helmet.
//Not a TAGSubstanceMetalBlunt, though helmets are metal: ImpactEffectsScript tests "is TAGSubstanceMetalBlunt" before
//"is TAGSubstanceHelmet" in the same if/else chains (for the second substance under the wood, police baton, metal blunt
//and metal sharp weapons, and for the first substance too), so a helmet deriving from it would never reach its own
//helmet effects.  Armor.DamageArmorItself tells helmets apart by this type alone.
public class TAGSubstanceHelmet : TAGSubstance {
}
