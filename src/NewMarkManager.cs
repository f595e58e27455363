/*
 * Holds one scene-wide instance. Once Init starts its coroutine, it invokes onCheckingNow every
 * fixed 0.5 seconds so subscribers can refresh their new-item marks. Save does nothing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 업적, 뽑기, 가챠 등등의 신규 표시 관리자
/// </summary>
public class NewMarkManager : MonoBehaviour {
    public static NewMarkManager ins { get; private set; }
    private void Awake()
    {
        ins = this;
    }
    private void OnDestroy()
    {
        // Clears the static reference only if it still points here, so a newer instance set in
        // Awake is not wiped.
        if(this == ins)
            ins = null;
    }

    public System.Action onCheckingNow;
    public float updateInterval = 0.5f;

    public void Init(PSaveKit saveKit)
    {
        StartCoroutine(ForceUpdaterRoutine());
    }

    public void Save(PSaveKit kit, bool inbound)
    {
        
    }

    private System.Collections.IEnumerator ForceUpdaterRoutine()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.5f);
            
            if(onCheckingNow != null)
                onCheckingNow();
        }
    }
}
