/*
 * Starts an analytics plugin session at launch and keeps it in step with app pauses. Ready creates
 * a GameObject kept across scene loads, initializes the plugin and opens a session.
 * OnApplicationPause then ends the session on pause and starts a new one on resume.
 */
using UnityEngine;

/// <summary>
/// 설치 분석툴
/// </summary>
public class PIGAWorks : MonoBehaviour
{
    public static PIGAWorks ins
    {
        get
        {
            // Ready returns at once after the first creation, so reading ins repeatedly still
            // creates only one object.
            Ready();
            return mIns;
        }
    }

    static PIGAWorks mIns = null;
    public static void Ready()
    {
        if (mIns == null)
        {
            var obj = new GameObject("PIGAWorks");
            mIns = obj.AddComponent<PIGAWorks>();
            // Unlike the other managers, this object is not parented under PCore, and
            // DontDestroyOnLoad keeps it alive across scene loads.
            DontDestroyOnLoad(obj);
            mIns.Init();
        }
    }

    void Init()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
    }
    
    void OnApplicationPause(bool pauseStatus)
    {
        if(mIns == null)
        {
            return;
        }

        if (pauseStatus)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
        }
    }
}
