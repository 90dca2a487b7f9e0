using UnityEngine;
using UnityEngine.SceneManagement;

public class Scenes : MonoBehaviour
{
    //Load Scene
    public const string SCENECE_LOGIN = "Login";
    public const string SCENCE_HOME = "Home";
    public const string SCENCE_GAME_PLAY = "GamePlay";
    public static string CURRENTSCENE = string.Empty;
    public static void LoadSeneceLogin()
    {
        CURRENTSCENE = SCENECE_LOGIN;
        SceneManager.LoadScene(SCENECE_LOGIN);
    }
    public static void LoadSeneceHome()
    {
        CURRENTSCENE = SCENCE_HOME;
        SceneManager.LoadScene(SCENCE_HOME);
    }
    public static void LoadSeneceGamePlay()
    {
        CURRENTSCENE = SCENCE_GAME_PLAY;
        LoadingController.Instance.IsLoading = true;
        SceneManager.LoadScene(SCENCE_GAME_PLAY);
    }
}
