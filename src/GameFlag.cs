/*
 * Keeps three lists of string flags in a singleton that is created on first use under
 * PCore.ins.tn. Only savedFlags is persisted. Init empties the scene and saved lists, then reloads
 * the saved list from a PSaveKit, and Save writes it back under the same DataKey. staticFlags is
 * never reset by Init, so it lasts as long as the component.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameFlag : MonoBehaviour
{
    #region Instance
    static GameFlag mIns;
    public static GameFlag ins
    {
        get
        {
            if (mIns == null) { Ready(); };
            return mIns;
        }
    }
    public static GameFlag Ready()
    {
        if (mIns == null)
        {
            var go = new GameObject("GameFlag");
            go.transform.SetParent(PCore.ins.tn);
            mIns = go.AddComponent<GameFlag>();
        }
        return mIns;
    }

    void OnDestroy()
    {
        // Clears the static reference only when it points to this component, so destroying a stray
        // copy leaves the registered one in place.
        if (mIns == this)
        {
            mIns = null;
        }
    }
    #endregion

    #region FlagVar
    //sceneflag - no save but refresh when load another scene
    public List<string> sceneFlags = new List<string>();

    //staticFlag : do not save but not refersh when load another scene
    public List<string> staticFlags = new List<string>();

    // savedFlag : save , not refresh when load another scene
    public List<string> savedFlags = new List<string>();
    #endregion 

    #region Public 
    /// <summary>
    /// Clearing comes before loading, so flags from before the reload are dropped. The saved list
    /// then holds what the kit stored, or an empty list when the key is absent.
    /// </summary>
    public void Init(PSaveKit kit)
    {
        ClearSceneFlag_SavedFlag();
        AddSavedFlag(kit);
    }

    public void Save(PSaveKit kit, bool inbound)
    {
        SaveSavedFlag(kit);
    }
    #endregion

    #region Local
    // 씬플래그/세이브플래그 클리어
    void ClearSceneFlag_SavedFlag()
    {
        sceneFlags = new List<string>();
        savedFlags = new List<string>();
    }

    #region SavedFlags
    void AddSavedFlag(PSaveKit kit)
    {
        savedFlags = kit.GetObject<List<string>>(DataKey.Falg_Saved, new List<string>());
    }

    void SaveSavedFlag(PSaveKit kit)
    {
        kit.SetObject(DataKey.Falg_Saved, savedFlags);
    }

    public bool HasSavedFlag(string key)
    {
        return savedFlags.Contains(key);
    }

    public void AddSavedFlag(string key)
    {
        // Duplicates are ignored, so each key appears at most once in what Save writes.
        if (!savedFlags.Contains(key)) { savedFlags.Add(key); }
    }
    #endregion
    #endregion
}
