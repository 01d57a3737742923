/*
 * A persistent singleton that holds save-slot and settings access through PlayerPrefs, plays
 * one-shot sound effects, and crossfades looping music. PlayMusic adds a new silent AudioSource
 * each time and marks it active. Update then fades the active source in or out according to the
 * Music setting, and fades every other source down and removes it.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	private const string FULL_VERSION = "com.prilelor.wind.fullversion2";
	private const string FIRST_START = "first-start";
	private const string SLOT_DATA_FORMAT = "Slot {0} Data 2";
	private const string SLOT_TITLE_FORMAT = "Slot {0} Title 2";
	private static Game _sharedGame;
	
	public AudioClip audioStart;
	public int slot;
	public AudioClip audioApplause;
	public AudioClip audioTap;
	public AudioClip audioBonus;
	public GUISkin skin;
	
	private AudioSource activeSource;
	 
	public static Game sharedGame
	{
		get
		{
			if(_sharedGame == null)
			{
				// Created on first access from the "Game" prefab in Resources, and kept alive
				// across scene loads.
				GameObject obj = (GameObject)Instantiate(Resources.Load("Game"));
				_sharedGame = obj.GetComponent<Game>();
				DontDestroyOnLoad(obj);
			}
			return _sharedGame;
		}
	}
	
	public static string GetSlotData(int slot)
	{
		return PlayerPrefs.GetString(string.Format(SLOT_DATA_FORMAT, slot));
	}
	
	public static string GetSlotTitle(int slot)
	{
		string data = PlayerPrefs.GetString(string.Format(SLOT_TITLE_FORMAT, slot));
		if (string.IsNullOrEmpty(data))
		{
			// A slot with no saved title reads as "Empty".
			data = "Empty";
		}
		return data;
	}
	
	public static void SetSlotData(int slot, string data)
	{
		PlayerPrefs.SetString(string.Format(SLOT_DATA_FORMAT, slot), data);
	}
	
	public static void SetSlotTitle(int slot, string title)
	{
		PlayerPrefs.SetString(string.Format(SLOT_TITLE_FORMAT, slot), title);
	}

	public static bool IsFullVersion()
	{
		return true;
	}
	
	protected void Start()
	{
		useGUILayout = false;
		iPhone.setScreenCanDarken(false);
		iPhone.disableKeyboardRotation();
		firstStart();
		
		object[] chunks = new object[1024];
		for (int i=0; i < 1024; i++)
		{
			chunks[i] = new byte[1024];
		}
		chunks = null;		
	}
	
	private void firstStart()
	{
	}
	
	private void OnDisable()
	{
	}
	
	private void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
	{		
	}
	
	public static bool UseWheel
	{
		get
		{
			// A missing key reads as 0, so the wheel is off by default.
			return PlayerPrefs.GetInt("UseWheel") == 1;
		}
		set
		{
			if (value == true) 
			{
				PlayerPrefs.SetInt("UseWheel", 1);
			}
			else
			{
				PlayerPrefs.SetInt("UseWheel", 0);
			}
		}		
	}
	
		
	public static bool Music
	{
		get
		{
			// Stored inverted: 0 means on, so Music and Effects are both on when the key has never
			// been set.
			return PlayerPrefs.GetInt("Music") == 0;
		}
		set
		{
			if (value == true) 
			{
				PlayerPrefs.SetInt("Music", 0);
			}
			else
			{
				PlayerPrefs.SetInt("Music", 1);
			}
		}
	}
	
	public static bool Effects
	{
		get
		{
			return PlayerPrefs.GetInt("Effects") == 0;
		}
		set
		{
			if (value == true) 
			{
				PlayerPrefs.SetInt("Effects", 0);
			}
			else
			{
				PlayerPrefs.SetInt("Effects", 1);
			}
		}
	}	
	
	public static void PlayClipAtPoint(AudioClip clip, Vector3 point)
	{
		if (Game.Effects)
		{
			AudioSource.PlayClipAtPoint(clip,point);
		}
	}
	
	public void PlayApplause()
	{
		PlayClipAtPoint(audioApplause, Vector3.zero);
	}

	
	public void PlayMusic(AudioClip clip)
	{
		if (clip)
		{
			// Asking again for the clip that is already active does nothing, so the music does not
			// restart.
			if (activeSource != null && activeSource.clip == clip)
			{
				return;
			}
			
			AudioSource source = gameObject.AddComponent<AudioSource>();	
			source.volume = 0;
			source.loop = true;
			source.clip = clip;
			source.Play();
			activeSource = source;	
		}
	}
	
	protected void Update()
	{
		AudioSource[] sources = GetComponents<AudioSource>();
		foreach (AudioSource source in sources)
		{
			if (source != activeSource)
			{
				// Dividing by timeScale makes the fade follow roughly real seconds, so a fade from
				// full volume takes about one second. It relies on AudioSource clamping volume at
				// 0, so the equality check can become true and the source gets destroyed.
				source.volume -= Time.deltaTime / Time.timeScale;
				if (source.volume == 0)
				{
					Destroy(source);
				}						
			}
			else
			{
				// turn music
				if (!Music)
				{
					source.volume -= Time.deltaTime / Time.timeScale;
				}
				else
				{
					source.volume += Time.deltaTime / Time.timeScale;
				}
			}
		}
	}

	public void PlayTap()
	{
		PlayClipAtPoint(audioTap, Vector3.zero);
	}
	
	public void PlayBonus()
	{
		PlayClipAtPoint(audioBonus, Vector3.zero);
	}
	

	public void BuyFullVersion()
	{
	}
}
