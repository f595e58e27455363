/*
 * Keeps a static map from LocationEnum values to the transforms that mark them in the scene.
 * Markers add themselves as they wake and remove themselves when destroyed, so other code can look
 * up a position by enum value.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLocation : MonoBehaviour
{
    public LocationEnum location;
    static Dictionary<LocationEnum, Transform> _dicLocation = new Dictionary<LocationEnum, Transform>();

    #region Static

    public static Transform GetLocation(LocationEnum location)
    {
        if (_dicLocation.ContainsKey(location)) { return _dicLocation[location]; }

        return null;
    }

    public static Vector3 GetPosition(LocationEnum location)
    {
        // GetLocation returns null for a value with no live marker, so this call requires the
        // location to be registered.
        return GetLocation(location).position;
    }
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        // Markers set to Null are never registered.
        if (location == LocationEnum.Null) { return; }
        if (!_dicLocation.ContainsKey(location))
        {
            _dicLocation.Add(location, this.transform);
        }
        else
        {
            // A later marker with the same value replaces the earlier one.
            _dicLocation[location] = transform;
        }
    }

    void OnDestroy()
    {
        if (_dicLocation.ContainsKey(location))
        {
            // The entry is removed only if it still points to this marker, so destroying a
            // replaced marker leaves its successor registered.
            if (_dicLocation[location] == transform)
            {
                _dicLocation.Remove(location);
            }
        }
    }
    #endregion
}
