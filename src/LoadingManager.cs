/*
 * A persistent singleton that saves UserData whenever the app pauses or quits. It toggles a
 * loading panel and switches scenes through an intermediate SceneChange scene, remembering the
 * requested target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoSingleton<LoadingManager>
{
	public GameObject m_objLoadingPanel;
	private SCENE_TYPE m_currentScene = SCENE_TYPE.Intro;

	public SCENE_TYPE Scene {
		get {
			return m_currentScene;
		}
	}

	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
	}

	void OnApplicationPause (bool pause)
	{
		if (pause) {
			UserData.Instance.SaveData ();
		}
	}

	void OnApplicationQuit ()
	{
		UserData.Instance.SaveData ();
	}

	public void ShowLoading(bool _enable)
	{
		m_objLoadingPanel.SetActive(_enable);
	}

	public void LoadScene(SCENE_TYPE _sceneType)
	{
		// SceneChange is requested before the target's async load starts. m_currentScene becomes
		// the target at once, before loading finishes, and moving to Map drops any Photon
		// connection.
		SceneManager.LoadScene(SCENE_TYPE.SceneChange.ToString());
		m_currentScene = _sceneType;
		if(m_currentScene == SCENE_TYPE.Map) {
			if(PhotonNetwork.connected == true)	PhotonNetwork.Disconnect();
		}
		SceneManager.LoadSceneAsync(_sceneType.ToString());
	}

	public SCENE_TYPE GetCurrentScene ()
	{
		return m_currentScene;
	}
}
