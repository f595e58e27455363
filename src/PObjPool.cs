/*
 * Stack-based pool of reference items. Init stores the factory and prebuilds baseCnt items, Pop
 * grows the stack by increaseCnt whenever it is empty, and Push returns items. Reuse is last-in
 * first-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PObjPool<T> where T : class
{
	System.Func<T>					mOnCreateItem;
	Stack<T>						mStackPool				= new Stack<T>();
	int								mBaseMakeCnt			= 5;
	int								mIncreaseMakeCnt		= 5;

	public PObjPool()
	{
	}

	public void Init(System.Func<T> onCreate, int baseCnt, int increaseCnt)
	{
		mOnCreateItem			= onCreate;
		mBaseMakeCnt			= baseCnt;
		mIncreaseMakeCnt		= increaseCnt;

		MakeItem(mBaseMakeCnt);
	}

	public void Push(T t)
	{
		mStackPool.Push(t);
	}

	public T Pop()
	{
		if(mStackPool.Count == 0) {
			MakeItem(mIncreaseMakeCnt);
		}

		T t = null;
		// Null entries on the stack are popped and dropped.
		while(true) {
			t = mStackPool.Pop();
			if( t != null)
				break;
		}

		if(t == null) {
			MakeItem(mIncreaseMakeCnt);
			t = mStackPool.Pop();
		}

		return t;

	}

	void MakeItem(int count)
	{
		for(int i = 0 ; i < count ; ++i) {
			mStackPool.Push(mOnCreateItem());
		}
	}

	/// <summary>
	/// Drains every pooled item through killAction, which leaves the pool empty.
	/// </summary>
	public void Clean(System.Action<T> killAction)
	{
		while(mStackPool.Count > 0) {
			killAction(mStackPool.Pop());
		}

	}
}
