/*
 * Makes the nearest UIGrid up the hierarchy, self included, re-lay out its children whenever this
 * object is enabled or disabled.
 */
using UnityEngine;

public class GridReposition : MonoBehaviour
{
    public UIGrid uiGrid;

    private void Awake()
    {
        if(uiGrid == null)
        {
            uiGrid = PUtil.FindRoot<UIGrid>(transform);
        }
    }

    private void OnEnable()
    {
        RepositionGrid();
    }

    private void OnDisable()
    {
        RepositionGrid();
    }

    void RepositionGrid()
    {
        if(uiGrid != null)
        {
            uiGrid.Reposition();
        }
    }
}
