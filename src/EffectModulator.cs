using UnityEngine;

/// <summary>
/// Base for effect modulators; the default SetEffectStrength ignores its value.
/// </summary>
public class EffectModulator : PimpedMonoBehaviour {

    //set how strongly the effect plays; derived modulators decide what that means
    public virtual void SetEffectStrength(float EffectStrength)
    {
    }
}
