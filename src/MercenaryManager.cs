/*
 * Holds a scene-persistent list of HeroClass entries that other code reaches through the static
 * instance and fills with AddMercList or SetTest, or empties with ClearMercList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MercenaryManager : MonoBehaviour {

	public List<HeroClass> MercenaryList = new List<HeroClass>();
		
	public static MercenaryManager s_instance = null;
	
	public static MercenaryManager instance
	{
		get
		{
			// Searches the scene only while the cached reference is null; if no object exists it
			// logs and returns null.
			if(s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(MercenaryManager)) as MercenaryManager;
				if(s_instance == null)
				{
					Debug.Log("Fail to get MercenaryManager Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	void Awake() 
	{
		DontDestroyOnLoad (this);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ClearMercList()
	{
		MercenaryList.Clear ();
	}

	public void AddMercList(HeroClass hero)
	{
		MercenaryList.Add(hero);
	}

	public void SetTest()
	{
		HeroClass hero = new HeroClass ();
		hero.TestMerce1 ();
		
		MercenaryList.Add (hero);
	}

}
