/*
 * Pause overlay: enabling it slows time to a thousandth and disabling it restores full speed. Exit
 * shows the defeat result without closing the panel.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour
{
    public Defense_ResultPanel m_resultPanel;

    void OnEnable()
    {
        Time.timeScale = 0.001f;
    }

    void OnDisable()
    {
        Time.timeScale = 1f;
    }

    public void OnClickBack()
    {
        gameObject.SetActive(false);
    }

    public void OnClickExit()
    {
        m_resultPanel.DEFEAT();
    }
}
