/*
 * Runs one manager object with three AudioSources: looping background music, effects and UI
 * sounds. Ready creates it under PCore's transform. InitAudioSource loads the saved volumes and
 * mute flags from PlayerPrefs. Each setter applies its value to the sources, writes it back to
 * PlayerPrefs and fires a callback that PSoundBox objects listen to. Music fades run as
 * coroutines, and every music call stops all coroutines first so only one fade is active.
 * PlayEffect_Mix uses a clip buffer that Update empties about every 0.1 s to skip repeats of the
 * same clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PSoundManager : MonoBehaviour
{
    AudioSource mAudioBgm;
    AudioSource mAudioEffect;
    AudioSource mAudioUi;


    bool mMuteBgm;
    bool mMuteEffect;

    //============================ Callback
    public Action onChangedMute;
    public Action onChangedEffectVolume;

    //============================ singleton property
    public static PSoundManager ins { get; private set; }

    //============================ const property
    const float FADE_TIME = 1.0f;

    /// <summary>
    /// Length in seconds of the window in which PlayEffect_Mix skips a repeated clip.
    /// </summary>
    const float MAX_REMAIN_TIME = 0.1f;   //0.1초
    /// <summary>
    /// This counts down only while _somethingInBuffer is set. It starts at 0, so the first clear
    /// comes on the next Update, and each clear resets it to MAX_REMAIN_TIME.
    /// </summary>
    float _remainToClear;
    bool _somethingInBuffer;

    //==============================  str key
    const string KEY_MUTE_BGM = "dlieeoai2o2909daBgm";
    const string KEY_MUTE_EFFECT = "do30i39dk29d2Effect";
    const string KEY_VOLUME_BGM = "dl2ai2o2909daBgm";
    const string KEY_VOLUME_EFFECT = "dozdk29d2Effect";


    float mVolumeEffect = 1;
    float mVolumeBgm = 1;


    //================================= static method
    public static PSoundManager Ready()
    {
        if (ins == null)
        {
            GameObject go = new GameObject("SoundManager");
            // PCore.ins must exist when Ready is first called.
            go.transform.SetParent(PCore.ins.tn);

            ins = go.AddComponent<PSoundManager>();
            ins.InitAudioSource();
        }

        return ins;
    }

    private void OnDestroy()
    {
        // Only the registered instance clears ins, so destroying a second copy leaves the
        // singleton reference intact.
        if(ins == this)
        {
            ins = null;
        }
    }

    //================= private method
    void InitAudioSource()
    {
        //bgm -----------------------------------------------
        mAudioBgm = gameObject.AddComponent<AudioSource>();
        mAudioBgm.playOnAwake = false;
        mAudioBgm.loop = true;


        //effect ----------------------------------------------
        mAudioEffect = gameObject.AddComponent<AudioSource>();
        mAudioEffect.playOnAwake = false;


        //ui ----------------------------------------------
        mAudioUi = gameObject.AddComponent<AudioSource>();
        mAudioUi.playOnAwake = false;


        //볼륨 싱크------------------------------------------
        volumeBgm = GetVolumeBGMFromLocal();
        volumeEffect = GetVolumeEffectFromLocal();

        //음소거 싱크--------------------------------------------
        muteBgm = GetMuteBgmFromLocal();
        muteEffect = GetMuteEffectFromLocal();
    }

    //========================= property
    public bool Mute
    {
        set
        {
            // Each half fires onChangedMute on its own, so changing both sends the callback twice.
            muteBgm = value;
            muteEffect = value;
        }
    }

    public bool muteBgm
    {
        get { return mMuteBgm; }
        set
        {
            // An unchanged value returns early, so nothing is saved and no callback fires.
            if (mMuteBgm == value)
                return;
            mMuteBgm = value;
            mAudioBgm.mute = mMuteBgm;
            SaveMuteBgmToLocal();   //save local
            PUtil.Toss(onChangedMute);  //post callback
        }
    }

    public bool muteEffect
    {
        get { return mMuteEffect; }
        set
        {
            if (mMuteEffect == value)
                return;
            mMuteEffect = value;
            mAudioEffect.mute = mMuteEffect;
            mAudioUi.mute = mMuteEffect;

            SaveMuteEffectToLocal();
            PUtil.Toss(onChangedMute);
        }
    }

    public AudioClip clipCurrentBgm
    {
        get { return mAudioBgm.clip; }
    }

    public bool isPlayingBgm
    {
        get
        {
            return mAudioBgm.isPlaying;
        }
    }

    //============================= method

    /// <summary>
    /// 배경음악 재생
    /// </summary>
    /// <param name="_clip"></param>
    public void PlayBgm(AudioClip _clip)
    {
        // Stopping coroutines keeps a running fade from later lowering or stopping this clip. The
        // volume is reset because a fade may have left it at 0.
        StopAllCoroutines();
        mAudioBgm.clip = _clip;
        mAudioBgm.volume = this.volumeBgm;
        mAudioBgm.Play();
    }

    public void StopBGM()
    {
        StopAllCoroutines();
        mAudioBgm.Stop();
    }

    /// <summary>
    /// 배경음악 페이드인으로 재생
    /// </summary>
    /// <param name="_clip"></param>
    public void PlayBgmFade(AudioClip _clip)
    {
        StopAllCoroutines();
        StartCoroutine(PlayBgmFadeRoutine(_clip));
    }

    /// <summary>
    /// 배경음악 페이드아웃으로 멈추기
    /// </summary>
    public void FadeOutBgm()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutRoutine());
    }

    IEnumerator FadeOutRoutine()
    {
     

        if (mAudioBgm.isPlaying == false)
        {
            mAudioBgm.clip = null;
            yield break;
        }

        // The fade starts from the current volume as a fraction of the target. With volumeBgm 0.8
        // and the source at 0.4, fadeVolume is 0.5 and the fade takes 0.5 s. Unscaled time keeps
        // fades running while Time.timeScale is 0.
        float fadeVolume = mAudioBgm.volume / volumeBgm;

        while (fadeVolume > 0)
        {
            fadeVolume -= Time.unscaledDeltaTime / FADE_TIME;
            mAudioBgm.volume = fadeVolume * volumeBgm;

            yield return null;
        }

        // The last step can go below zero, so the volume is pinned to 0.
        mAudioBgm.volume = 0;
        mAudioBgm.Stop();
        mAudioBgm.clip = null;
    }

    IEnumerator PlayBgmFadeRoutine(AudioClip _clip)
    {
        //play vs playing bgm
        if ( mAudioBgm.isPlaying == true)
            yield return StartCoroutine( FadeOutRoutine());

        mAudioBgm.clip = _clip;
        mAudioBgm.Play();

        float fadeVolume = 0;

        while(fadeVolume < 1)
        {
            fadeVolume += Time.unscaledDeltaTime / FADE_TIME;
            mAudioBgm.volume = fadeVolume * mVolumeBgm;

            yield return null;
        }

        // The last step can overshoot 1, so the volume is set to the exact target at the end.
        mAudioBgm.volume = volumeBgm;
    }

    /// <summary>
    /// 버퍼안에 있으면 재생하지 않음.
    /// </summary>
    /// <param name="_clip"></param>
    public void PlayEffect_Mix(AudioClip _clip)
    {
        // A clip asked for again before Update empties the buffer is skipped, so identical effects
        // in one burst do not stack.
        if (_clipBuffer.Contains(_clip) == false)
        {
            _somethingInBuffer = true;

            _clipBuffer.Add(_clip);
            mAudioEffect.PlayOneShot(_clip);
        }
    }

    readonly List<AudioClip> _clipBuffer = new List<AudioClip>();

    public void PlayOneShot(AudioClip _clip)
    {
        mAudioEffect.PlayOneShot(_clip);
    }

    public void PlayUiSound(AudioClip _clip)
    {
        // Replacing the clip and calling Play cuts off any UI sound still playing.
        mAudioUi.clip = _clip;
        mAudioUi.Play();
    }

    public float volumeBgm
    {
        set
        {
            mVolumeBgm = value;
            mAudioBgm.volume = mVolumeBgm;
            // Listeners of onChangedEffectVolume hear BGM changes too. PSoundBox re-reads
            // volumeEffect, so its volume stays the same.
            PUtil.Toss(this.onChangedEffectVolume);

            SaveVolumeBgmToLocal();
        }

        get
        {
            return mVolumeBgm;
        }
    }

    public float volumeEffect
    {
        set
        {
            mVolumeEffect = value;
            mAudioUi.volume = mVolumeEffect;
            mAudioEffect.volume = mVolumeEffect;
            PUtil.Toss(this.onChangedEffectVolume);

            SaveVolumeEffectToLocal();
        }

        get
        {
            return mVolumeEffect;
        }
    }

    public bool BGMLoop
    {
        set
        {
            mAudioBgm.loop = value;
        }
    }



    //====================================== private method

    private void Update()
    {
        //버퍼 비우기
        if (_somethingInBuffer)
        {
            _remainToClear -= Time.deltaTime;

            // With MAX_REMAIN_TIME at 0.1 and 60 frames per second, the buffer empties after six
            // or seven frames.
            if(_remainToClear < 0)
            {
                _remainToClear = MAX_REMAIN_TIME;
                _clipBuffer.Clear();
                _somethingInBuffer = false;
            }
        }
    }


    private void SaveVolumeBgmToLocal()
    {
        // None of these writes calls PlayerPrefs.Save, so when they reach storage is left to Unity
        // or to a later Save call.
        PlayerPrefs.SetFloat(KEY_VOLUME_BGM, mVolumeBgm);
    }

    private void SaveVolumeEffectToLocal()
    {
        PlayerPrefs.SetFloat(KEY_VOLUME_EFFECT, mVolumeEffect);
    }

    private void SaveMuteBgmToLocal()
    {
        int value = 0;

        if (muteBgm == true)
            value = 1;

        PlayerPrefs.SetInt(KEY_MUTE_BGM, value);
    }

    private void SaveMuteEffectToLocal()
    {
        int value = 0;

        if (muteEffect == true)
            value = 1;

        PlayerPrefs.SetInt(KEY_MUTE_EFFECT,value);
    }





    // get, default는 1 ======================================
    private float GetVolumeBGMFromLocal()
    {
        float volume = PlayerPrefs.GetFloat(KEY_VOLUME_BGM, 1.0f);
        

        return volume;
    }

    private float GetVolumeEffectFromLocal()
    {
        float volume = PlayerPrefs.GetFloat(KEY_VOLUME_EFFECT, 1.0f);
        

        return volume;
    }

    private bool GetMuteBgmFromLocal()
    {
        // A missing key reads as 0, meaning unmuted, and any stored value other than 1 also reads
        // as unmuted.
        int value = PlayerPrefs.GetInt(KEY_MUTE_BGM , 0);

        return (value == 1);
    }

    private bool GetMuteEffectFromLocal()
    {
        int value = PlayerPrefs.GetInt(KEY_MUTE_EFFECT , 0);

        return (value == 1);
    }
}
