/*
 * Moves the background object in a circle every frame and swaps both scrolling sprites to a stage
 * image loaded from Resources.
 */
using UnityEngine;

public class BackgroundIdle : MonoBehaviour {

	public static BackgroundIdle ins { get; private set; }
	//Effect
	Transform mTn;
	private float mTotalmove = 0;
	public float moveFactor = 1; //이펙트 Object Particle System 이동범위 크기
	public float speedFactor = 1; //이펙트 Object Object 이동속도 크기

	SpriteRenderer stBackground01;
	SpriteRenderer stBackground02;
	public string lastStageImage = string.Empty;

	void OnDestroy()
	{
		ins = null;
	}

	void Awake () {
		ins = this;
		mTn = this.transform;
		stBackground01 = transform.Find("Scroll/back_1").GetComponent<SpriteRenderer>();
		stBackground02 = transform.Find("Scroll/back_2").GetComponent<SpriteRenderer>();
	}

	public void ChangeStageBackground(string stageImage)
	{
		// 이미 있는 경우 리턴 시킴
		if (lastStageImage == stageImage)
		{
			// Returning early avoids a Resources.Load and sprite reassignment when the stage image
			// has not changed.
			return;
		}
		lastStageImage = stageImage;
		var sprite = Resources.Load<Sprite>("BackgroundImage/" + stageImage);

		stBackground01.sprite = sprite;
		stBackground02.sprite = sprite;
	}

	void Update () {
		mTotalmove += speedFactor * Time.deltaTime;
		// x = sin and y = cos of the accumulated angle, so the radius is moveFactor and one lap
		// takes 2π / speedFactor seconds; with speedFactor 1, that is about 6.28 s.
		mTn.localPosition = new Vector3(Mathf.Sin(mTotalmove) * moveFactor , Mathf.Cos(mTotalmove) * moveFactor, 0);
	}
}
