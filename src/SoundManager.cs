/*
 * A persistent singleton that plays music on one AudioSource and effects on a pool of sources.
 * Every clip loaded from Resources is cached by name in one shared dictionary. The BGM and SFX
 * switches are read from PlayerPrefs in Awake; SetBGM mutes by volume, and SetSFX makes OnPlaySFX
 * return early. PlayBGM crossfades by starting PlayBGMCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoSingleton<SoundManager>
{
    // Bgm Sound Source
    public AudioSource m_bgmSource;

       // Sfx Sound Source
       public AudioSource[] m_sfxSource;

       // BGM / SFX 사용 여부
       private bool m_bgm;
       private bool m_sfx;

       // List AudioClip 
       private Dictionary<string, AudioClip> m_audioClip = new Dictionary<string, AudioClip>();


    void Awake()
    {
        DontDestroyOnLoad(this);

        // Missing keys default to 1, so both are on at first run. SetBGM and SetSFX change only
        // these fields, never the stored prefs.
        m_bgm = PlayerPrefs.GetInt("BGM", 1) == 1;
        m_sfx = PlayerPrefs.GetInt("SFX", 1) == 1;

        if(m_bgm == true)   m_bgmSource.volume = 1f;
        else                m_bgmSource.volume = 0f;
    }

    public void SetBGM(bool _enable)
    {
        m_bgm = _enable;

        if(m_bgm == true)   m_bgmSource.volume = 1f;
        else                m_bgmSource.volume = 0f;
    }

    public void SetSFX(bool _enable)
    {
        m_sfx = _enable;
    }

    public void PlayBGM(BGM_SOUND_TYPE _type, string _name)
    {
        string path = string.Empty;

        switch(_type)
        {
             case BGM_SOUND_TYPE.INTRO :
             path = ResourcePath.PATH_RESOURCE_SOUND_BGM_INTRO;
             break;

             case BGM_SOUND_TYPE.LOBBY :
             path = ResourcePath.PATH_RESOURCE_SOUND_BGM_LOBBY;
             break;

             case BGM_SOUND_TYPE.BATTLE :
             path = ResourcePath.PATH_RESOURCE_SOUND_BGM_BATTLE;
             break;
        }

        // Music and effects share one cache keyed by name alone, so the first path a name is
        // loaded from is reused by later calls of either kind.
        if(m_audioClip.ContainsKey(_name) == false)
        {
                            AudioClip   _clip = Resources.Load<AudioClip>(path + _name);
                            m_audioClip.Add(_name, _clip);
        }

        StartCoroutine("PlayBGMCoroutine", m_audioClip[ _name ]);
    }

        public void OnPlaySFX (string _audioName)
	{
           if(m_sfx == false)   return;

           // 현재 오디오 리스트에 없으면 리스트에 추가하고 클립을 불러옴
		if(m_audioClip.ContainsKey(_audioName) == false)
		{
                          AudioClip _clip = Resources.Load<AudioClip>("Sound/SFX/"+_audioName);
			m_audioClip.Add(_audioName, _clip);
		}
		
		// 재생 중이 아닌 첫 오디오 소스로 출력
		for(int i=0; i<m_sfxSource.Length; ++i)
		{
			// If every source is busy, the effect is dropped.
			if(m_sfxSource[i].isPlaying == false)
			{
				m_sfxSource[i].PlayOneShot(m_audioClip[_audioName]);
                break;

            }
		}
    }

	private IEnumerator PlayBGMCoroutine (AudioClip _clip)
	{	
            WaitForSeconds	_waitForSecond = new WaitForSeconds(0.05f);

            // Fade out
		if(m_bgm == true)
		{
			// Ten steps of 0.1 every 0.05 seconds, so the fade out and the fade in each take about
			// half a second.
			for(int i=0; i<10; ++i)
			{
				m_bgmSource.volume -= 0.1f;

				yield return _waitForSecond;
			}
		}
		
		m_bgmSource.clip = _clip;
		m_bgmSource.Play();

            // Fade in
		if(m_bgm == true)
		{
			for(int i=0; i<10; ++i)
			{
				m_bgmSource.volume += 0.1f;

           		yield return _waitForSecond;
			}
		}
	}
}
