/*
 * Receiver that PGroupItem.Selected calls with its own GameObject and category.
 */
using UnityEngine;

public interface PGroupEvent {
    void Init(GameObject item, Category category);
    void Selected(GameObject item, Category category);
}
