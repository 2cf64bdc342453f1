/*
 * Drives the main character on screen: a TweenColor flash that StartTween and StopTween switch on
 * and off, the choice of idle clip from the dungeon's fever or over-attack state and the selected
 * character, and a voice line on each click. The menu and the in-game screen keep separate voice
 * counters, chosen by UIManager.instance.bMainGameStart.
 */
using UnityEngine;

public class MainCharControl : MonoBehaviour
{

    public TweenColor TweenArea;
    /// <summary>
    /// Voice counters step through 30, 31 and 33, then wrap to 30; 32 is always skipped.
    /// </summary>
    int m_nMenuVoiceCount = 30;
    int m_nGameVoiceCount = 30;
    int m_nMaxVoiceCount = 33;
    

    // Use this for initialization
    void Start()
    {
        // Starts the tint at opaque white and disabled so the character is drawn untinted until
        // StartTween runs.
        TweenArea.color = new Color(1f, 1f, 1f, 1f);
        TweenArea.enabled = false;

        UISprite NULLCheck = TweenArea.GetComponent("UISprite") as UISprite;
        if (NULLCheck != null)
        {
            NULLCheck.MakePixelPerfect();
        }


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartTween()
    {
        TweenArea.enabled = true;
    }

    public void StopTween()
    {
        // Color is reset before disabling, since disabling alone would leave whatever tint the
        // tween had reached.
        TweenArea.color = new Color(1f, 1f, 1f, 1f);
        TweenArea.enabled = false;
    }

    public void PlayIdle()
    {
        // Outside the dungeon, or with neither fever nor over-attack on, Idle_Animation plays;
        // with either on, Fiber_idle_Animation. A character number other than 1, 2 or 3 leaves the
        // current animation untouched.
        if( mg_dungeon.instance != null )
        {
            if (mg_dungeon.instance.m_bFeverMode || mg_dungeon.instance.PlayerArea.m_bOverAttack)
            {
                if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
                {
                    animation.Stop();
                    animation.Play("Fiber_idle_Animation");
                }
                else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
                {
                    animation.Stop();
                    animation.Play("Fiber_idle_Animation");
                }
                else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
                {
                    animation.Stop();
                    animation.Play("Fiber_idle_Animation");
                }
            }
            else
            {
                if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
                {
                    animation.Stop();
                    animation.Play("Idle_Animation");
                }
                else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
                {
                    animation.Stop();
                    animation.Play("Idle_Animation");
                }
                else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
                {
                    animation.Stop();
                    animation.Play("Idle_Animation");
                }
            }
        }
        else
        {
            if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
            {
                animation.Stop();
                animation.Play("Idle_Animation");
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
            {
                animation.Stop();
                animation.Play("Idle_Animation");
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
            {
                animation.Stop();
                animation.Play("Idle_Animation");
            }
        }

        
    }

    public void StopAni()
    {
        animation.Stop();
    }

    public void ClickChar()
    {
        // Cuts off any voice still playing so clicks don't stack.
        VoiceManager.instance.StopVoice();
        if (!UIManager.instance.bMainGameStart)
        {
            // Example: counter 31 gives "voice031", then becomes 32 and is bumped to 33; the next
            // click plays "voice033", the counter goes to 34, passes m_nMaxVoiceCount and wraps to
            // 30.
            string sVal = "voice0" + m_nMenuVoiceCount.ToString();
            VoiceManager.instance.PlaySound(sVal);
            Debug.Log(sVal);
            m_nMenuVoiceCount++;
            if (m_nMenuVoiceCount == 32)
                m_nMenuVoiceCount++;
            if (m_nMenuVoiceCount > m_nMaxVoiceCount)
                m_nMenuVoiceCount = 30;
        }
        else
        {
            
            string sVal = "voice0" + m_nGameVoiceCount.ToString();
            VoiceManager.instance.PlaySound(sVal);
            m_nGameVoiceCount++;
            if (m_nGameVoiceCount == 32)
                m_nGameVoiceCount++;
            if (m_nGameVoiceCount > m_nMaxVoiceCount)
                m_nGameVoiceCount = 30;
        }
        
    }


}
