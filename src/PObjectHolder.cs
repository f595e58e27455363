/*
 * Registers GameObjects in a static map so Get can fetch them even while they are inactive. The
 * key is keyName, or the object's name when keyName is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 저장 전용.
/// </summary>
public class PObjectHolder : MonoBehaviour, PAwake
{
    static Dictionary<string, GameObject> dicObject = new Dictionary<string, GameObject>();
    public bool inActive;
    bool mInit;
    public string keyName = string.Empty;

    string key
    {
        get
        {
            if (string.IsNullOrEmpty(keyName))
            {
                return name;
            }
            return keyName;
        }
    }

    public void PAwake()
    {
        ManualAwake();
    }

    public void PStart() { }

    void Awake()
    {
        ManualAwake();
    }

    /// <summary>
    /// mInit makes registration happen once even when both PAwake and Awake run. Dictionary.Add
    /// throws on a key that is already present, so keys must be unique among live holders.
    /// </summary>
    void ManualAwake()
    {
        if (!mInit)
        {
            mInit = true;
            dicObject.Add(key, gameObject);
            if (inActive)
            {
                // Deactivation comes after registration, so hidden objects can still be fetched.
                gameObject.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        dicObject.Remove(key);
    }

    public static GameObject Get(string keyName)
    {
        // The indexer throws KeyNotFoundException for an unregistered key rather than returning
        // null.
        return dicObject[keyName];
    }
}
