using System.Collections;
using UnityEngine;

/// <summary>
/// One object kept across scenes; each sound plays only while sound is on (PlayerPrefs "sound" is 0).
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    private AudioSource _audio;

    public static SoundManager getInstance()
    {
        if (_instance == null)
        {
            GameObject GO = new GameObject();
            GO.name = typeof(SoundManager).ToString();
            _instance = GO.AddComponent<SoundManager>();
            _instance._audio = GO.AddComponent<AudioSource>();
            DontDestroyOnLoad(GO);
        }
        return _instance;
    }

    private AudioClip PlaySound(string name)
    {
        if (PlayerPrefs.GetInt("sound") != 0)
        {
            return null;
        }
        _audio.clip = Resources.Load<AudioClip>("Sounds/" + name);
        _audio.Play();
        return _audio.clip;
    }

    public void playSoundTapBall()
    {
        PlaySound("tap");
    }

    public void playSoundSwishCoin()
    {
        PlaySound("swish");
    }

    public void playSoundCollectCoin()
    {
        PlaySound("coin");
    }

    public void playSoundTiengVo()
    {
        PlaySound("hit");
    }

    public void playSoundLose()
    {
        PlaySound("lose");
    }

    public void StopAllSoundEnd()
    {
        _audio.Stop();
    }

    public IEnumerator playSoundWhistle2()
    {
        AudioClip clip = PlaySound("whistle");
        if (clip != null)
        {
            yield return new WaitForSecondsRealtime(clip.length);
        }
    }
}
