// Stand-ins for the art the scenes and prefabs point at (textures, sounds, meshes, particle effects): named, empty.
using UnityEngine;

public static class Art
{
    public static Texture2D Texture(string name)
    {
        Texture2D texture = new Texture2D(128, 128);
        texture.name = name;
        return texture;
    }

    // An audio source with its clip, on a child object (named after the sound) or on the object itself.
    public static AudioSource Sound(GameObject parent, string name, bool ownObject = true)
    {
        GameObject go = ownObject ? Scenes.Obj(name, parent, parent.transform.position) : parent;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip();
        source.clip.name = name;
        return source;
    }

    public static GameObject Model(string name, GameObject parent, Vector3 position)
    {
        GameObject go = Scenes.Obj(name, parent, position);
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
        go.GetComponent<MeshFilter>().sharedMesh.name = name;
        go.AddComponent<MeshRenderer>();
        return go;
    }

    // A particle effect prefab (asset), stopped.
    public static ParticleSystem ParticlesPrefab(string name)
    {
        ParticleSystem particles = Scenes.Add<ParticleSystem>(new GameObject(name));
        Engine.Prefab(particles.gameObject);
        return particles;
    }
}
