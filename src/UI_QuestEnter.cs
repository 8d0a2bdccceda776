/*
 * Keeps a quest button floating above an NPC in the village and opens that NPC's quest window on
 * click. SetData gives it the NPC's transform, and Update follows that transform each frame.
 * OnClickQuestEnter reads the NPCManager on the same transform, so SetData must come first.
 */
using UnityEngine;

/***********************************************************************************
 * Parent		: 
 * FileName     : UI_QuestEnter.cs
 * Created Date : 2019.11.02
 * Description  : 마을 npc 위치에 그려지는 퀘스트 관련 UI관리.
 ***********************************************************************************/

public class UI_QuestEnter : MonoBehaviour
{
	private Transform m_transform;

	private void Update()
	{
		if (m_transform == null)
			return;

		// Converts the world position to the screen with the scene camera, moves it 30 pixels up,
		// then maps it into the UI camera's world with z set to 0.
		Vector3 newPosition = Camera.main.WorldToScreenPoint(m_transform.position);
		newPosition = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(newPosition.x, newPosition.y + 30, 0));
		newPosition = new Vector3(newPosition.x, newPosition.y, 0);
		transform.position = newPosition;
	}

	public void SetData(Transform _tr)
	{
		m_transform = _tr;
	}

	public void OnClickQuestEnter()
	{
		var window = UIManager.Instance.ShowWindow(UIManager.WindowState.NpcQuest);
		window.GetComponent<UI_NpcQuest>().SetData(m_transform.GetComponent<NPCManager>().m_Index);
	}

}
