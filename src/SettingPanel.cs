/*
 * Settings panel that keeps sound on/off and volume in PlayerPrefs and mirrors them to the toggle,
 * slider, label and AudioListener.volume. Both properties read straight from PlayerPrefs; their
 * setters update the controls and the listener, and write to storage unless dontSave is on. Open
 * it through Activate, which runs the one-time setup, replays the saved values through the setters
 * without saving, fills the version text and resets the scroll position.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{
    public GameObject myGameObject;

    public Text versionText;

    public Text soundVolumeAmountText;
    public Toggle soundEnabledToggle;
    public Slider soundVolumeSlider;

    public string soundVolumeFormat;
    public string versionFormat;

    public RectTransform contentTransform;

    private Vector2 contentDefaultPosition;

    private bool initialized = false;

    private bool dontSave;

    public bool SoundEnabled
    {
        get
        {
            return PlayerPrefs.GetInt("_sound", 1) == 1;
        }
        set
        {
            soundEnabledToggle.isOn = value;
            // Switching sound off mutes the listener but keeps the stored volume, which is
            // restored when it is switched back on.
            AudioListener.volume = value ? SoundVolume : 0f;
            if(!dontSave)
            {
                PlayerPrefs.SetInt("_sound", value ? 1 : 0);
            }
        }
    }
    public float SoundVolume
    {
        get
        {
            return PlayerPrefs.GetFloat("_soundv", 1f);
        }
        set
        {
            soundVolumeSlider.value = AudioListener.volume = value;
            // The label shows a whole percentage, e.g. 0.456 becomes 46 via soundVolumeFormat.
            soundVolumeAmountText.text = string.Format(soundVolumeFormat, Mathf.RoundToInt(value * 100f));
            if (!dontSave)
            {
                PlayerPrefs.SetFloat("_soundv", value);
            }
        }
    }

    void Start()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;

        contentDefaultPosition = contentTransform.anchoredPosition;
    }
    public void Deactivate()
    {
        myGameObject.SetActive(false);
    }
    public void Activate()
    {
        // Activate can run before Unity calls Start, so setup is done here; the flag stops the
        // default position being captured again.
        if (!initialized) Start();

        dontSave = true;
        // Volume goes first because its setter writes the listener directly; the SoundEnabled
        // setter then mutes it again if sound is off.
        SoundVolume = SoundVolume;
        SoundEnabled = SoundEnabled;
        dontSave = false;

        versionText.text = string.Format(versionFormat, Application.version);

        contentTransform.anchoredPosition = contentDefaultPosition;

        myGameObject.SetActive(true);

    }
    public void CloseButton_Click()
    {
        Deactivate();
    }
    public void SoundVolume_Changed()
    {
        SoundVolume = soundVolumeSlider.value;
        // Moving the slider also turns sound back on.
        SoundEnabled = true;
    }
    public void SoundEnabledToggle_Click()
    {
        SoundEnabled = soundEnabledToggle.isOn;
    }
    public void ContactUsButton_Click()
    {
        Application.OpenURL(string.Format("mailto:{0}?subject={1}", GeneralSettings.Instance.SupportEmail, System.Uri.EscapeDataString(GeneralSettings.Instance.ContactEmailSubject)));
    }
    public void CreditsButton_Click()
    {
        UIManager.instance.credits.Activate();
    }
}
