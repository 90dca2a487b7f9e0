/*
 * Shows or hides the scene's loading panel through IsLoading; one per scene, reached through
 * Instance set in Awake.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    public static LoadingController Instance;
    public GameObject panelLoading;
    bool isLoading;

    void Awake()
    {
        Instance = this;
        IsLoading = false;
    }

    public bool IsLoading
    {
        get { return isLoading; }
        set
        {
            isLoading = value;
            panelLoading.SetActive(value);
        }
    }
}
