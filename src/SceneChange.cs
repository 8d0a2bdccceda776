/*
 * Shows a random GlobalValue.SceneMessage entry in the comment label on start.
 */
using UnityEngine;

public class SceneChange : MonoBehaviour
{
	public UILabel m_labelComment;

	void Start()
	{
		int rand = UnityEngine.Random.Range(0, GlobalValue.SceneMessage.Length);
		m_labelComment.text = GlobalValue.SceneMessage[rand];
	}
}
