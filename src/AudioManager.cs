/*
 * Central audio player, reached by other code through a static instance. It holds separate
 * AudioSources for in-game music, menu music, win music, two looping gameplay effects (fire loop
 * and net fire) and one-shot effects. Music and sound on/off choices persist in PlayerPrefs as 0/1
 * ints, default on, and Awake applies them by enabling or disabling sources. Game-flow messages
 * switch between menu and in-game music. Fades run as coroutines started by name on unscaled time,
 * so they keep running when Time.timeScale is lowered. Each fade is stopped by the same string it
 * was started with.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake with no duplicate check, so the last AudioManager to wake is the one used.
	/// </summary>
	public static AudioManager instance;

	[SerializeField] AudioSource music;
	[SerializeField] AudioSource menuMusic;
	[SerializeField] AudioSource netOnFire;
	[SerializeField] AudioSource fireLoop;
	[SerializeField] AudioSource soundEffects;
	[SerializeField] AudioSource winMusic;

	//Sound Effects
	[SerializeField] AudioClip raquet;
	[SerializeField] AudioClip playerDeath;
	[SerializeField] AudioClip machineHit;
	[SerializeField] AudioClip machineShoot;
    [SerializeField] AudioClip machineRecharge;
    [SerializeField] AudioClip button;
	[SerializeField] AudioClip ballEvaporates;
    [SerializeField] AudioClip machineExplotion;
	[SerializeField] AudioClip swing;

	[SerializeField] AudioClip fire1;
	[SerializeField] AudioClip fire2;
	[SerializeField] AudioClip fire3;
    [SerializeField] AudioClip machineEnter;
    [SerializeField] AudioClip machineExitNormal;
    [SerializeField] AudioClip machineExitBroken;

    [SerializeField] AudioClip fireworksSound;

    /// <summary>
    /// Only a stored 1 reads as on; with no key yet it reads as on. The setter stores 1 for true
    /// and 0 for false.
    /// </summary>
    public bool musicSetting
    {
        get
        {
            if (PlayerPrefs.HasKey("MusicSetting"))
            {
                return PlayerPrefs.GetInt("MusicSetting") == 1;
            }
            else
            {
                return true;
            }
        }
        set
        {
            int intValue = 0;
            if (value)
            {
                intValue = 1;
            }
            PlayerPrefs.SetInt("MusicSetting", intValue);
        }
    }
    public bool soundSetting
    {
        get
        {
            if (PlayerPrefs.HasKey("SoundSetting"))
            {
                return PlayerPrefs.GetInt("SoundSetting") == 1;
            }
            else
            {
                return true;
            }
        }
        set
        {
            int intValue = 0;
            if (value)
            {
                intValue = 1;
            }
            PlayerPrefs.SetInt("SoundSetting", intValue);
        }
    }
    /// <summary>
    /// Settings are applied before listeners are registered; SetMusic(true) starts the delayed menu
    /// loop unless menu music is already playing.
    /// </summary>
    void Awake()
    {
        instance = this;

        SetMusic(musicSetting);
        SetSound(soundSetting);


        Messenger.AddListener("start game", OnStartGame);
        Messenger.AddListener<bool>("pause game", OnPauseGame);
        Messenger.AddListener<bool>("end game", OnEndGame);
    }

    /// <summary>
    /// Waits one frame, then switches to menu music: PlayIngameMusic(false) stops in-game music and
    /// plays the menu track at full volume.
    /// </summary>
    IEnumerator StartMusicLoop()
    {
        yield return null;
        PlayIngameMusic(false);
    }

    void OnStartGame()
    {
        PlayIngameMusic(true);
    }

    /// <summary>
    /// A win leaves music untouched here; only a loss stops the win music and returns to the menu
    /// track.
    /// </summary>
    void OnEndGame(bool winning)
    {
        if(!winning) {
            winMusic.Stop();
            PlayIngameMusic(false);
        }
    }

    public void PlayMenuMusic()
    {
        PlayIngameMusic(false);
    }

    /// <summary>
    /// The flag is inverted. Pausing calls PauseMusic(false), which fades game audio out and menu
    /// music in; unpausing reverses it.
    /// </summary>
    void OnPauseGame(bool shouldPause)
    {
        PauseMusic(!shouldPause);
    }


    #region Sound Effects

    /// <summary>
    /// All effects play through the one soundEffects source with PlayOneShot, so they overlap
    /// rather than cut each other off. They all go silent when SetSound(false) disables that
    /// source.
    /// </summary>
    public void RacketSound()
	{
		soundEffects.PlayOneShot(raquet);
	}

	public void MachineHitSound()
	{
		soundEffects.PlayOneShot(machineHit);
	}

	public void MachineHitShoot()
	{
		soundEffects.PlayOneShot(machineShoot);
	}

	public void ButtonSound()
	{
		soundEffects.PlayOneShot(button);
	}


	public void BallEvaporateSound()
	{
		soundEffects.PlayOneShot(ballEvaporates);
	}

	public void MachineExplotionSound()
	{
		soundEffects.PlayOneShot(machineExplotion);
	}

    public void MachineEnter()
    {
        soundEffects.PlayOneShot(machineEnter);
    }

    public void MachineExitNormal()
    {
        soundEffects.PlayOneShot(machineExitNormal);
    }

    public void MachineExitBroken()
    {
        soundEffects.PlayOneShot(machineExitBroken);
    }

    public void SwingSound()
	{
		soundEffects.PlayOneShot(swing);
	}

	public void PlayerDeathSound()
	{

		soundEffects.PlayOneShot(playerDeath);
	}

	public void MachineRechargeSound()
	{
		soundEffects.PlayOneShot(machineRecharge);
	}

    public void FireworksSoundSound()
    {
        soundEffects.PlayOneShot(fireworksSound);
    }


    #endregion

    /// <summary>
    /// Compares by clip name, so a clip with the same name as the current one is ignored even if it
    /// is a different asset. Both clip and music.clip must be non-null, or the name lookup throws.
    /// </summary>
    public void SetMusic(AudioClip clip)
    {
        if (clip.name == music.clip.name)
        {
            return;
        }
        music.Stop();
        music.clip = clip;
        music.Play();
    }

    #region Sounds over Gameplay
    /// <summary>
    /// i selects the looping fire clip: 0 stops, 1 and 2 pick fire1 and fire2, and any other value
    /// (say -1 or 5) plays fire3.
    /// </summary>
    public void FireSounds(int i)
	{
		switch (i) {
		case 0: // stop sound
			fireLoop.Stop();
			break;
		case 1:
			fireLoop.clip = fire1;
			fireLoop.Play();
			break;
		case 2:
			fireLoop.clip = fire2;
			fireLoop.Play();
			break;
		default:
			fireLoop.clip = fire3;
			fireLoop.Play();
			break;
		}
	}

	/// <summary>
	/// Turning on stops a fade-out still running and resets volume to 1 because a previous
	/// fade-out leaves it at 0.
	/// </summary>
	public void NetOnFireSounds(bool isOn)
	{
		if (isOn) {
			StopCoroutine("FadeOutNetFire");
			netOnFire.volume = 1;
			netOnFire.Play();
		} else {
			// Started by name so that NetOnFireSounds(true) can stop it by the same name. Over 0.5
			// s it ramps the volume to 0 and then stops the source.
			StartCoroutine("FadeOutNetFire", 0.5f);
		}
	}


    #endregion

    #region Control
    /// <summary>
    /// Sources are enabled and the loop started only when menu music isn't already playing. A
    /// repeated SetMusic(true) during menu playback only re-saves the setting. Turning off disables
    /// both music sources.
    /// </summary>
    public void SetMusic(bool active)
    {
        musicSetting = active;

        if (active && !menuMusic.isPlaying)
        {
            music.enabled = true;
            menuMusic.enabled = true;
            StartCoroutine("StartMusicLoop");
        }
        else if (!active)
        {
            music.enabled = false;
            menuMusic.enabled = false;
        }
    }

    /// <summary>
    /// Affects the gameplay effect sources only; music, menu music and win music sources are left
    /// as they are.
    /// </summary>
    public void SetSound(bool active)
    {
        soundSetting = active;

        netOnFire.enabled = active;
        fireLoop.enabled = active;
        soundEffects.enabled = active;
    }

    /// <summary>
    /// All six fades are stopped first, so an opposite fade never keeps running on the same source.
    /// Resume: effects in over 0.5 s, music in over 0.2 s, menu out over 0.5 s. Pause: effects out
    /// over 0.3 s, music out over 0.5 s, menu in over 0.7 s.
    /// </summary>
    public void PauseMusic(bool active)
	{
		StopCoroutine("FadeInSounds");
		StopCoroutine("FadeOutSounds");
		StopCoroutine("FadeInMusic");
        StopCoroutine("FadeOutMusic");
        StopCoroutine("FadeInMenu");
        StopCoroutine("FadeOutMenu");

        if (active)
		{
            StartCoroutine("FadeInSounds", 0.5f);
            StartCoroutine("FadeInMusic", 0.2f);
            StartCoroutine("FadeOutMenu", 0.5f);
        }
        else {
            StartCoroutine("FadeOutSounds", 0.3f);
            StartCoroutine("FadeOutMusic", 0.5f);
            StartCoroutine("FadeInMenu", 0.7f);
        }
	}

    /// <summary>
    /// Switching to in-game resets net fire, fire loop and music volumes to 1 because an earlier
    /// pause fade may have left them at 0.
    /// </summary>
    public void PlayIngameMusic(bool active)
	{
        if (active)
        {
            menuMusic.Stop();
            netOnFire.volume = 1;
            fireLoop.volume = 1;
            music.volume = 1;
            music.Play();
        }
        else
        {
            music.Stop();
            menuMusic.volume = 1;
            menuMusic.Play();
        }
	}

	/// <summary>
	/// Volume follows elapsed unscaled time linearly: with seconds 0.5, after 0.1 s it is 1 - 0.2 =
	/// 0.8. The last step can overshoot below 0, which Unity clamps, so volume is set to exactly 0
	/// before pausing.
	/// </summary>
	IEnumerator FadeOutMusic(float seconds)
	{
		float time = 0;
        while (time < seconds)
        {
            time += Time.unscaledDeltaTime;
            music.volume = 1-(time / seconds);
            yield return null;
        }
        music.volume = 0;
        music.Pause();

	}

	IEnumerator FadeInMusic(float seconds)
	{
		music.Play();
		float time = 0;
        while (time < seconds)
        {
			time += Time.unscaledDeltaTime;
            music.volume = (time / seconds);
            yield return null;
        }
        music.volume = 1;
    }

	IEnumerator FadeInSounds(float seconds)
	{
		float time = 0;
		while (time < seconds)
		{
			time += Time.unscaledDeltaTime;
			netOnFire.volume = (time / seconds);
			fireLoop.volume = (time / seconds);
			yield return null;
		}
		netOnFire.volume = 1;
		fireLoop.volume = 1;
	}

	IEnumerator FadeOutSounds(float seconds)
	{
		float time = 0;
		while (time < seconds)
		{
			time += Time.unscaledDeltaTime;
			fireLoop.volume = 1-(time / seconds);
			netOnFire.volume = 1-(time / seconds);
			yield return null;
		}
		fireLoop.volume = 0;
		netOnFire.volume = 0;
	}

    IEnumerator FadeOutMenu(float seconds)
    {
        float time = 0;
        while (time < seconds)
        {
            time += Time.unscaledDeltaTime;
			menuMusic.volume = 1-(time / seconds);
            yield return null;
        }
		menuMusic.volume = 0;
		menuMusic.Pause();
    }
    IEnumerator FadeInMenu(float seconds)
    {
		menuMusic.Play();
        float time = 0;
        while (time < seconds)
        {
            time += Time.unscaledDeltaTime;
			menuMusic.volume = (time / seconds);
            yield return null;
        }
		menuMusic.volume = 1;
    }

    /// <summary>
    /// Same ramp as the other fades, but it ends with Stop instead of Pause, so the next
    /// NetOnFireSounds(true) plays the clip from its start.
    /// </summary>
    IEnumerator FadeOutNetFire(float seconds)
    {
        float time = 0;
        while (time < seconds)
        {
            time += Time.unscaledDeltaTime;
            netOnFire.volume = 1-(time / seconds);
            yield return null;
        }
        netOnFire.volume = 0;
        netOnFire.Stop();
    }
    #endregion

    public void StopMusic()
	{
		music.Stop();
	}

	/// <summary>
	/// Music is paused, not stopped, while the win track plays; StopWinMusic stops the win track
	/// and calls Play on music again.
	/// </summary>
	public void PlayWinMusic()
	{
		music.Pause();
		winMusic.Play ();
	}

	public void StopWinMusic()
	{
		winMusic.Stop ();
		music.Play ();
	}
}
