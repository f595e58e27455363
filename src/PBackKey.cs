/*
 * Lazily created singleton, parented under PCore, that turns the Escape key into a stack of close
 * actions. Each press runs only the most recently added action, after onBackkeyTouch. The quit
 * action runs only when no close action is registered.
 */
using UnityEngine;
using System.Collections.Generic;

public class PBackKey : MonoBehaviour {
	
	private static PBackKey mIns 							= null;
	List<System.Action> 	mListOnClose 					= new List<System.Action>();
	System.Action           mOnQuit                         = null;
    public System.Action    onBackkeyTouch                  = () => {};

    public static PBackKey ins {
		get {
			if(mIns == null) {
				Ready();
			}
			return mIns;
		}
	}

	public static void Ready()
	{
        // Repeat calls keep the existing instance.
        if (mIns != null)
            return;

        GameObject go           = new GameObject("BackKey");
		go.transform.SetParent(PCore.ins.tn);
		mIns                    = go.AddComponent<PBackKey>();
	}

	void OnDestroy()
	{
		if(mIns == this) {
			mIns = null;
		}
	}

    // 경우에 따라서 자바에게서 넘어오는 함수가 최고 등급을 갖을 때가 있다.
    // 예) 이미 못 빠져 나가는 경우.
	public void SetOnQuit(System.Action onQuite)
    {
		mOnQuit = onQuite;
    }

	public void AddOnClose(System.Action onAction)
    {
		// Duplicates are ignored, so one registration needs only one RemoveOnClose.
		if(mListOnClose.Contains(onAction)) {
			return;
		}
		mListOnClose.Add(onAction);
    }

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)) {
            if (mListOnClose.Count > 0)
            {
                onBackkeyTouch();
                // Runs the top action without removing it, so it stays on top and runs on every
                // press until RemoveOnClose.
                var action = mListOnClose[mListOnClose.Count - 1];
                if (action != null) action();
            }
            else if (mOnQuit != null)
			{
                mOnQuit();
			}
		}
	}

	public void RemoveOnClose(System.Action onAction)
	{
		mListOnClose.Remove(onAction);
	}

	public void Clear()
	{
		mOnQuit	= null;
		mListOnClose.Clear();
		mListOnClose = new List<System.Action>();
	}
}
