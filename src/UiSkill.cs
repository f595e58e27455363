/*
 * Builds and keeps the row of skill buttons. Init clones a hidden template once per skill index
 * into the grid and stores each clone's UiSkillItem in mSkillItems, keyed by that index. Later
 * calls refresh one item or all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiSkill : MonoBehaviour 
{
	public GameObject resItem;
	public UIGrid gridItem;
	Dictionary<int, UiSkillItem> mSkillItems = new Dictionary<int, UiSkillItem>(); 

	public static UiSkill Ins { get; private set; }
	void Awake()
	{
		Ins = this;
	}

	void OnDestroy()
	{
		Ins = null;
	}

	public void Init(Dictionary<int, System.DateTime> skillUsedTime)
	{
		HideResItem ();

		foreach (KeyValuePair<int, System.DateTime> item in skillUsedTime) {
			InitSkillIcon (item.Key, item.Value);
		}
		gridItem.Reposition ();
	}
	/// <summary>
	/// Moves the template under this transform and hides it, so it is not among the grid's children
	/// when the grid is laid out.
	/// </summary>
	void HideResItem()
	{
		resItem.transform.SetParent (transform);
		resItem.gameObject.SetActive (false);
	}
	void InitSkillIcon(int skillIndex, System.DateTime usingAbleTime)
	{
		GameObject goItem = PUtil.InstanceGameObject (resItem, gridItem.transform);
		goItem.SetActive (true);
		goItem.name = skillIndex.ToString ();

		UiSkillItem skill = goItem.GetComponent<UiSkillItem> ();
		skill.Init (skillIndex);

		// Dictionary.Add throws if the index is already present, so each skill index may be added
		// only once, whether through Init or AddSkill.
		mSkillItems.Add (skillIndex, skill);
	}

	public void AddSkill(int skillIndex, System.DateTime usingAbleTime)
	{
		InitSkillIcon (skillIndex, usingAbleTime);
		gridItem.Reposition ();
	}

	public bool HasUiItem(int index)
	{
		return mSkillItems.ContainsKey (index);
	}

	public void UpdateItem(int index)
	{
		// The indexer throws for an unknown index; HasUiItem can be checked first.
		mSkillItems [index].UpdateItemState ();
	}

	public void UpdateDisplay()
	{
		foreach (KeyValuePair<int, UiSkillItem> item in mSkillItems) {
			item.Value.UpdateItemState ();
		}
	}

	/// <summary>
	/// A linear search by mIndex; it returns null when no bomb skill item exists.
	/// </summary>
	public Transform GetBombingSkillBackground()
	{
		foreach (KeyValuePair<int, UiSkillItem> item in mSkillItems) {
			if(item.Value.mIndex == Const.INDEX_SKILL_BOMB)
			{
				return item.Value.stBg.transform;
			}
		}
		return null;
	}


}
