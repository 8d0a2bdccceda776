/*
 * Keeps a set of UIPanels layered at fixed offsets above a target panel. When the component is
 * enabled, it waits for the end of the frame, then sets each panel's depth to the target's depth
 * plus that entry's m_index. For example, 10 + 2 = 12.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DepthManager : MonoBehaviour
{
    [System.Serializable]
    public class DepthItem
    {
        public UIPanel m_item;
        public int m_index;
    }

    public UIPanel m_targetObject;
    public DepthItem[] m_depthItem;

    void OnEnable()
    {
        StartCoroutine("NextFrameRefresh");
    }

    IEnumerator NextFrameRefresh()
    {
        yield return new WaitForEndOfFrame();

        Refresh();
    }

    public void Refresh()
    {
        if (m_targetObject == null)
        {
            return;
        }

        int top = m_targetObject.depth;

        for (int i = 0; i < m_depthItem.Length; i++)
        {
            m_depthItem[i].m_item.depth = top + m_depthItem[i].m_index;
        }
    }
}
