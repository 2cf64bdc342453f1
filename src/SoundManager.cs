/*
 * Plays and stops the game's music and sound effects by string name, using one AudioSource per
 * sound that is assigned through public fields. Callers reach the single scene instance through
 * the static instance property, which finds the object once and caches it. PlayBGSound and
 * PlaySound each turn a name into a Play call on the matching source, after checking their own
 * on/off flag. PlayBGSound also stops the tracks that its new track could overlap with. StopSound
 * and StopBGSound stop sources by name, whatever the flags say, and do nothing for a name they
 * don't list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Each AudioSource below must be assigned in the Inspector before its name is played or
    /// stopped, because the switches call methods on these fields directly.
    /// </summary>
    public AudioSource atk_fire;
    public AudioSource atk_dark;
    public AudioSource atk_light;
    public AudioSource atk_tree;
    public AudioSource atk_water;

    public AudioSource bubble_move;
    public AudioSource bubble_burst;

    public AudioSource bgm_lobby;
    public AudioSource bgm_battle;
    public AudioSource hitme;
    public AudioSource bg_boss;
    public AudioSource bossstart;
    public AudioSource ClickNormal;
    public AudioSource Gachaboom;
    public AudioSource Gachalight;
    public AudioSource GameOver;
    public AudioSource HpRecup;
    public AudioSource LevelUp;
    public AudioSource StageClear;
    public AudioSource StageStart;
    public AudioSource EnemyShow;
    public AudioSource ButtonBack;
    public AudioSource ButtonWarning;
    public AudioSource DropGold;
    public AudioSource DropRune;
    public AudioSource TimeEndDropBubble;
    public AudioSource number_count;
    public AudioSource Skill_Attack;
    public AudioSource Puzzle_combo_A_1;
    public AudioSource Puzzle_combo_A_2;
    public AudioSource Puzzle_combo_A_3;
    public AudioSource Puzzle_combo_A_4;
    public AudioSource Puzzle_combo_A_5;
    public AudioSource Puzzle_combo_A_6;
    public AudioSource Puzzle_combo_A_7;
    public AudioSource Puzzle_combo_A_8;
    public AudioSource Puzzle_combo_A_9;
    public AudioSource Puzzle_combo_A_10;
    public AudioSource xp_up;    
    public AudioSource RiseEXP_UIuse;
    public AudioSource Chr_purchase;
    public AudioSource Chr_Levelup;
    public AudioSource Chr_open_Creative;
    public AudioSource Chr_sell;
    public AudioSource Screen_scroll;
    public AudioSource GetGold;
    public AudioSource GetRune;
    public AudioSource Battle_start_melody;
    public AudioSource Chr_open_normal;
    public AudioSource Chr_buildup;
    public AudioSource Chr_buildup2;
    public AudioSource Chr_evolve;
    public AudioSource Chr_evolve2;    
    public AudioSource gacha_BG;
    public AudioSource gacha_Move;
    public AudioSource gacha_start;
    public AudioSource gacha_end;
    public AudioSource Fever_Start;
    public AudioSource Fever_Click;
    public AudioSource Fever_Make;

    /// <summary>
    /// Checked only by PlayBGSound before it starts a track, so turning it off does not stop music
    /// already playing; StopBGSound is needed for that.
    /// </summary>
    public bool m_bPlaySoundBG = true;
    /// <summary>
    /// Checked only by PlaySound; effects already playing or looping keep going when it is set to
    /// false.
    /// </summary>
    public bool m_bPlaySoundEffect = true;

    private float m_fCheckSound = 0.0f;
    /// <summary>
    /// Cleared in Start and emptied then set to null by ClearSoundManager; nothing in this class
    /// adds entries. Once it is null, any code that uses it has to assign a new dictionary first.
    /// </summary>
    public IDictionary<string, AudioSource> m_SoundList = new Dictionary<string, AudioSource>();
    private float m_fCheckSoundLimit = 2.0f;
    static Dictionary<string, int> count_atktree;
    static Dictionary<string, int> count_atkfire;
    static Dictionary<string, int> count_atkwater;
    static Dictionary<string, int> count_atkdark;

    
    // Static singleton property
    public static SoundManager s_instance = null;
    /// <summary>
    /// Lazily finds the scene's SoundManager on first access and caches it in s_instance, so later
    /// calls skip the scene search. If none exists it logs and returns null, and the next access
    /// searches again.
    /// </summary>
    public static SoundManager instance
    {
        get
        {
            if ( null == s_instance )
            {
                s_instance = FindObjectOfType( typeof( SoundManager ) ) as SoundManager;

                if ( null == s_instance )
                {
                    Debug.Log( "Fail to get SoundManager Manager Instance" );
                }
            }
            return s_instance;
        }
    }
    
    // Use this for initialization
    void Awake()
    {
        // Keeps the manager alive across scene loads, so the cached instance and any playing music
        // survive a scene change.
        DontDestroyOnLoad( this );
    }

    void Start()
    {
        m_SoundList.Clear();
    }
    /// <summary>
    /// Stops a single effect by the same name PlaySound uses. This matters mostly for effects that
    /// were started with bLoop true, since only the names listed here can be stopped through this
    /// class.
    /// </summary>
    public void StopSound(string name)
    {
        switch (name)
        {
            // Game over also stops both battle music tracks, so no music keeps playing under the
            // game-over sound.
            case "GameOver":
               
                GameOver.Stop();
                
                bg_boss.Stop();
                
                bgm_battle.Stop();
                
                break;

            case "StageClear":
              
                StageClear.Stop();
                break;

            case "xp_up":
             
                xp_up.Stop();
                break;


            // The key is "RiseEXP" while the field is RiseEXP_UIuse, matching the key PlaySound
            // uses for that source.
            case "RiseEXP":
               
                RiseEXP_UIuse.Stop();
                break;

            case "Chr_purchase":
               
                Chr_purchase.Stop();
                break;

            case "Fever_Start":
               
                Fever_Start.Stop();
                break;

            case "gacha_Move":
              
                gacha_Move.Stop();
                break;

            case "gacha_start":
              
                gacha_start.Stop();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Stops one background track by name without starting another, and without checking
    /// m_bPlaySoundBG.
    /// </summary>
    public void StopBGSound(string name)
    {
        switch (name)
        {
            case "bg_boss":
               
                bg_boss.Stop();
                break;

            case "bgm_lobby":
              
                bgm_lobby.Stop();
                break;

            case "bgm_battle":
               
                bgm_battle.Stop();
                break;

            case "gacha_BG":
             
                gacha_BG.Stop();
                break;
            

            default:
                break;
        }
    }
    void Update()
    {
    }

    /// <summary>
    /// After this call m_SoundList is null, so calling it a second time throws on the Clear call.
    /// </summary>
    public void ClearSoundManager()
    {
        m_SoundList.Clear();
        m_SoundList = null;
    }

    /// <summary>
    /// Starts a background track and stops only the specific tracks listed in its case. For
    /// example, "bgm_lobby" stops the boss, battle and gacha tracks, while "bgm_battle" stops only
    /// the lobby track. A name that matches no case does nothing.
    /// </summary>
    public void PlayBGSound( string name, bool bLoop )
    {
        if (!m_bPlaySoundBG)
            return;

        switch ( name )
        {
            // Replaces the regular battle music with the boss track; the lobby and gacha tracks
            // are left as they are.
            case "bg_boss":
                bgm_battle.Stop( );
                // Play restarts the clip from the start if it is already playing. Setting loop
                // right after Play still applies to the current playback.
                bg_boss.Play( );
                bg_boss.loop = bLoop;
                break;

            // The lobby is the only case that clears every other background track, so switching to
            // it from the battle, boss or gacha screen leaves only lobby music.
            case "bgm_lobby":
                bg_boss.Stop();
                bgm_battle.Stop( );
                gacha_BG.Stop();
                bgm_lobby.Play();
                bgm_lobby.loop = bLoop;
                break;

            case "bgm_battle":
                bgm_lobby.Stop( );
                bgm_battle.Play( );
                bgm_battle.loop = bLoop;
                break;

            // Gacha music replaces only the lobby track; returning to the lobby through
            // PlayBGSound("bgm_lobby") stops it again.
            case "gacha_BG":
                bgm_lobby.Stop();
                gacha_BG.Play();
                gacha_BG.loop = bLoop;
                break;


        }
    }

    /// <summary>
    /// Plays a one-shot effect by default. Each effect has its own AudioSource, so different
    /// effects can overlap, while replaying the same name restarts that source. Because the loop
    /// flag is rewritten on every call, a later call without bLoop turns off looping that an
    /// earlier call set.
    /// </summary>
    public void PlaySound( string name, bool bLoop = false )
    {

        if (!m_bPlaySoundEffect)
            return;
      

        switch ( name )
        {
            case "bubble_burst":
                bubble_burst.Play( );
                bubble_burst.loop = bLoop;
                break;

            case "bubble_move":
                bubble_move.Play( );
                bubble_move.loop = bLoop;
                break;

            // The five attack sounds are separate sources, so attacks of different elements can
            // sound at the same moment.
            case "atk_dark":
                {
                        atk_dark.Play();
                        atk_dark.loop = bLoop  ;
                }
                break;

            case "atk_fire":
                {
                        atk_fire.Play();
                        atk_fire.loop = bLoop  ;
                }
                break;

            case "atk_light":
                {
                        atk_light.Play();
                        atk_light.loop = bLoop  ;
                }
                break;

            case "atk_tree":
                {

                        atk_tree.Play();
                        atk_tree.loop = bLoop  ;

                }
                break;

            case "atk_water":
                {
                        atk_water.Play();
                        atk_water.loop = bLoop;
                }
                break;

            case "ClickNormal":
                ClickNormal.Play();
                ClickNormal.loop = bLoop;
                break;

            case "hitme":
                hitme.Play();
                hitme.loop = bLoop;
                break;

            case "bossstart":
                bossstart.Play();
                bossstart.loop = bLoop;
                break;

            case "GameOver":
                GameOver.Play();
                GameOver.loop = bLoop;
                break;

            case "HpRecup":
                HpRecup.Play();
                HpRecup.loop = bLoop;
                break;

            case "LevelUp":
                LevelUp.Play();
                LevelUp.loop = bLoop;
                break;

            case "StageClear":
                StageClear.Play();
                StageClear.loop = bLoop;
                break;

            case "StageStart":
                StageStart.Play();
                StageStart.loop = bLoop;
                break;

            case "EnemyShow":
                EnemyShow.Play();
                EnemyShow.loop = bLoop;
                break;

            case "Gachaboom":
                Gachaboom.Play();
                Gachaboom.loop = bLoop;
                break;

            case "Gachalight":
                Gachalight.Play();
                Gachalight.loop = bLoop;
                break;

            case "ButtonBack":
                ButtonBack.Play();
                ButtonBack.loop = bLoop;
                break;

            case "ButtonWarning":
                ButtonWarning.Play();
                ButtonWarning.loop = bLoop;
                break;

            case "DropGold":
                DropGold.Play();
                DropGold.loop = bLoop;
                break;
            case "DropRune":
                DropRune.Play();
                DropRune.loop = bLoop;
                break;

            case "TimeEndDropBubble":
                TimeEndDropBubble.Play();
                TimeEndDropBubble.loop = bLoop;
                break;

            case "number_count":
                number_count.Play();
                number_count.loop = bLoop;
                break;

            case "Skill_Attack":
                Skill_Attack.Play();
                Skill_Attack.loop = bLoop;
                break;

            // The ten combo cases let a caller build the name from a combo count. For example,
            // "Puzzle_combo_A_" + 3 gives "Puzzle_combo_A_3" and plays that source, while a count
            // of 11 gives a name that falls through to default and plays nothing.
            case "Puzzle_combo_A_1":
                Puzzle_combo_A_1.Play();
                Puzzle_combo_A_1.loop = bLoop;
                break;

            case "Puzzle_combo_A_2":
                Puzzle_combo_A_2.Play();
                Puzzle_combo_A_2.loop = bLoop;
                break;

            case "Puzzle_combo_A_3":
                Puzzle_combo_A_3.Play();
                Puzzle_combo_A_3.loop = bLoop;
                break;

            case "Puzzle_combo_A_4":
                Puzzle_combo_A_4.Play();
                Puzzle_combo_A_4.loop = bLoop;
                break;

            case "Puzzle_combo_A_5":
                Puzzle_combo_A_5.Play();
                Puzzle_combo_A_5.loop = bLoop;
                break;

            case "Puzzle_combo_A_6":
                Puzzle_combo_A_6.Play();
                Puzzle_combo_A_6.loop = bLoop;
                break;

            case "Puzzle_combo_A_7":
                Puzzle_combo_A_7.Play();
                Puzzle_combo_A_7.loop = bLoop;
                break;

            case "Puzzle_combo_A_8":
                Puzzle_combo_A_8.Play();
                Puzzle_combo_A_8.loop = bLoop;
                break;

            case "Puzzle_combo_A_9":
                Puzzle_combo_A_9.Play();
                Puzzle_combo_A_9.loop = bLoop;
                break;

            case "Puzzle_combo_A_10":
                Puzzle_combo_A_10.Play();
                Puzzle_combo_A_10.loop = bLoop;
                break;

            case "xp_up":
                xp_up.Play();
                xp_up.loop = bLoop;
                break;

            // The "RiseEXP" key maps to the RiseEXP_UIuse field; StopSound uses the same key to
            // stop it.
            case "RiseEXP":
                RiseEXP_UIuse.Play();
                RiseEXP_UIuse.loop = bLoop;
                break;


            case "Chr_purchase":
                Chr_purchase.Play();
                Chr_purchase.loop = bLoop;
                break;

            case "Chr_Levelup":
                Chr_Levelup.Play();
                Chr_Levelup.loop = bLoop;
                break;

            case "Chr_open_Creative":
                Chr_open_Creative.Play();
                Chr_open_Creative.loop = bLoop;
                break;

            case "Chr_sell":
                Chr_sell.Play();
                Chr_sell.loop = bLoop;
                break;

            case "Screen_scroll":
                Screen_scroll.Play();
                Screen_scroll.loop = bLoop;
                break;

            case "GetGold":
                GetGold.Play();
                GetGold.loop = bLoop;
                break;

            case "GetRune":
                GetRune.Play();
                GetRune.loop = bLoop;
                break;

            case "Battle_start_melody":
                Battle_start_melody.Play();
                Battle_start_melody.loop = bLoop;
                break;

            case "Chr_open_normal":
                Chr_open_normal.Play();
                Chr_open_normal.loop = bLoop;
                break;

            case "Chr_buildup":
                Chr_buildup.Play();
                Chr_buildup.loop = bLoop;
                break;

            case "Chr_buildup2":
                Chr_buildup2.Play();
                Chr_buildup2.loop = bLoop;
                break;

            case "Chr_evolve":
                Chr_evolve.Play();
                Chr_evolve.loop = bLoop;
                break;

            case "Chr_evolve2":
                Chr_evolve2.Play();
                Chr_evolve2.loop = bLoop;
                break;

            // gacha_Move and gacha_start also have StopSound cases, so they can be looped here and
            // then stopped when the sequence ends, while gacha_end has no stop case.
            case "gacha_Move":                
                gacha_Move.Play();
                gacha_Move.loop = bLoop;
                break;

            case "gacha_start":
                gacha_start.Play();
                gacha_start.loop = bLoop;
                break;

            case "gacha_end":
                gacha_end.Play();
                gacha_end.loop = bLoop;
                break;

            // Fever_Start can be stopped through StopSound; Fever_Click and Fever_Make cannot, so
            // a looped play of those two keeps going until the source is stopped some other way.
            case "Fever_Start":
                Fever_Start.Play();
                Fever_Start.loop = bLoop;
                break;

            case "Fever_Click":
                Fever_Click.Play();
                Fever_Click.loop = bLoop;
                break;

            case "Fever_Make":
                Fever_Make.Play();
                Fever_Make.loop = bLoop;
                break;


            // Names that are unknown or misspelled are silently ignored, so a typo in a caller's
            // string gives no error, only silence.
            default:
                break;
        }
    }
}
