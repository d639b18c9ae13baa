/*
 * Plays background music on one AudioSource and effects on a pool of AudioSources found under
 * m_Sound, choosing clips by byte index into m_vecBGM and m_vecSound. Start reads the on/off flags
 * from option data, and most play calls return early while their flag is off. Effect methods claim
 * the first pool source that is idle or already holds the clip, so a sound is dropped when every
 * source is busy. PauseAllSound records the looping clips by index so that a later resume can
 * restart them through PlayLoopSound.
 */
using UnityEngine;
using System.Collections;

public class CSoundManager : MonoBehaviour
{
	public GameObject		m_BGM;
	public GameObject		m_Sound;
	
	public AudioClip[]		m_vecBGM;
	public AudioClip[]		m_vecSound;

	public bool				m_isBGM_On;
	public bool				m_isSound_On;

	/// <summary>
	/// Indices into m_vecSound of the clips that were looping when PauseAllSound(true) ran;
	/// PauseAllSound(false) replays them.
	/// </summary>
	ArrayList				m_alPlaySound	= new ArrayList();
	
	void Awake()
	{
	}

	
	// Use this for initialization
	void Start()
	{
		m_isBGM_On		= CXMLManager.m_clsOptionData.m_nBGM 	 == 1 ? true : false;
		m_isSound_On	= CXMLManager.m_clsOptionData.m_nEffect == 1 ? true : false;
		Define.Log("Awake = " + m_isBGM_On + " " + m_isSound_On);

		// PlayBGM ignores requests while music is off, so this stops anything the source is
		// already playing.
		if(!m_isBGM_On)
			StopBGM();
	}
	
	// BGM
	public void PlayBGM(byte bBGM)
	{
		if(!m_isBGM_On || !Global.IsActive(m_BGM))
			return;

		AudioSource	srcBGM	= m_BGM.GetComponent<AudioSource>();
		// Returns when the same track is already playing, so repeated calls do not restart it from
		// the beginning.
		if(srcBGM.isPlaying && srcBGM.clip == m_vecBGM[bBGM])
			return;

		srcBGM.Stop();
		srcBGM.clip	= m_vecBGM[bBGM];
		srcBGM.Play();
	}

	public void PauseBGM()
	{
		AudioSource	srcBGM	= m_BGM.GetComponent<AudioSource>();
		srcBGM.Pause();
	}

	public void ResumeBGM()
	{
		AudioSource	srcBGM	= m_BGM.GetComponent<AudioSource>();
		srcBGM.Play();
	}

	public void StopBGM()
	{
		AudioSource	srcBGM	= m_BGM.GetComponent<AudioSource>();
		if(srcBGM.isPlaying)
			srcBGM.Stop();
	}

	// Sound
	public void PlaySound(byte bSound)
	{
		if(!m_isSound_On)
			return;

		// The pool is fetched fresh on every call; Unity includes m_Sound itself and skips
		// inactive children.
		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			if(!sData.isPlaying)
			{
				sData.clip		= m_vecSound[bSound];
				sData.loop		= false;
				sData.volume	= 1f;
				sData.Play();
				break;
			}
		}
	}

	/// <summary>
	/// Same as PlaySound but with a caller-chosen volume; the one-argument overload resets the
	/// volume to 1.
	/// </summary>
	public void PlaySound(byte bSound, float fVolumn)
	{
		if(!m_isSound_On)
			return;

		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			if(!sData.isPlaying)
			{
				sData.clip		= m_vecSound[bSound];
				sData.loop		= false;
				sData.volume	= fVolumn;
				sData.Play();
				break;
			}
		}
	}

	/// <summary>
	/// Stops only the first playing source that holds this clip.
	/// </summary>
	public void StopSound(byte bSound)
	{
		if(!m_isSound_On)
			return;

		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			if(sData.isPlaying && sData.clip == m_vecSound[bSound])
			{
				sData.Stop();
				sData.clip	= null;
				sData.loop	= false;
				break;
			}
		}
	}

	/// <summary>
	/// Clears the whole pool, then plays on the first source, keeping whatever volume that source
	/// last had.
	/// </summary>
	public void PlaySound2(byte bSound)
	{
		if(!m_isSound_On)
			return;

		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			sData.Stop();
			sData.loop	= false;
			sData.clip	= null;
		}

		if(aSounds.Length > 0)
		{
			aSounds[0].clip	= m_vecSound[bSound];
			aSounds[0].Play();
		}
	}

	public void PlaySoundGroupVolumn(byte bMinIndex, byte bMaxIndex, float fVolumn)
	{
		if(!m_isSound_On)
			return;

		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			if(sData.isPlaying)
			{
				// The upper bound is inclusive here as for the random pick below, so a clip at
				// bMaxIndex that is already playing is stopped before it may play again.
				for(byte i = bMinIndex;i <= bMaxIndex;i++)
				{
					if(sData.clip == m_vecSound[i])
					{
						sData.Stop();
						sData.clip	= null;
						sData.loop	= false;
					}
				}
			}
		}

		// The int overload of Random.Range excludes its maximum, so the +1 makes bMaxIndex
		// reachable: with min 3 and max 5 it picks 3, 4 or 5.
		byte	bSound	= (byte)Random.Range((int)bMinIndex, bMaxIndex + 1);

		foreach(AudioSource sData in aSounds)
		{
			if(!sData.isPlaying)
			{
				sData.clip		= m_vecSound[bSound];
				sData.loop		= false;
				sData.volume	= fVolumn;
				sData.Play();
				return;
			}
		}
	}

	/// <summary>
	/// A source that already holds the clip is reused even if it has stopped, and it keeps its
	/// volume. Only if no source holds the clip is an idle source claimed at volume 1.
	/// </summary>
	public void PlayLoopSound(byte bSound)
	{
		if(!m_isSound_On)
			return;

		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			if(sData.clip == m_vecSound[bSound])
			{
				if(sData.loop && sData.isPlaying)
					return;

				sData.loop	= true;
				sData.Play();
				return;
			}
		}

		foreach(AudioSource sData in aSounds)
		{
			if(!sData.isPlaying)
			{
				sData.clip	= m_vecSound[bSound];
				sData.loop	= true;
				sData.volume	= 1f;
				sData.Play();
				return;
			}
		}
	}

	/// <summary>
	/// Leaves this clip as the only sound: every other source is stopped and cleared. If no source
	/// held the clip, source 0 takes it.
	/// </summary>
	public void PlayLoopSound2(byte bSound)
	{
		if(!m_isSound_On)
			return;

		bool	isFound	= false;

		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			if(sData.clip == m_vecSound[bSound])
			{
				if(!sData.loop || !sData.isPlaying)
				{
					sData.loop	= true;
					sData.Play();
				}

				isFound	= true;
			}
			else
			{
				sData.loop	= false;
				sData.Stop();
				sData.clip	= null;
			}
		}

		if(!isFound && aSounds.Length > 0)
		{
			aSounds[0].clip	= m_vecSound[bSound];
			aSounds[0].loop	= true;
			aSounds[0].Play();
		}
	}

	/// <summary>
	/// Runs even while sound is off. Only the first source holding the clip is checked, and a
	/// stopped one keeps its clip.
	/// </summary>
	public void StopLoopSound(byte bSound)
	{
		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			if(sData.clip == m_vecSound[bSound])
			{
				if(sData.isPlaying)
				{
					sData.Stop();
					sData.loop	= false;
					sData.clip	= null;
				}

				return;
			}
		}
	}

	public void StopAllSound()
	{
		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			sData.Stop();
			sData.loop	= false;
			sData.clip	= null;
		}
	}

	/// <summary>
	/// If the clip is already looping, only its volume is changed and it does not restart.
	/// </summary>
	public void PlayLoopSoundVolumn(byte bSound, float fVolumn)
	{
		if(!m_isSound_On)
			return;

		AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sData in aSounds)
		{
			if(sData.clip == m_vecSound[bSound])
			{
				if(sData.loop && sData.isPlaying)
				{
					sData.volume	= fVolumn;
					return;
				}

				sData.loop		= true;
				sData.volume	= fVolumn;
				sData.Play();
				return;
			}
		}

		foreach(AudioSource sData in aSounds)
		{
			if(!sData.isPlaying)
			{
				sData.clip		= m_vecSound[bSound];
				sData.loop		= true;
				sData.volume	= fVolumn;
				sData.Play();
				return;
			}
		}
	}

	/// <summary>
	/// Only looping, playing sources are recorded; one-shot sounds are stopped and lost.
	/// StopAllSound clears every clip, so PlayLoopSound on resume claims an idle source at volume
	/// 1, and a volume set through PlayLoopSoundVolumn is not restored. The list is kept after
	/// resuming.
	/// </summary>
	public void PauseAllSound(bool isPause)
	{
		if(!m_isSound_On)
			return;

		if(isPause)
		{
			m_alPlaySound.Clear();
			
			AudioSource[]	aSounds = m_Sound.GetComponentsInChildren<AudioSource>();
			foreach(AudioSource sData in aSounds)
			{
				if(sData.loop && sData.isPlaying)
				{
					// The index is found by matching the clip reference; a clip not in m_vecSound
					// is not recorded.
					for(byte i = 0;i < m_vecSound.Length;i++)
					{
						if(sData.clip == m_vecSound[i])
						{
							m_alPlaySound.Add(i);
							break;
						}
					}
				}
			}
			
			StopAllSound();
		}
		else
		{
			for(int i = 0;i < m_alPlaySound.Count;i++)
			{
				byte	bSound = (byte)m_alPlaySound[i];

				PlayLoopSound(bSound);
			}

		}
	}
}
