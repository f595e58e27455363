/*
 * Common base for table rows: the row's index, used as its dictionary key, and its item type.
 */
using UnityEngine;

public class InfoBase
{
    public int index;
    public EItemType type;
}
