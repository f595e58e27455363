/*
 * Fades the panel out. FadeOut tweens the panel's alpha from 1 to 0 over half a second and waits
 * the same half second, so a caller yielding on it resumes when the fade ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UiBack : MonoBehaviour, PAwake 
{
	public static UiBack ins { get; private set; }

	public UIPanel uiPanel;

	public void PAwake()
	{
		ins = this;
	}

	public void PStart()
	{
		
	}

	void OnDestroy()
	{
		if (ins == this)
			ins = null;
	}

	public IEnumerator FadeOut()
	{
		DOVirtual.Float(1f, 0f, 0.5f, OnChangedAlpha);
		yield return new WaitForSeconds(0.5f);
	}

	void OnChangedAlpha(float alpha)
	{
		uiPanel.alpha = alpha;
	}
}
