/*
 * ChangeScene records the active scene's name, stops all sound and unloads that scene. It then
 * stores the requested name in newScene and loads the preload scene; the requested scene is not
 * loaded here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageManager : Singleton<StageManager>
{
    public static string MAIN_MENU = "GameMenu";
    private static string PRELOAD_SCENE = "PreloadScene";

    public string oldScene = string.Empty;
    public string newScene = "GameMenu";

    public void ChangeScene(string sceneName)
    {
        oldScene = SceneManager.GetActiveScene().name;
        SingletonObject<SoundManager>.Instance.StopAllSound();
        SceneManager.UnloadScene(SceneManager.GetActiveScene());
        newScene = sceneName;
        if (oldScene != string.Empty)
        {
        }
        SceneManager.LoadScene(PRELOAD_SCENE);
    }
}
