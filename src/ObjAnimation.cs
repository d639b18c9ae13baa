/*
 * Wraps the object's legacy Animation component to play named clips with an optional paired sound,
 * queue a follow-up clip, set playback speed and pause. Each Start overload first records or
 * clears the queued clip. It then switches only when the name differs from the current one,
 * stopping the old sound and cross-fading into the new clip. FixedUpdate starts the queued clip
 * once the current one is no longer playing. Sounds are found by GameObject name, and that name is
 * kept so the next switch can stop the sound.
 */
using UnityEngine;

public class ObjAnimation : MonoBehaviour
{
    public bool m_isDefaultAni = false;
    public bool m_isDefalutLoop = true;
    public float m_fDefaultAniSpeed = 0.0f;

    public string m_szCurAniName;
    private string m_szNextAniName;
    private bool m_isNextAniLoop = false;
    private float m_fNextAniSpeed = 0.0f;
    private string m_szCurSound;

    private bool m_isAniCommand = false;
    private float m_fPauseSpeed;
    private float m_fAniSpeed = 0.0f;

    //------------------------------------------------------------------------
    // Start
    //------------------------------------------------------------------------
    void Start ()
    {
        // Resetting the current name to empty means any non-empty name passed to the first Start
        // counts as a change.
        m_szCurAniName = string.Empty;
        m_szNextAniName = string.Empty;
        m_isNextAniLoop = false;
        m_szCurSound = string.Empty;

        // Starts at 1, so resuming before any pause has saved a speed plays at normal speed.
        m_fPauseSpeed = 1.0f;

        if (m_isDefaultAni)
        {
            // Plays Idle through the overload without a speed, then applies m_fDefaultAniSpeed
            // separately.
            Start("Idle", string.Empty, true, string.Empty, false);
            SetAniSpeed(m_fDefaultAniSpeed);
        }
    }
    //------------------------------------------------------------------------
    // FixedUpdate
    //------------------------------------------------------------------------
	void FixedUpdate ()
    {
        // Waits until the current clip stops playing, which for a looping clip happens only if
        // something stops it. The queued clip then starts through the speed overload, which clears
        // the queue first.
        if (this.m_szNextAniName != string.Empty)
        {
            if (!this.animation.IsPlaying(m_szCurAniName))
            {
                Start(m_szNextAniName, string.Empty, m_isNextAniLoop, m_fNextAniSpeed);
            }
        }
    }
    //------------------------------------------------------------------------
    public void Start(string szAniName, string szSoundName, bool isLoop, float fAniSpeed)
    {
        // Clears any queued follow-up so this clip is not replaced when it ends.
        this.m_szNextAniName = string.Empty;
        this.m_isNextAniLoop = false;
        this.m_fNextAniSpeed = 0.0f;

        // Requesting the clip that is already current does nothing, not even a speed change. Stop
        // resets the name, so the same clip can then be started again.
        if (m_szCurAniName != szAniName)
        {
            if (m_szCurSound != string.Empty)
            {
                GameObject objCurLandSound = GameObject.Find(m_szCurSound);
                if (null != objCurLandSound && null != objCurLandSound.audio)
                {
                    AudioSource clsCurLandSound = objCurLandSound.audio;

                    clsCurLandSound.Stop();
                }
            }

            this.m_szCurAniName = szAniName;
            this.m_szCurSound = szSoundName;

            // If the requested clip is already playing, the name and sound fields are updated but
            // no fade, speed or sound is applied.
            if (!this.animation.IsPlaying(szAniName))
            {
                this.animation.Stop();
                // An empty name leaves every clip stopped, so it works as a stop request.
                if (m_szCurAniName != string.Empty)
                {
                    try
                    {
                        this.animation[szAniName].wrapMode = (isLoop == true) ? WrapMode.Loop : WrapMode.Once;
                        // The fade lasts a fifth of the clip length, so a 2-second clip fades in
                        // over 0.4 s. A missing clip makes the indexer return null, and the
                        // resulting exception is logged below instead of propagating.
                        this.animation.CrossFade(szAniName, this.animation[szAniName].length / 5.0f);

                        SetAniSpeed(fAniSpeed);

                        if (szSoundName != string.Empty)
                        {
                            GameObject objLandSound = GameObject.Find(szSoundName);
                            if (null != objLandSound)
                            {
                                AudioSource clsLandSound = objLandSound.audio;
                                // The sound loops whenever the clip loops. A found object without
                                // an AudioSource throws here, and the catch below handles that
                                // too.
                                clsLandSound.loop = isLoop;
                                clsLandSound.Play();
                            }
                        }
                    }
                    catch (System.NullReferenceException e)
                    {
                        Define.LogError("animation[" + szAniName + "] is Null " + e.Message);
                    }
                }
            }
        }
    }
    //------------------------------------------------------------------------
    public void Start(string szAniName, string szSoundName, bool isLoop, string szNextAniName, bool isNextAniLoop)
    {
        // This overload sets no speed, so the previous speed stays on every state. The queued clip
        // later starts with speed offset 0, which is normal speed.
        this.m_szNextAniName = szNextAniName;
        this.m_isNextAniLoop = isNextAniLoop;
        this.m_fNextAniSpeed = 0.0f;

        if (m_szCurAniName != szAniName)
        {
            if (m_szCurSound != string.Empty)
            {
                GameObject objCurLandSound = GameObject.Find(m_szCurSound);
                if (null != objCurLandSound && null != objCurLandSound.audio)
                {
                    AudioSource clsCurLandSound = objCurLandSound.audio;

                    clsCurLandSound.Stop();
                }
            }

            this.m_szCurAniName = szAniName;
            this.m_szCurSound = szSoundName;

            if (!this.animation.IsPlaying(szAniName))
            {
                this.animation.Stop();
                if (m_szCurAniName != string.Empty)
                {
                    try
                    {
                        this.animation[szAniName].wrapMode = (isLoop == true) ? WrapMode.Loop : WrapMode.Once;
                        this.animation.CrossFade(szAniName, this.animation[szAniName].length / 5.0f);

                        if (szSoundName != string.Empty)
                        {
                            GameObject objLandSound = GameObject.Find(szSoundName);
                            if (null != objLandSound)
                            {
                                AudioSource clsLandSound = objLandSound.audio;
                                clsLandSound.loop = isLoop;
                                clsLandSound.Play();
                            }
                        }
                    }
                    catch (System.NullReferenceException e)
                    {
                        Define.LogError("animation[" + szAniName + "] is Null " + e.Message);
                    }
                }
            }
        }
    }
    //------------------------------------------------------------------------
    public void Start(string szAniName, string szSoundName, bool isLoop, float fAniSpeed, string szNextAniName, bool isNextAniLoop, float fNextAniSpeed)
    {
        // Also stores the follow-up clip's speed, which FixedUpdate passes on when it starts that
        // clip.
        this.m_szNextAniName = szNextAniName;
        this.m_isNextAniLoop = isNextAniLoop;
        this.m_fNextAniSpeed = fNextAniSpeed;

        if (m_szCurAniName != szAniName)
        {
            if (m_szCurSound != string.Empty)
            {
                GameObject objCurLandSound = GameObject.Find(m_szCurSound);
                if (null != objCurLandSound && null != objCurLandSound.audio)
                {
                    AudioSource clsCurLandSound = objCurLandSound.audio;

                    clsCurLandSound.Stop();
                }
            }

            this.m_szCurAniName = szAniName;
            this.m_szCurSound = szSoundName;

            if (!this.animation.IsPlaying(szAniName))
            {
                this.animation.Stop();
                if (m_szCurAniName != string.Empty)
                {
                    try
                    {
                        this.animation[szAniName].wrapMode = (isLoop == true) ? WrapMode.Loop : WrapMode.Once;
                        this.animation.CrossFade(szAniName, this.animation[szAniName].length / 5.0f);

                        SetAniSpeed(fAniSpeed);

                        if (szSoundName != string.Empty)
                        {
                            GameObject objLandSound = GameObject.Find(szSoundName);
                            if (null != objLandSound)
                            {
                                AudioSource clsLandSound = objLandSound.audio;
                                clsLandSound.loop = isLoop;
                                clsLandSound.Play();
                            }
                        }
                    }
                    catch (System.NullReferenceException e)
                    {
                        Define.LogError("animation[" + szAniName + "] is Null " + e.Message);
                    }
                }
            }
        }
    }
    //------------------------------------------------------------------------
    public bool IsPlaying()
    {
        return this.animation.isPlaying;
    }
    //------------------------------------------------------------------------
    public bool IsPlaying(string strAniName)
    {
        return this.animation.IsPlaying(strAniName);
    }
    //------------------------------------------------------------------------
    public void Stop()
    {
        this.animation.Stop();

        // Clearing the names lets the next Start with any name, including the same clip, begin
        // playback.
        m_szCurAniName = string.Empty;
        m_szCurSound = string.Empty;
    }
    //------------------------------------------------------------------------
    public void SetAniSpeed(float fAniSpeed)
    {
        m_fAniSpeed = fAniSpeed;

        foreach (AnimationState animState in this.animation)
        {
            // The speed is an offset from normal: 0 gives 1x, 0.5 gives 1.5x and -1 freezes. It is
            // applied to every state, not only the current clip.
            animState.speed = 1.0f + 1.0f * fAniSpeed;
        }
    }
    //------------------------------------------------------------------------
    public void Pause(bool isPause)
    {
        if (isPause)
        {
            foreach (AnimationState animState in this.animation)
            {
                // A second pause finds the speed already at zero and keeps the one saved first.
                if (animState.speed != 0.0f)
                {
                    // The saved speed is that of the last state enumerated with a nonzero speed,
                    // so resuming gives every state one shared speed.
                    m_fPauseSpeed = animState.speed;
                }
            }

            foreach (AnimationState animState in this.animation)
            {
                animState.speed = 0.0f;
            }
        }
        else
        {
            foreach (AnimationState animState in this.animation)
            {
                animState.speed = m_fPauseSpeed;
            }
        }
    }
    //------------------------------------------------------------------------
    public void SetNextAni(string strNextAni, bool isNextLoop, float fNextSpeed)
    {
        // Replaces the queue without touching the current clip. FixedUpdate starts the queued clip
        // once the current one stops.
        this.m_szNextAniName = strNextAni;
        this.m_isNextAniLoop = isNextLoop;
        this.m_fNextAniSpeed = fNextSpeed;
    }

    public string GetAniName()
    {
        return this.m_szCurAniName;
    }

    //------------------------------------------------------------------------
    public float GetAniSpeed()
    {
        // Returns the offset given to SetAniSpeed, not the resulting playback speed; 0.5 here
        // means 1.5x.
        return m_fAniSpeed;
    }
}
