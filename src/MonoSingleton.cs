/*
 * Gives subclass T one shared instance, taken from the first Awake or found in the scene on first
 * access, and cleared on quit.
 */
using UnityEngine;

abstract public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	static T m_Instance = null;
	protected MonoSingleton(){}

	public static T Instance
	{
		get 
		{
			if(m_Instance == null)
			{
				// Used only when no Awake has run yet; logs an error and returns null if no T
				// exists in the scene.
				m_Instance = FindObjectOfType(typeof(T)) as T;
				if(m_Instance == null)
				{
					Debug.LogError("No instance of " + typeof(T));
					return null;
				}
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		if(m_Instance == null)
		{
			m_Instance = this as T;
		}
	}

	void OnApplicationQuit()
	{
		m_Instance = null;
	}
}
