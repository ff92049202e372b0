/*
 * Holds the sound-effect clip sets and mixer-based volume switches. The sfx and music flags are
 * saved to PlayerPrefs and fade exposed AudioMixer parameters through DOTween over 0.3 s. Start
 * restores the saved flags, defaulting to on. Update keeps the object at the main camera. PlaySfx
 * plays through a single AudioSource, and GetRandomClip and GetKillClip pick random clips from the
 * arrays.
 */
using UnityEngine;
using UnityEngine.Audio;

using DG.Tweening;

public class SoundController : MonoBehaviour {
	
	public AudioClip[] hitClips;
	public AudioClip[] specialClips;
	public AudioClip[] swingClips;
	public AudioClip[] killMaleClips;
	public AudioClip[] killFemaleClips;
	public AudioClip[] rewardClips;
    

    public AudioMixer masterMixer;

    private bool m_sfxVolume = true;
    public bool SfxVolume {
        get {
            return m_sfxVolume;
        }
        set {
            m_sfxVolume = value;
            // The setter both saves and applies the flag, so LoadVolumeStates writes the loaded
            // value back to PlayerPrefs as it restores it.
            PlayerPrefs.SetInt("sfxVolume", (m_sfxVolume) ? 1 : 0);
            TurnSfxVolume(m_sfxVolume);
        }
    }

    private bool m_musicVolume = true;
    public bool MusicVolume {
        get {
            return m_musicVolume;
        }
        set {
            m_musicVolume = value;
            PlayerPrefs.SetInt("musicVolume", (m_musicVolume) ? 1 : 0);
            TurnMusicVolume(m_musicVolume);
        }
    }
    public AudioSource sfxSource;

	void Awake() {
		sfxSource = GetComponent<AudioSource> ();
	}

    private void Start() {
        LoadVolumeStates();
    }

    void LoadVolumeStates() {

        if (PlayerPrefs.HasKey("sfxVolume")) {
            SfxVolume = (PlayerPrefs.GetInt("sfxVolume") == 0) ? false : true;
        }
        else {
            SfxVolume = true;
        }

        if (PlayerPrefs.HasKey("musicVolume")) {
            MusicVolume = (PlayerPrefs.GetInt("musicVolume") == 0) ? false : true;
        }
        else {
            MusicVolume = true;
        }
    }

    void Update() {
        transform.position = Camera.main.transform.position;
    }

    void TurnSfxVolume(bool on) {
        // Mixer values are in decibels: -3 dB when on, and -80 dB, the mixer's floor, when off.
        float sfxVolume = (on) ? -3 : -80;
        masterMixer.DOSetFloat("sfxVolume", sfxVolume, 0.3f);
    }

    public void TurnMusicVolume(bool on) {
        // Music uses -5 dB when on and -100 dB when off.
        float musicVolume = (on) ? -5 : -100;
        masterMixer.DOSetFloat("musicVolume", musicVolume, 0.3f);
    }

	public void PlaySfx (AudioClip clip) {
		// With one shared source, starting a new clip stops whatever was playing.
		sfxSource.clip = clip;
		sfxSource.Play ();
	}

	public AudioClip GetRandomClip(ClipType type) {
		AudioClip clip = null;
		int index = 0;
		// Clip types other than these four return null, and each array used needs at least one
		// clip.
		switch (type) {
		case ClipType.Hit :
			// The int overload of Random.Range excludes the upper bound, so the index stays within
			// 0 to Length-1.
			index = Random.Range(0,hitClips.Length);
			clip = hitClips[index];
			break;
		case ClipType.Special :
			index = Random.Range(0,specialClips.Length);
			clip = specialClips[index];
			break;
		case ClipType.Reward :
			index = Random.Range(0,rewardClips.Length);
			clip = rewardClips[index];
			break;
		case ClipType.Swing :
			index = Random.Range(0,swingClips.Length);
			clip = swingClips[index];
			break;
		}

		return clip;
	}


	public AudioClip GetKillClip(bool male) {

        AudioClip clip = null;
        int index = 0;
        if (male) {
            index = Random.Range(0, killMaleClips.Length);
            clip = killMaleClips[index];
        }
        else {
            index = Random.Range(0, killFemaleClips.Length);
            clip = killFemaleClips[index];
        }

        return clip;
    }
}
