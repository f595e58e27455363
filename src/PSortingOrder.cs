/*
 * On Awake, in play and edit mode, gathers every Renderer on this object and its children,
 * inactive ones included, and gives them one sorting layer and order.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PSortingOrder : MonoBehaviour
{
    public List<Renderer> allRenderes;

    public string sortingLayerName = string.Empty;
    public int sortingOrder = -1;


    private void Awake()
    {
        allRenderes = new List<Renderer>(transform.GetComponentsInChildren<Renderer>(true));
        ChangeLayerState();
    }

    void ChangeLayerState()
    {
        if (string.IsNullOrEmpty(this.sortingLayerName) == false)
        {
            foreach (Renderer render in allRenderes)
            {
                render.sortingLayerName = this.sortingLayerName;
            }
        }

        // An empty layer name or an order of -1 leaves that setting as each renderer already has
        // it.
        if (this.sortingOrder != -1)
        {
            foreach (Renderer render in allRenderes)
            {
                render.sortingOrder = this.sortingOrder;
            }
        }
    }
}
