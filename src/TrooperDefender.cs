/*
 * Plays the monster's attack animation followed by a given one, and can start an endless loop
 * playing the raise sound at random 1 to 4 s intervals.
 */
using UnityEngine;
using System.Collections;

public class TrooperDefender : MonoBehaviour
{
	public AudioClip clipDefense;
	public AudioClip clipRaise;

	public void PlayAnimDefense(string nextAnim)
	{
		Monster.ins.spinePlayer.PlayLoop("attack", nextAnim);
	}

	public void PlayRaiseSound()
	{
		StartCoroutine(RaiseSoundRoutine());
	}

	IEnumerator RaiseSoundRoutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 4f));
			PSoundManager.ins.PlayOneShot(clipRaise);
		}
	}

}
