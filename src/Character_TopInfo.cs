/*
 * Keeps an NPC's name label floating above the NPC on screen and opens the store window when a
 * random-store NPC's touch area is clicked. SetData must run first, because Update reads the
 * transform it stores.
 */
using UnityEngine;

public class Character_TopInfo : MonoBehaviour {
	public GameObject	m_Touch;
	public UILabel		m_label = null;

	private Transform	m_transform;
	private NPC_DATA	m_NPC_DATA;

	public void SetData( Transform _transform, NPC_DATA aNPC_DATA )
	{
		m_NPC_DATA = aNPC_DATA;

		UIEventListener.Get(m_Touch).onClick = OnClick_Touch;

		m_transform = _transform;
		m_label.text = m_NPC_DATA.NpcName;
	}

	void Update () {
		Vector3 WPos = Camera.main.WorldToScreenPoint( m_transform.position );
		// The projected point is raised 30 screen pixels before being mapped into UI space.
		Vector3 TargetPos = UICamera.mainCamera.ScreenToWorldPoint( new Vector3( WPos.x, WPos.y + 30, 0) );
		transform.position = TargetPos;
	}

	void OnClick_Touch( GameObject go )
	{
		switch( m_NPC_DATA.Type )
		{
			case NPC_TYPE.RandomStore:
				UIManager.Instance.ShowWindow( UIManager.WindowState.Store, false );
			break;
		}
	}
}
