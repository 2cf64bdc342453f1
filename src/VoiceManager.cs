/*
 * Plays named voice clips from AudioSource fields set in the scene, and stays alive across scene
 * loads as a singleton found on first access. PlaySound maps a name such as "voice005" to its
 * source. For "voice002" it picks one of ten clips at random, for "voice003" it alternates two
 * clips, and it keeps the win and lose clips from overlapping. Update runs idle timers: after 30
 * seconds without a click or Escape, it plays alternating menu voices, or a game voice while a
 * dungeon waits in READY. No voice plays while SoundManager's sound-effect flag is off.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class VoiceManager : MonoBehaviour {
	public static VoiceManager s_instance = null;
	/// <summary>
	/// Finds the scene's VoiceManager on first access and caches it; if none exists, it logs and
	/// returns null, and the search runs again on the next access.
	/// </summary>
	public static VoiceManager instance {
		get { 
			if(null == s_instance) {
				s_instance = FindObjectOfType(typeof(VoiceManager)) as VoiceManager;
				if(null == s_instance) {
					Debug.Log("Fail to get VoiceManager Manager Instance");
				}
			}
			return s_instance; 
		}
	}

	public AudioSource voice001;
	
	//Hero DropSound
	public AudioSource voice002_1;
	public AudioSource voice002_2;
	public AudioSource voice002_3;
	public AudioSource voice002_4;
	public AudioSource voice002_5;
	public AudioSource voice002_6;
	public AudioSource voice002_7;
	public AudioSource voice002_8;
	public AudioSource voice002_9;
	public AudioSource voice002_10;
	private int m_nVoice002Count = 1;
	
	//Hero MonsterDest
	public AudioSource voice003_1;
	public AudioSource voice003_2;
	
	//Shanquada Skill
	public AudioSource voice004;
	
	//MainStoopefaction
	public AudioSource voice005;
	public AudioSource voice006;
	public AudioSource voice007;
	
	//DunGoen
	public AudioSource voice008;
	
	public AudioSource voice009;
	public AudioSource voice010;
	public AudioSource voice011;
	public AudioSource voice012;
	public AudioSource voice013;
	public AudioSource voice014;
	public AudioSource voice015;
	public AudioSource voice016;
	public AudioSource voice017;
	public AudioSource voice018;
	public AudioSource voice019;
	public AudioSource voice020;
	public AudioSource voice021;
	public AudioSource voice022;
	public AudioSource voice023;
	public AudioSource voice024;
	public AudioSource voice025;
	
	//BattleEnd
	public AudioSource voice026;
	public AudioSource voice027;

	//System
	public AudioSource voice028;	
	
	//Lobby Heart Beat
	public AudioSource voice029;
	public AudioSource voice030;
	public AudioSource voice031;
	public AudioSource voice032;
	public AudioSource voice033;
	
	public IDictionary<string, AudioSource> m_SoundList = new Dictionary<string, AudioSource>();
	
	private static Dictionary<string, int> em;
	private bool m_bFirstVoice;
	private float m_fWaitMenuTime;
	private float m_fWaitGameTime;
	/// <summary>
	/// Seconds without input before an idle voice plays; the menu timer and the dungeon timer both
	/// use it.
	/// </summary>
	private float m_fWaitTimeLimit = 30.0f;
	/// <summary>
	/// While true, the menu idle timer stops counting; the dungeon timer ignores this flag.
	/// </summary>
	public bool m_bWaitVoice;
	private bool m_bVoice003;
	

	private float m_fCheckSound;
	private float m_fCheckSoundLimit = 2;
	
	void Awake()
	{
		// Keeps this object across scene loads, so the cached instance stays usable.
		DontDestroyOnLoad(this);
	}

	// Use this for initialization
	void Start ()
	{
		m_SoundList.Clear();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (SoundManager.instance == null || SoundManager.instance.m_bPlaySoundEffect == false)
			return;
		
		// A click or Escape counts as activity and restarts both idle timers.
		if (Input.GetMouseButtonDown(0))
		{
			m_fWaitMenuTime = 0;
			m_fWaitGameTime = 0;
		}

		if( Input.GetKeyDown(KeyCode.Escape) ) {
			m_fWaitMenuTime = 0;
			m_fWaitGameTime = 0;			
		}
	
		if (UIManager.instance != null)
		{
			// The menu idle timer runs only before the main game starts and once the server
			// reports the menu UI complete.
			if (UIManager.instance.bMainGameStart == false && ServerManager.instance != null && ServerManager.instance.m_bCompleteMenuUI)
			{
				if (m_bWaitVoice == false)
				{
					m_fWaitMenuTime += Time.deltaTime;
					if (m_fWaitMenuTime >= m_fWaitTimeLimit)
					{
						m_fWaitMenuTime = 0;
					
						// Each 30-second expiry alternates the clip: voice011, then voice012, then
						// voice011 again.
						if (m_bFirstVoice == false)
						{	
							//voice011 percious gemhook~
							m_bFirstVoice = true;
							PlaySound("voice011");
						}
						else {
							m_bFirstVoice = false;
						
							PlaySound("voice012");
						}
					}	
				}
			}
			else if (GameManager.instance.m_bLoadingScene == false && mg_dungeon.instance != null)
			{
				// The timer counts only in READY status, and any other status resets it, so 30
				// seconds must pass without a break in READY.
				if (mg_dungeon.instance.mDStatus == mg_dungeon.DSTATUS.READY)
				{
					m_fWaitGameTime += Time.deltaTime;
					if (m_fWaitGameTime >= m_fWaitTimeLimit)
					{
						m_fWaitGameTime = 0;
						PlaySound("voice009");
						
					}
				}
				else {
					if (m_fWaitGameTime > 0)
						m_fWaitGameTime = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Stops only the five lobby heart beat sources, voice029 to voice033.
	/// </summary>
	public void StopVoice()
	{
		voice029.Stop();
		voice030.Stop();
		voice031.Stop();
		voice032.Stop();
		voice033.Stop();
	}
	
	public void PlaySound(string name)
	{
		// SoundManager.instance must exist here, because it is used without a null check; a name
		// with no matching case plays nothing.
		if (SoundManager.instance.m_bPlaySoundEffect == false)
			return;
		
		switch(name)
		{
			case "voice001":
				voice001.Play();
			break;
			
			case "voice002":
				// The int overload's upper bound is exclusive, so nP is 1 to 10, and 10 falls to
				// the final else.
				int nP = UnityEngine.Random.Range(1, 11);
			
				if (nP == 1)
					voice002_1.Play();
				else if (nP == 2)
					voice002_2.Play();
				else if (nP == 3)
					voice002_3.Play();
				else if (nP == 4)
					voice002_4.Play();
				else if (nP == 5)
					voice002_5.Play();
				else if (nP == 6)
					voice002_6.Play();
				else if (nP == 7)
					voice002_7.Play();
				else if (nP == 8)
					voice002_8.Play();
				else if (nP == 9)
					voice002_9.Play();
				else
					voice002_10.Play();
			
			break;
			
			case "voice003":
			
				// Toggles between the two clips: the first call plays voice003_1, the next
				// voice003_2, and so on.
				if (m_bVoice003 == false)
				{
					voice003_1.Play();
					m_bVoice003 = true;
				}
				else {
					voice003_2.Play();
					m_bVoice003 = false;
				}				
			
			break;
			
			case "voice004":
				voice004.Play();
			break;
			
			case "voice005":
				voice005.Play();
			break;
			
			case "voice006":
				voice006.Play();
			break;
			
			case "voice007":
				voice007.Play();
			break;
			
			case "voice008":
				voice008.Play();
			break;
			
			case "voice009":
				voice009.Play();
			break;
			
			case "voice010":
				voice010.Play();
			break;
			
			case "voice011":
				voice011.Play();
			break;
			
			case "voice012":
				voice012.Play();
			break;
			
			case "voice013":
				voice013.Play();
			break;
			
			case "voice014":
				voice014.Play();
			break;
			
			case "voice015":
				voice015.Play();
			break;
			
			case "voice016":
				voice016.Play();
			break;
			
			case "voice017":
				voice017.Play();
			break;
			
			case "voice018":
				voice018.Play();
			break;
			
			case "voice019":
				voice019.Play();
			break;
			
			case "voice020":
				voice020.Play();
			break;
			
			case "voice021":
				voice021.Play();
			break;
			
			case "voice022":
				voice022.Play();
			break;
			
			case "voice023":
				voice023.Play();
			break;
			
			case "voice024":
				voice024.Play();
			break;
			
			case "voice025":
				voice025.Play();
			break;
			
			// Win and lose voices never overlap: each plays only while the other is silent, and a
			// blocked request is dropped, not queued.
			case "voice026":
				//voice027 Lose voice
				if (voice027.isPlaying == false)
					voice026.Play();
			break;
			
			case "voice027":
				if (voice026.isPlaying == false)
					voice027.Play();
			break;
			
			case "voice028":
				voice028.Play();
			break;
			
			case "voice029":
				voice029.Play();
			break;
			
			case "voice030":
				voice030.Play();
			break;
			
			case "voice031":
				voice031.Play();
			break;
			
			case "voice032":
				voice032.Play();
			break;
			
			case "voice033":
				voice033.Play();
			break;
		}
	}
}
