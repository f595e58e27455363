/*
 * Wraps one AudioSource on its own GameObject as an effect player that follows PSoundManager's
 * effect mute and volume. Get builds the object under a parent and calls Init. Init adds the
 * source, copies the manager's current settings and subscribes to its change callbacks, and
 * OnDestroy unsubscribes. PSoundManager.ins must exist before Init runs, and the properties and
 * play methods need Init to have run first.
 */
using UnityEngine;


public class PSoundBox : MonoBehaviour
{
    AudioSource mAudioSource;


    //=============================== property
    public float pitch
    {
        get { return mAudioSource.pitch; }
        set { mAudioSource.pitch = value; }
    }

    public bool loop
    {
        get { return mAudioSource.loop; }
        set { mAudioSource.loop = value; }
    }

    public AudioClip clip
    {
        set { mAudioSource.clip = value; }
    }
    

    //============================== static method
    public static PSoundBox Get(Transform _parent)
    {
        GameObject go = new GameObject("PSoundBox");
        go.transform.SetParent(_parent);
        
        PSoundBox soundBox = go.AddComponent<PSoundBox>();
        soundBox.Init();

        return soundBox;
    }


    //================================ method

    public void Init()
    {
        mAudioSource = gameObject.AddComponent<AudioSource>();

        mAudioSource.playOnAwake = false;
        mAudioSource.loop = false;
        mAudioSource.mute = PSoundManager.ins.muteEffect;
        mAudioSource.volume = PSoundManager.ins.volumeEffect;

        PSoundManager.ins.onChangedMute += OnChangedMute;   //음소거 값 변경에따라 변동가능하도록.
        PSoundManager.ins.onChangedEffectVolume += OnChangedVolume; //볼륨 변화에 따라서도 변경할 수 있도록
    }

    private void OnDestroy()
    {
        if (PSoundManager.ins != null)
        {
            PSoundManager.ins.onChangedMute -= OnChangedMute;
            PSoundManager.ins.onChangedEffectVolume -= OnChangedVolume;
        }
    }

    void OnChangedMute()
    {
        // onChangedMute also fires for BGM mute changes; re-reading muteEffect then leaves the
        // source as it was.
        mAudioSource.mute = PSoundManager.ins.muteEffect;
    }

    void OnChangedVolume()
    {
        mAudioSource.volume = PSoundManager.ins.volumeEffect;
    }
    
    public void Play()
    {
        mAudioSource.Play();
    }

    public void Stop()
    {
        mAudioSource.Stop();
    }

    public void PlayOneShot(AudioClip clip)
    {
        mAudioSource.PlayOneShot(clip);
    }

    public void PlayLoop(AudioClip _clip)
    {
        // loop stays true after StopLoop, so a later Play on the same box repeats the clip.
        mAudioSource.clip = _clip;
        mAudioSource.loop = true;
        mAudioSource.Play();
    }

    public void StopLoop()
    {
        mAudioSource.Stop();
    }

}
