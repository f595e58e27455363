/*
 * Shows the objects in toggleGameObjects whose name equals selectedGameObject and hides the rest,
 * first in Awake. SetActive(name) hides the matches for the old name, then shows the matches for
 * the new name.
 */
using UnityEngine;

public class ToggleGameObject : MonoBehaviour
{
    public GameObject[] toggleGameObjects;
    public string selectedGameObject;

    private void Awake()
    {
        foreach (var go in toggleGameObjects)
        {
            if (go.name.Equals(selectedGameObject))
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }
    public void SetActive(string name)
    {
        // Selecting the current name does nothing; objects matching neither name are left
        // untouched.
        if (selectedGameObject.Equals(name))
        {
            return;
        }

        InActive();
        selectedGameObject = name;
        Active();
    }

    private void InActive()
    {
        foreach (var go in toggleGameObjects)
        {
            if (go.name.Equals(selectedGameObject))
            {
                go.SetActive(false);
            }
        }
    }

    private void Active()
    {
        foreach (var go in toggleGameObjects)
        {
            if (go.name.Equals(selectedGameObject))
            {
                go.SetActive(true);
            }
        }
    }
}
