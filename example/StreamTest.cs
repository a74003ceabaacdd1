// The streaming test (StreamTestScript): the scene "StreamTest" holds the script, which on L loads the level it names,
// "StreamTestLevel", additively and in the background, and lets it come in 5 s later. The streamed level is a piece of
// scenery whose ObjectActivator switches its parts on one by one, 2 s apart, once it has come in. Neither scene is a
// game level: the example loads "StreamTest" only on request (`0 load StreamTest`, as the editor's Play with it open).
using UnityEngine;

public static class StreamTest
{
    public static void Build()
    {
        Scenes.Add<StreamTestScript>(Scenes.Obj("StreamTest"), s => s.LevelNameToLoad = "StreamTestLevel");
    }

    public static void BuildStreamedLevel()
    {
        GameObject scenery = Scenes.Obj("StreamedScenery", null, new Vector3(0f, 0f, 300f));
        GameObject[] parts = new GameObject[3];
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = Art.Model("Building" + (i + 1), scenery, scenery.transform.position + new Vector3(-30f + 30f * i, 0f, 0f));
            parts[i].SetActive(false);
        }
        Scenes.Add<ObjectActivator>(scenery, a => a.objectsToActivate = parts);
    }
}
