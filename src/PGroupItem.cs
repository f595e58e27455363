using UnityEngine;

/// <summary>
/// A selectable tab in a group; selecting it tells the owning PGroupEvent up the hierarchy.
/// </summary>
public abstract class PGroupItem : MonoBehaviour {
    public Category category;

    public abstract void Init();

    protected void Selected() {
        PUtil.FindRoot<PGroupEvent>(transform).Selected(gameObject, category);
    }
}
