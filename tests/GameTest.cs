using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example does: its scenes, its commands and the frame call. Each test
/// gets a fresh PlayerPrefs file and starts from the main menu, which resets the race state.
/// </summary>
public abstract class GameTest
{
    protected readonly string prefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        Program.RegisterScenes();
        PlayerPrefs.UseFile(prefsFile);
        AndroidNativeFunctions.connected = false;
        GlobalVars.tieneSonido = true;
        GlobalVars.tieneVibracion = true;
        Time.timeScale = 1f;
        Open("MenuPrincipal");
    }

    protected static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Program.Run(command), command);
        }
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// <summary>
    /// The scene's controller, on the GameObject named after it.
    /// </summary>
    protected static T Screen<T>() where T : Component
    {
        return GameObject.Find(typeof(T).Name).GetComponent<T>();
    }
}
