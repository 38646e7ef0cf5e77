using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent sound singleton kept across scenes. Music, voices, effects and the looping car,
/// horn and siren sounds each play on their own AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum musicType
	{
		MAIN_MENU,
		MyOwn
	}

	static SoundManager _instance;

	public AudioSource musicSource;
	public AudioSource driverSource;
	public AudioSource passengerSource;
	public AudioSource environmentSource;
	public AudioSource effectsSource;
	public AudioSource carSource;
	public AudioSource hornSource;
	public AudioSource sirenSource;

	public AudioClip menuMusic;
	/// <summary>
	/// One track per cassette, in the order of StoreDB.cassettes.
	/// </summary>
	public AudioClip[] music;
	[HideInInspector]
	public List<AudioClip> availableMusic = new List<AudioClip>();

	public AudioClip[] driverSounds;
	public AudioClip[] passengerSounds;
	public AudioClip[] environmentSounds;
	public AudioClip[] carSounds;

	public AudioClip coinSound;
	public AudioClip levelUpSound;
	public AudioClip policeSound;
	public AudioClip ambulanceSound;
	public AudioClip sirenSound;

	[HideInInspector]
	public musicType currentMusic;

	Dictionary<string, AudioClip> driverAudios = new Dictionary<string, AudioClip>();
	Dictionary<string, AudioClip> passengerAudios = new Dictionary<string, AudioClip>();
	Dictionary<string, AudioClip> environmentAudios = new Dictionary<string, AudioClip>();

	// Voice lines wait here so that they are heard one after another.
	Queue<KeyValuePair<AudioSource, AudioClip>> soundQueue = new Queue<KeyValuePair<AudioSource, AudioClip>>();
	float queueFreeTime;

	List<AudioSource> pausedSources = new List<AudioSource>();

	public static SoundManager instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}
			return _instance;
		}
	}

	/// <summary>
	/// True while the car, horn or siren sound is playing, so that a pause can stop them.
	/// </summary>
	public bool playingSpecialSoundsState
	{
		get { return carSource.isPlaying || hornSource.isPlaying || sirenSource.isPlaying; }
	}

	void Awake()
	{
		if (!_instance || _instance == this)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	/// <summary>
	/// Cassettes whose "music{n}islocked" is 0 can be played in the game; a missing key reads as
	/// locked.
	/// </summary>
	void Start()
	{
		availableMusic.Clear();
		for (int i = 0; i < music.Length; i++)
		{
			if (PlayerPrefs.GetInt("music" + i + "islocked", 1) == 0)
			{
				availableMusic.Add(music[i]);
			}
		}
	}

	void Update()
	{
		PlayQueue();
	}

	#region Music
	public void PlayMenuMusic()
	{
		currentMusic = musicType.MAIN_MENU;
		PlayOn(musicSource, menuMusic, true);
	}

	public void PlayMusic(int index)
	{
		currentMusic = musicType.MyOwn;
		PlayOn(musicSource, music[index], true);
	}

	/// <summary>
	/// Picks one of the player's cassettes; with more than one, never the track already playing.
	/// </summary>
	public void PlayRandomMusic()
	{
		if (availableMusic.Count == 0)
			return;

		int index = Random.Range(0, availableMusic.Count);
		if (availableMusic.Count > 1 && availableMusic[index] == musicSource.clip)
		{
			index = (index + 1) % availableMusic.Count;
		}

		currentMusic = musicType.MyOwn;
		PlayOn(musicSource, availableMusic[index], true);
	}
	#endregion

	#region Voices
	public void SetupDriverAudios()
	{
		driverAudios = ByName(driverSounds);
	}

	public void SetupPassengerAudios()
	{
		passengerAudios = ByName(passengerSounds);
	}

	public void SetupEnvironmentAudios()
	{
		environmentAudios = ByName(environmentSounds);
	}

	/// <summary>
	/// Queued after the voice lines already waiting.
	/// </summary>
	public void PlayDriverSound(string name)
	{
		AudioClip clip;
		if (driverAudios.TryGetValue(name, out clip))
		{
			Enqueue(driverSource, clip);
		}
	}

	/// <summary>
	/// Stops the driver and drops every voice line still waiting.
	/// </summary>
	public void StopDriverSound()
	{
		EmptyQueue();
		driverSource.Stop();
		queueFreeTime = 0f;
	}

	public void PlayPassengerSound(string name)
	{
		PlayPassengerSound(name, false);
	}

	/// <summary>
	/// With inQueue the line waits its turn behind the driver's; otherwise it is heard at once.
	/// </summary>
	public void PlayPassengerSound(string name, bool inQueue)
	{
		AudioClip clip;
		if (passengerAudios.TryGetValue(name, out clip))
		{
			if (inQueue)
				Enqueue(passengerSource, clip);
			else
				PlayOn(passengerSource, clip, false);
		}
	}

	public void EmptyQueue()
	{
		soundQueue.Clear();
	}

	public void PlayStoreDriverSound(AudioClip clip)
	{
		PlayOn(driverSource, clip, false);
	}

	public void StopStoreDriverSound()
	{
		driverSource.Stop();
	}
	#endregion

	#region Effects
	public void PlayEnvironmentSound(string name, bool loop)
	{
		AudioClip clip;
		if (environmentAudios.TryGetValue(name, out clip))
		{
			PlayOn(environmentSource, clip, loop);
		}
	}

	public void PlayCoinSound()
	{
		PlayOn(effectsSource, coinSound, false);
	}

	public void PlayLevelUpSound()
	{
		PlayOn(effectsSource, levelUpSound, false);
	}

	public void PlayPoliceSound()
	{
		PlayOn(effectsSource, policeSound, false);
	}

	public void PlayAmbulanceSound()
	{
		PlayOn(effectsSource, ambulanceSound, false);
	}
	#endregion

	#region Car, horn and siren
	/// <summary>
	/// sound indexes carSounds: the engine of a normal, crashed or broken car.
	/// </summary>
	public void PlayCarSound(int sound, float volume)
	{
		carSource.volume = volume;
		PlayOn(carSource, carSounds[sound], true);
	}

	public void StopCarSound()
	{
		carSource.Stop();
	}

	/// <summary>
	/// hornIndex indexes StoreDB.horns. The game holds the horn with loop; the store plays it once.
	/// </summary>
	public void PlayHornSound(int hornIndex, bool loop)
	{
		PlayOn(hornSource, MainStatic.instance.storeDB.horns[hornIndex].sound, loop);
	}

	/// <summary>
	/// The horn is found by its StoreDB name, as saved in "activehorn".
	/// </summary>
	public void PlayHornSound(string hornName, bool loop)
	{
		for (int i = 0; i < MainStatic.instance.storeDB.horns.Length; i++)
		{
			if (MainStatic.instance.storeDB.horns[i].name == hornName)
			{
				PlayHornSound(i, loop);
				return;
			}
		}
	}

	public void StopHornSound()
	{
		hornSource.Stop();
	}

	public void PlayRescueVehicleSiren()
	{
		sirenSource.volume = 1f;
		PlayOn(sirenSource, sirenSound, true);
	}

	public void SetRescueVehicleSirenVolume(float volume)
	{
		sirenSource.volume = volume;
	}

	public void StopRescueVehicleSiren()
	{
		sirenSource.Stop();
	}

	/// <summary>
	/// Pauses the car, horn and siren sounds that are playing; ResumeSpecialSounds resumes just
	/// those.
	/// </summary>
	public void PauseSpecialSounds()
	{
		pausedSources.Clear();
		AudioSource[] sources = { carSource, hornSource, sirenSource };
		for (int i = 0; i < sources.Length; i++)
		{
			if (sources[i].isPlaying)
			{
				sources[i].Pause();
				pausedSources.Add(sources[i]);
			}
		}
	}

	public void ResumeSpecialSounds()
	{
		for (int i = 0; i < pausedSources.Count; i++)
		{
			pausedSources[i].UnPause();
		}
		pausedSources.Clear();
	}
	#endregion

	void PlayOn(AudioSource source, AudioClip clip, bool loop)
	{
		source.clip = clip;
		source.loop = loop;
		source.Play();
	}

	void Enqueue(AudioSource source, AudioClip clip)
	{
		soundQueue.Enqueue(new KeyValuePair<AudioSource, AudioClip>(source, clip));
		PlayQueue();
	}

	/// <summary>
	/// The next line starts once the previous one has had its clip's length.
	/// </summary>
	void PlayQueue()
	{
		if (soundQueue.Count == 0 || Time.time < queueFreeTime)
			return;

		KeyValuePair<AudioSource, AudioClip> next = soundQueue.Dequeue();
		PlayOn(next.Key, next.Value, false);
		queueFreeTime = Time.time + next.Value.length;
	}

	static Dictionary<string, AudioClip> ByName(AudioClip[] clips)
	{
		Dictionary<string, AudioClip> audios = new Dictionary<string, AudioClip>();
		for (int i = 0; i < clips.Length; i++)
		{
			audios[clips[i].name] = clips[i];
		}
		return audios;
	}
}
