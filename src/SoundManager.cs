using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
	//keys for audio setting storage
	const string keyEnableSound = "KeyEnableSound";
	const string keyEnableMusic = "KeyEnableMusic";
	const string keyEnableVibrate = "KeyEnableVibrate";
	//Make available from others with SoundManager.Instance
	private static SoundManager instance = null;
	//Reference to Unity Source audio hod all short sound clips
	public List<AudioSource> shortSources;
	//Reference to Unity Source audio need to repeat
	public AudioSource musicSource;
	///Random pitch adjustment range.
	public float lowPitchRange = .95f;
	public float highPitchRange = 1.05f;

	//short sound clip
	public AudioClip audioClick;
	public AudioClip audioMail;
	public AudioClip audioJoinRoom;
	public AudioClip audioLeaveRoom;
	public AudioClip audioEatFish;
	public AudioClip audioChangeGun;
	public List<AudioClip> audioGunFire;

	//enble disable sound music
	bool onMusic = true;
	bool onSound = true;

	void Awake()
	{

		//check if thre is not another SoundManager object in the game
		if (instance == null)
		{
			instance = this;
		}
		//if there is oter sound manager object destroy it out so that a only one exist on the game at a time
		else if (instance != this)
		{

			Destroy(gameObject);
		}
		//Sets this to not be destroyed when scene change load new scene. to keep this instance
		DontDestroyOnLoad(gameObject);

		//neu ton tai key 
		if (PlayerPrefs.HasKey(keyEnableSound))
		{
			OnSound = PlayerPrefs.GetInt(keyEnableSound) == 1;
		}
		else
		{
			OnSound = true;
			PlayerPrefs.SetInt(keyEnableSound, 1);
		}
		if (PlayerPrefs.HasKey(keyEnableMusic))
		{
			OnMusic = PlayerPrefs.GetInt(keyEnableMusic) == 1;
		}
		else
		{
			OnMusic = true;
			PlayerPrefs.SetInt(keyEnableMusic, 1);
		}
		musicSource.volume = 0.3f;
	}
	public List<AudioClip> audioMusicBackgrounds;
	void Update()
	{
		if (OnMusic && !musicSource.isPlaying)
		{
			musicSource.clip = audioMusicBackgrounds[Random.Range(0, audioMusicBackgrounds.Count)];
			musicSource.Play();
			musicSource.volume = 0.3f;
		}
	}
	public void PlayerFire(int idGun)
	{
		PlaySingle(audioGunFire[idGun]);
	}
	public void EatFish()
	{
		PlaySingle(audioEatFish);
	}
	public void PlayerChangeGun()
	{
		PlaySingle(audioChangeGun);
	}
	public static SoundManager Instance
	{
		get
		{
			if (instance != null)
			{
				return instance;
			}
			return new SoundManager();
		}
		set
		{
			instance = value;
		}
	}
	public void PlayClick()
	{
		PlaySingle(audioClick);
	}
	public void BtnClick()
	{
		PlaySingle(audioClick);
	}
	public void PlaySingle(AudioClip clip)
	{
		//make sur too mush sound play a time can cause some lag issue
		if (PlayerPrefs.GetInt(keyEnableSound) == 1)
		{
			//check and find first availabe source betwin the list
			foreach (AudioSource source in shortSources)
			{
				//if  this source avaible play
				if (!source.isPlaying)
				{
					source.clip = clip;
					source.Play();
					return;
				}
			}
		}
		Debug.Log("audio sourd busy");
	}
	public void StopSingle(int sourceId)
	{
		if (PlayerPrefs.GetInt(keyEnableSound) == 1)
		{
			shortSources[sourceId].Stop();
		}
	}
	public void PlayMusic(AudioClip clip)
	{
		if (PlayerPrefs.GetInt(keyEnableMusic) == 1)
		{
			musicSource.clip = clip;
			musicSource.Play();
			musicSource.loop = true;
		}
	}
	public void StopMusic()
	{
		musicSource.Stop();
	}
	public bool OnSound
	{
		get
		{
			return onSound;
		}
		set
		{
			onSound = value;
			PlayerPrefs.SetInt(keyEnableSound, value ? 1 : 0);
		}
	}
	public bool OnMusic
	{
		get
		{
			return onMusic;
		}
		set
		{
			onMusic = value;
			PlayerPrefs.SetInt(keyEnableMusic, value ? 1 : 0);
			if (!value)
			{
				musicSource.Stop();
			}

		}
	}

	//music
	public void PlayAudioJoinRoom()
	{
		PlaySingle(audioJoinRoom);
	}
	public void PlayAudioClickBtn()
	{
		PlaySingle(audioClick);
	}
	public void PlayAudioLeaveRoom()
	{
		PlaySingle(audioLeaveRoom);
	}
	public void PlayAudioMail()
	{
		PlaySingle(audioMail);
	}
}
