/*
 * Settings panel that switches music and sound through AudioManager and toggles a win collider. A
 * slash icon is visible whenever its option is off.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {

    [SerializeField]
    private GameObject musicSettingSlash;
    [SerializeField]
    private GameObject soundSettingSlash;
    [SerializeField]
    private GameObject winCollider;
    [SerializeField]
    private GameObject winColliderSlash;

    /// <summary>
    /// Each time the panel opens, it reapplies the stored audio settings so the slash icons match
    /// them, and it records the click.
    /// </summary>
    void OnEnable() {
        Messenger.Broadcast<string>("UI:click", "settings");
        SetMusic(AudioManager.instance.musicSetting);
        SetSound(AudioManager.instance.soundSetting);
    }

    public void ToggleMusic() {
        bool active = !AudioManager.instance.musicSetting;
        SetMusic(active);
    }

    public void ToggleSound() {
        bool active = !AudioManager.instance.soundSetting;
        SetSound(active);
    }

    private void SetMusic(bool active) {
        AudioManager.instance.SetMusic(active);
        musicSettingSlash.SetActive(!active);
    }

    private void SetSound(bool active) {
        AudioManager.instance.SetSound(active);
        soundSettingSlash.SetActive(!active);
    }

    /// <summary>
    /// The slash takes the collider's old state, so it is visible exactly when the collider has
    /// just been turned off.
    /// </summary>
    public void ToggleWinning() {
        bool active = winCollider.activeSelf;
        winCollider.SetActive(!active);
        winColliderSlash.SetActive(active);
    }
}
