/*
 * Holds the one SmartFox connection shared by every scene, and pumps its events each frame from an
 * object kept across scene loads, so replies reach scenes whose scripts do not pump them.
 */
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

public class SmartFoxConnection : MonoBehaviour
{
    private static SmartFoxConnection mInstance;
    public static SmartFox smartFox;
    //du lieu phong tu Home sang GamePlay
    public static SFSObject PersistentData;

    public static SmartFox Connection
    {
        get { return smartFox; }
        set { smartFox = value; }
    }

    public static bool IsInitialized
    {
        get { return smartFox != null; }
    }

    void Awake()
    {
        if (mInstance != null && mInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (smartFox != null)
        {
            smartFox.ProcessEvents();
        }
    }

    public static void SendReadyMsg(string cmd, ISFSObject data)
    {
        if (IsInitialized && smartFox.IsConnected)
        {
            smartFox.Send(new ExtensionRequest(cmd, data));
        }
        else
        {
            Debug.Log("not connected, drop " + cmd);
        }
    }
}
