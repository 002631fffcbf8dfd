/*
 * Plays music and effects through two AudioSources added to GameManager's object, loads clips from
 * the sounds bundle by SoundName, and sets the overall volume through AudioListener.
 */
using UnityEngine;

public class SoundManager
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new SoundManager();
            }
            return m_Instance;
        }
    }

    private AudioSource m_BGMSource;
    private AudioSource m_EffectSource;

    public void Init()
    {
        // Needs GameManager.Instance to exist; the looping source is for music and the second for
        // one-shot effects.
        m_BGMSource = GameManager.Instance.gameObject.AddComponent<AudioSource>();
        m_BGMSource.loop = true;
        m_EffectSource = GameManager.Instance.gameObject.AddComponent<AudioSource>();
        SetSoundVolume(1);
    }

    public void PlayBGM(SoundName Name)
    {
        m_BGMSource.clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, Name.ToString());
        m_BGMSource.Play();
    }

    public void PlayEffect(SoundName Name)
    {
        m_EffectSource.PlayOneShot(AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, Name.ToString()));
    }

    public void SetSoundVolume(float Volume)
    {
        // With sound off the volume is 0 whatever is passed; with sound on, SetSoundVolume(0.5f)
        // gives 0.5.
        AudioListener.volume = GameDataManager.IsSoundOn ? Volume : 0;
    }
}
