using UnityEngine;

/// <summary>
/// The game's scenes, built in code: the GameObjects, the project's components and the inspector values their
/// code reads. Unity keeps these as scene assets, which are not part of the scripts.
/// </summary>
public static class Scenes
{
    public static void Register(string[] args)
    {
        Engine.RegisterScene("SEmpty", () => { new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera"; });
    }
}
