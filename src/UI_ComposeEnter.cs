/*
 * Keeps this UI element floating above a tracked world object and, when clicked, opens the compose
 * window on the equipment tab.
 */
using UnityEngine;

public class UI_ComposeEnter : MonoBehaviour {

	private Transform m_transform;

	void Update () {
		if (m_transform == null) {
			return;
		}

		// The target is projected to screen pixels and lifted 30 pixels. It is then converted into
		// UI camera space, and z is zeroed.
		Vector3 screenPos = Camera.main.WorldToScreenPoint (m_transform.position);
		screenPos = UICamera.mainCamera.ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y + 30f, 0f));
		screenPos = new Vector3 (screenPos.x, screenPos.y, 0f);
		
		transform.position = screenPos;
	}
	
	public void SetData(Transform _tr)
	{
		m_transform = _tr;
	}
	
	public void OnClickComposeEnter()
	{
		var obj =  UIManager.Instance.ShowWindow (UIManager.WindowState.Compose, false);
		obj.GetComponent<UI_ComposePanel> ().SetData (UI_ComposePanel.USER_WINDOW_TYPE.EQUIP);
	}
}
