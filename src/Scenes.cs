/*
 * Static scene switching that records the requested scene name in CURRENTSCENE before asking Unity
 * to load it; CURRENTSCENE stays empty until one of these loads runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scenes : MonoBehaviour
{
    //Load Scene
    public const string SCENE_LOGIN = "Login";
    public const string SCENE_HOME = "Home";
    public const string SCENE_GAME_PLAY = "GamePlay";
    public static string CURRENTSCENE = string.Empty;
    public static void LoadSceneLogin()
    {
        CURRENTSCENE = SCENE_LOGIN;
        SceneManager.LoadScene(SCENE_LOGIN);
    }
    public static void LoadSceneHome()
    {
        CURRENTSCENE = SCENE_HOME;
        SceneManager.LoadScene(SCENE_HOME);
    }
    public static void LoadSceneGamePlay()
    {
        CURRENTSCENE = SCENE_GAME_PLAY;
        // Needs LoadingController.Instance to exist already, and the flag is raised before the
        // load starts.
        LoadingController.Instance.IsLoading = true;
        SceneManager.LoadScene(SCENE_GAME_PLAY);
    }
}
