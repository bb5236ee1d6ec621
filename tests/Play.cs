using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes with its typed commands. Each test starts from a fresh run: no saved
/// prefs and the shared statics as the game starts them.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        CommonManager.isMenuStepComplete = new bool[4];
        CommonManager.jars = new int[6];
        CommonManager.levelsComplete = new string[18];
        CommonManager.dress = new Sprite[6];
        CommonManager.isDoorOpened = false;
        CommonManager.isDonutReady = false;
        CommonManager.charSprIds = new int[3];
        CommonManager.curCharId = 0;
        HeyzapHandler.Instance.hasVideo = true;
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Loads the scene, when given, then runs each command; returns all that they printed.</summary>
    protected static string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(c => Game.Run(c)));
    }

    protected static string Load(string scene, params string[] commands)
    {
        return Game.Load(scene) + "\n" + Run(commands);
    }

    protected static GameObject O(string path) { return Game.Find(path); }
    protected static bool Shown(string path) { return O(path).activeInHierarchy; }
    protected static bool Taps(string path) { return Engine.Reaches(O(path)); }
    protected static string SpriteOf(string path) { return O(path).GetComponent<UnityEngine.UI.Image>().sprite.name; }
    protected static T Manager<T>() where T : Component { return Engine.Objects.Select(o => o.GetComponent<T>()).First(m => m != null); }
}
