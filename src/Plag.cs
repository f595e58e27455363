/*
 * Checks whether the array holds an exact, case-sensitive match for a string, skipping null or
 * empty entries.
 */
using UnityEngine;

public class Plag : MonoBehaviour {
    public string[] plags;
    public bool HasPlag(string m)
    {
        for(int i = 0; i < plags.Length; ++i)
        {
            if(string.IsNullOrEmpty(plags[i]))
                continue;

            if(plags[i].Equals(m))
                return true;
        }

        return false;
    }
}
