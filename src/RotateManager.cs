/*
 * Registers an NGUI drag listener on its object and only logs each drag delta.
 */
using UnityEngine;

public class RotateManager : MonoBehaviour
{
	void Start ()
	{
		UIEventListener.Get(gameObject).onDrag = OnDrag;
	}

	void OnDrag (GameObject _go, Vector2 _delta)
	{	
		Debug.Log(_delta);
	}
}
