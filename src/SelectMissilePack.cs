/*
 * Shows one of several missile pack roots and tints that pack's sprite renderers. SetPack hides
 * the previously shown root and activates the chosen one. SetColor recolours the renderer array
 * that matches the current index.
 */
using UnityEngine;

public class SelectMissilePack : MonoBehaviour {

	public GameObject[] goRoot;
	public SpriteRenderer[] rdr1;
	public SpriteRenderer[] rdr2;
	public SpriteRenderer[] rdr3;
	public SpriteRenderer[] rdr4;
	public SpriteRenderer[] rdr5;
	public SpriteRenderer[] rdr6;

	int mIndex = -1;

	public void SetPack (int index) {
		// mIndex starts at -1, so the first call has nothing to hide.
		if (mIndex >= 0) {
			goRoot[mIndex].SetActive(false);
		}
		mIndex = index;
		goRoot[mIndex].SetActive(true);
	}

	public void SetColor(Color col) {
		SpriteRenderer[] rdrs = null;
		switch (mIndex) {
		case 0:
			rdrs = rdr1;
			break;
		case 1:
			rdrs = rdr2;
			break;
		case 2:
			rdrs = rdr3;
			break;
		case 3:
			rdrs = rdr4;
			break;
		case 4:
			rdrs = rdr5;
			break;
		case 5:
			rdrs = rdr6;
			break;
		// Any index outside 0 to 5, including -1 before any SetPack call, falls back to the first
		// pack's renderers.
		default:
			rdrs = rdr1;
			break;
		}
		foreach (SpriteRenderer rdr in rdrs) {
			rdr.color = col;
		}
	}
}
