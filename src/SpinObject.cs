/*
 * Simulates a spinner: touches add angular speed up to a cap, Update turns speed into Body
 * rotation and fires onOneSpin once per 360 degrees turned, and LateUpdate decays the speed. The
 * normalised speed, shaped by an AnimationCurve, drives body scale, a looping tick sound's pitch
 * and a powerUp meter. Init must run before spinning, since it creates the sound box and sets the
 * speed cap from GmCalc.
 */
using UnityEngine;
using System;

public class SpinObject : MonoBehaviour {

	public float	spinPerSecForTouch;
	public float	curSpinPerSec;
	public float	spinSpeedRate;
	public float	powerUp;

	public float	spinPerMin = 9000;
	public float	spinPerSec = 1500;

	public float	gamsoFactor = 0.5f;
	public Transform Body;
	float totalSpin;
	float totalShot;
	float totalTic;
	float shotSpin = 360;

	public Action onOneSpin;

	public AudioClip clipTic;
	PSoundBox mSoundBox;	

	public bool spinLock;
	Dir 	mWantDirForAutoSpin;
	public AnimationCurve curve;
	bool mSpinSound;

	public bool skillSpin;
	public bool skill70Spin;

	void Awake()
	{
		Body = transform.Find ("Body");
	}

	public Vector3 position 
	{
		get
		{
			return Body.position;
		}
	}

	public void SpinByTouch()
	{
		float abs = Mathf.Abs (curSpinPerSec);

		if (curSpinPerSec < 0)
		{
			// Each touch pushes in the current direction, so a spin already going backwards is
			// sped up backwards.
			Spin (-4.5f);
		}
		else
		{
			Spin (4.5f);
		}
	}

	public void Spin(float _speed)
	{
		if (spinLock)
		{
			return;
		}

		// Example: spinPerSec 150 and speed 4.5 add 6.75 degrees per second per touch; the total
		// is then clamped to plus or minus spinPerSec.
		curSpinPerSec += spinPerSec * _speed * 0.01f;
		CalDirForAutoSpin(_speed);

		if (curSpinPerSec > spinPerSec)
		{
			curSpinPerSec = spinPerSec;
		}
		else if (curSpinPerSec < -spinPerSec)
		{
			curSpinPerSec = -spinPerSec;
		}

		CalSpinRate();
		UpdateSpinSound();
	}

	void CalSpinRate()
	{
		spinSpeedRate = curve.Evaluate (Mathf.Abs (curSpinPerSec) / spinPerSec);
	}

	void CalDirForAutoSpin(float _speed)
	{
		if (_speed < 0)
		{
			// A negative push records Right and a positive one Left; skill spin uses this to pick
			// its sign.
			mWantDirForAutoSpin = Dir.Right;
		}
		else
		{
			mWantDirForAutoSpin = Dir.Left;
		}
	}

	void UpdateSpinSound()
	{
		if (spinSpeedRate > 0.01f)
		{
			if (!mSpinSound)
			{
				mSpinSound = true;
				mSoundBox.Play();
			}

			// Pitch runs from 0.1 at rate 0 to 1.5 at rate 1.
			mSoundBox.pitch = Mathf.Lerp (0.1f, 1.5f, spinSpeedRate);
		}
		else
		{
			if (mSpinSound)
			{
				mSpinSound = false;
				mSoundBox.StopLoop();
			}
		}
	}

	void Update () 
	{
		if (Body == null)
		{
			return;
		}

		if (!spinLock)
		{
			// During skill spin the speed is held at the cap in the last pushed direction every
			// frame, undoing the decay.
			if (skillSpin || skill70Spin)
			{
				if (mWantDirForAutoSpin == Dir.Left)
				{
					curSpinPerSec = spinPerSec;
				}
				else
				{
					curSpinPerSec = -spinPerSec;
				}
			}
		}

		totalSpin += Time.deltaTime * curSpinPerSec;
		// totalShot counts degrees in either direction, so reverse spins also fire onOneSpin.
		totalShot += Time.deltaTime * Mathf.Abs(curSpinPerSec);
		totalTic += Time.deltaTime * Mathf.Abs (curSpinPerSec);

		int oneSpin = 0;

		// 360 도 마다 총알 쏘고 360 도 던다..!
		while (totalShot >= shotSpin)
		{
			// A long frame can cross several 360-degree steps, and each one passes onOneSpin to
			// PUtil.Toss; shotSpin rises in step instead of totalShot being reset.
			oneSpin++;

			shotSpin += 360.0f;

			PUtil.Toss (onOneSpin);
		}

		Body.localRotation = Quaternion.Euler (0, 0, totalSpin);

		CalSpinRate();
		UpdateSpinSound();

		float scale = Mathf.Lerp (1f, 2f, spinSpeedRate);
		Body.localScale = new Vector3(scale, scale, 1);

		if (spinSpeedRate > 0.95f)
		{
			powerUp += Time.deltaTime * 1f;
		}
		else
		{
			powerUp -= Time.deltaTime * 1f;
		}

		powerUp = Mathf.Clamp (powerUp, 0, 1);
	}

	void LateUpdate ()
	{
		// Speeds within 5 degrees per second snap to zero; otherwise speed loses half times
		// gamsoFactor of itself per second, ten times faster under spinLock. Example: 1000 with
		// factor 0.5 loses about 250 per second.
		if (Mathf.Abs (curSpinPerSec) <= 5)
		{
			curSpinPerSec = 0;
		}
		else 
		if (spinLock)
		{
			curSpinPerSec -= curSpinPerSec * 0.5f * Time.deltaTime * gamsoFactor * 10;
		}
		else
		{
			curSpinPerSec -= curSpinPerSec * 0.5f * Time.deltaTime * gamsoFactor;
		}
	}

	public void Init(int index)
	{
		mSoundBox = PSoundBox.Get (transform);
		mSoundBox.clip = clipTic;
		mSoundBox.loop = true;

		CalSpinnerSpeed(index);
	}

	public void Upgrade(int index)
	{
		CalSpinnerSpeed(index);
	}

	public void CalSpinnerSpeed(int index)
	{
		spinPerMin = GmCalc.SpinPerMin(index);

		// Converts the per-minute figure; 9000 per minute gives a cap of 150 per second, and the
		// touch value is 80% of that.
		SetSpinPerSec(spinPerMin / 60);
	}

	public void DestroyBody()
	{
		if (Body != null)
		{
			DestroyImmediate(Body.gameObject);
		}
	}

	/// <summary>
	/// Full turns per second, truncated; 900 degrees per second gives 2.
	/// </summary>
	public int shootPerSec { get { return (int)(Mathf.Abs (curSpinPerSec) / 360f); } }

	// Wheel 별 스핀 오디오를 교체해주자
	public void SetSpinAudio(AudioClip clip)
	{
		mSoundBox.clip = clip;
		if (mSpinSound)
		{
			mSoundBox.Play();
		}
	}

    public void SetSpinPerSec(float v)
    {
        spinPerSec = v;
        spinPerSecForTouch = v * 0.8f;
    }
}
