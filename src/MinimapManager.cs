/*
 * Places one marker per monster on a minimap. AddSpritePoint creates or reactivates a child copy
 * of m_objItem keyed by the monster's Transform. Each frame, Update moves the markers of living
 * monsters to their clamped x/z offset from the player.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage;


	/// <summary>
	/// NPC들의 위치를 미니맵에 띄워줌 img_Circular에 서브로 넣어줘야함
	/// </summary>
public class MinimapManager : MonoSingleton<MinimapManager>
{
    public GameObject m_objItem;

	private Transform	m_transformPlayer;
	private Dictionary<Transform, GameObject>	m_dicSprite = new Dictionary<Transform, GameObject>();

	private float	m_clampRadius = 60f;

	void Start ()
	{
		// Finds the object named Character once; Update needs it set for every offset it computes.
		m_transformPlayer = GameObject.Find("Character").GetComponent<Transform>();
	}

	public void AddSpritePoint (Transform _transform)
	{
		if(m_dicSprite.ContainsKey(_transform) == false)
		{
			GameObject	_objPoint = NGUITools.AddChild(gameObject, m_objItem);
			_objPoint.SetActive(true);
			m_dicSprite.Add(_transform, _objPoint);
		}
		else
		{
			m_dicSprite[_transform].SetActive(true);
		}
	}

	public void DisablePoint (Transform _transform)
	{
		m_dicSprite[_transform].SetActive(false);
	}

	public void DeletePoint ()
	{
		foreach(KeyValuePair<Transform, GameObject> _pair in m_dicSprite)
		{
			Destroy(_pair.Value);
		}

		m_dicSprite.Clear();
	}

	void Update ()
	{
		foreach(KeyValuePair<Transform, CharacterCtrl> _pair in BattleManager.Instance.MONSTER_LIST)
		{
			if(_pair.Value.IsAlive == true)
			{
				Vector3	distance = _pair.Value.transform.position - m_transformPlayer.position;
				// Example: a monster 80 units east of the player gives offset (80,0,0), which is
				// clamped to length 60, so its marker sits at local (60,0) on the rim.
				Vector3	v = Vector3.ClampMagnitude(distance, m_clampRadius);

				// World z becomes the marker's local y. Every monster in MONSTER_LIST must have
				// been passed to AddSpritePoint, or this indexer throws KeyNotFoundException.
				m_dicSprite[_pair.Key].transform.localPosition = new Vector3(v.x, v.z, 0f);
			}
		}
	}
}
