/*
 * Turns a single indicator on while at least one ItemNewMark of its own category is active and not
 * ignored. Init subscribes to the static ItemNewMark.onChanged and to the onBringIn event of the
 * menu for its category. Opening that menu moves every currently active child into an ignore list
 * and hides the indicator. Ignored children are never counted again for the life of this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemNewMarkParent : MonoBehaviour
{
    public NewMarkCategory newMarkCategory;

    /// <summary>
    /// Guards onBringIn against a second subscription or an unsubscription that never had a
    /// subscription.
    /// </summary>
    private bool mAddedBringInEvetn = false;

    /// <summary>
    /// Children that were active when the menu was opened; this list is never cleared.
    /// </summary>
    private List<ItemNewMark> mListIgnore = new List<ItemNewMark>();
    /// <summary>
    /// Active, non-ignored children of this category; UpdateOnOff shows the indicator when this
    /// list is non-empty.
    /// </summary>
    private List<ItemNewMark> mListActivedNewMard = new List<ItemNewMark>();

    /// <summary>
    /// Both lists are empty here, so the indicator starts hidden.
    /// </summary>
    public void Awake()
    {
        UpdateOnOff();
    }

    private void OnDestroy()
    {
        ItemNewMark.onChanged -= OnChanged;
        RevBringInEvent();
    }

    public void Init()
    {
        // Removing before adding makes repeated Init calls leave exactly one handler.
        ItemNewMark.onChanged -= OnChanged;
        ItemNewMark.onChanged += OnChanged;
        AddBringInEvent();
    }

    private void AddBringInEvent()
    {
        if (mAddedBringInEvetn)
        {
            return;
        }
        mAddedBringInEvetn = true;
        // Shop and any other category subscribe to no menu event, so their children are never
        // ignored.
        switch (newMarkCategory)
        {
            case NewMarkCategory.Ship:
                UiMenuFighter.ins.onBringIn += OnBringInMenu;
                break;
            case NewMarkCategory.Trooper:
                UiMenuTrooper.ins.onBringIn += OnBringInMenu;
                break;
            case NewMarkCategory.Star:
                UiMenuStar.ins.onBringIn += OnBringInMenu;
                break;
        }
    }

    private void RevBringInEvent()
    {
        if (mAddedBringInEvetn == false)
        {
            return;
        }
        mAddedBringInEvetn = false;
        switch (newMarkCategory)
        {
            case NewMarkCategory.Ship:
                UiMenuFighter.ins.onBringIn -= OnBringInMenu;
                break;
            case NewMarkCategory.Trooper:
                UiMenuTrooper.ins.onBringIn -= OnBringInMenu;
                break;
            case NewMarkCategory.Star:
                UiMenuStar.ins.onBringIn -= OnBringInMenu;
                break;
        }
    }

    private void OnBringInMenu()
    {
        IgnoreCurrentActiveNewMark();
        UpdateOnOff();
    }

    private void OnChanged(ItemNewMark itemNewMark)
    {
        // The event is shared by all marks, so changes from other categories are dropped here.
        if (newMarkCategory != itemNewMark.newMarkCategory)
        {
            return;
        }

        if (itemNewMark.activeNewMark)
        {
            AddNewMark(itemNewMark);
        }
        else
        {
            RevNewMark(itemNewMark);
        }
        UpdateOnOff();
    }

    private void UpdateOnOff()
    {
        if (mListActivedNewMard.Count > 0)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    private void AddNewMark(ItemNewMark itemNewMark)
    {
        // A child that is ignored stays out even when it turns on again.
        if (mListIgnore.Contains(itemNewMark))
        {
            return;
        }

        if (mListActivedNewMard.Contains(itemNewMark) == false)
        {
            mListActivedNewMard.Add(itemNewMark);
        }
    }

    private void RevNewMark(ItemNewMark itemNewMark)
    {
        if (mListActivedNewMard.Contains(itemNewMark))
        {
            mListActivedNewMard.Remove(itemNewMark);
        }
    }

    /// <summary>
    /// The list is replaced rather than cleared, and children are appended to mListIgnore without
    /// deduplication; Contains checks still work with duplicates.
    /// </summary>
    public void IgnoreCurrentActiveNewMark()
    {
        mListIgnore.AddRange(mListActivedNewMard);
        mListActivedNewMard = new List<ItemNewMark>();
        this.gameObject.SetActive(false);
    }
}
