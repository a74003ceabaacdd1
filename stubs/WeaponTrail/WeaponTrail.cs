// Stand-in for the PocketRPG weapon trail (Unity community), as the game modified it: WeaponTrail keeps the trail's sections (no mesh is built).
using System.Collections.Generic;
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
    // One point of the trail and when it was laid.
    public class TrailSection
    {
        public Vector3 point;
        public float time;
    }

    // Newest first.
    public List<TrailSection> sections = new List<TrailSection>();

    float sectionLifeTime = 0.2f;

    public void SetTrailSectionLifeTime(float lifeTime)
    {
        sectionLifeTime = lifeTime;
    }

    // Lays a new section where the trail object (on the weapon) is; position is where the followed actor is.
    public void Itterate(float itterateTime, Vector3 position)
    {
        sections.Insert(0, new TrailSection { point = transform.position, time = itterateTime });
    }

    // Drops the sections older than their lifetime; position is where the followed actor is now.
    public void UpdateTrail(float currentTime, float deltaTime, Vector3 position)
    {
        sections.RemoveAll(section => currentTime - section.time > sectionLifeTime);
    }
}
