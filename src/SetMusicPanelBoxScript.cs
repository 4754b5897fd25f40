/*
 * Settings panel that ties a music slider and a sound slider to three scene AudioSources found by
 * name, with the sound slider driving both SoundAudio and SoundSystemAudio. Start restores both
 * volumes from PlayerPrefs, and the mute buttons and sliders keep sources and sliders in step.
 * Closing the panel saves the volumes and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetMusicPanelBoxScript : MonoBehaviour
{

    public Slider musicSlider;
    public Slider soundSlider;

    public Sprite[] loadTexture;
    public Image musicBtnObj;
    public Image soundBtnObj;
    private AudioSource mySoundAudioClip;
    private AudioSource myMusicAudioClip;
    private AudioSource soundSystemAudioClip;
    public Toggle fangyanToggle;
    public Toggle putonghuaToggle;

    // Use this for initialization
    void Start()
    {
        myMusicAudioClip = GameObject.Find("MusicAudio").GetComponent<AudioSource>();
        mySoundAudioClip = GameObject.Find("SoundAudio").GetComponent<AudioSource>();
        soundSystemAudioClip = GameObject.Find("SoundSystemAudio").GetComponent<AudioSource>();
        // GetFloat returns 0 for a missing key, so on first run both volumes start at 0.
        float musicVolume = PlayerPrefs.GetFloat("musicVolume");
        float soundVolume = PlayerPrefs.GetFloat("soundVolume");
        // The sliders are set before the listeners are added, so this does not call silderChange.
        soundSlider.value = soundVolume;
        musicSlider.value = musicVolume;

        myMusicAudioClip.volume = musicVolume;
        mySoundAudioClip.volume = soundVolume;
        soundSystemAudioClip.volume = soundVolume;
        // Both listeners ignore the new value and copy both sliders onto the sources.
        soundSlider.onValueChanged.AddListener((float a) =>
        {
            silderChange();
        });

        musicSlider.onValueChanged.AddListener((float a) =>
        {
            silderChange();
        });
    }

    public void silderChange()
    {
        myMusicAudioClip.volume = musicSlider.value;
        mySoundAudioClip.volume = soundSlider.value;
        soundSystemAudioClip.volume = soundSlider.value;
    }

    public void showOrHidePanel()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void OnClickClosePanel()
    {
        // soundSystemAudioClip is not saved on its own; it is set from the same slider as
        // mySoundAudioClip.
        PlayerPrefs.SetFloat("musicVolume", myMusicAudioClip.volume);
        PlayerPrefs.SetFloat("soundVolume", mySoundAudioClip.volume);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 音乐按钮
    /// </summary>
    public void OnClickMusicButton()
    {
        // Setting musicSlider.value also fires its listener, which reapplies the same volume.
        // loadTexture[0] goes with muted music and [1] with 0.5; [2] and [3] do the same for
        // sound.
        if (myMusicAudioClip.volume != 0)
        {
            musicBtnObj.sprite = loadTexture[0];
            myMusicAudioClip.volume = 0;
            musicSlider.value = 0;
        }
        else
        {
            musicBtnObj.sprite = loadTexture[1];
            myMusicAudioClip.volume = 0.5f;
            musicSlider.value = 0.5f;
        }
    }

    /// <summary>
    /// 音效按钮
    /// </summary>
    public void OnClickSoundButton()
    {
        if (mySoundAudioClip.volume != 0)
        {
            soundBtnObj.sprite = loadTexture[2];
            mySoundAudioClip.volume = 0;
            soundSlider.value = 0;
        }
        else
        {
            soundBtnObj.sprite = loadTexture[3];
            mySoundAudioClip.volume = 0.5f;
            soundSlider.value = 0.5f;
        }
    }
}
