using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list behind every scrolling window: one row from m_Item under m_ItemList for each of
/// OnGetItemCount, each filled by OnUpdateItem with its index.
/// </summary>
public class CUIListView
{
	public GameObject m_Item = null;
	public GameObject m_ItemList = null;
	public Vector2 m_ItemPadding = Vector2.zero;

	public Func<int> OnGetItemCount = null;
	public Action<int, GameObject> OnUpdateItem = null;

	public bool m_init = false;

	private List<CListViewItem> m_itemList = new List<CListViewItem>();

	/// <summary>
	/// Builds the rows anew; a window calls it again each time it is shown.
	/// </summary>
	public void Init()
	{
		m_init = true;
		Reset();
	}

	/// <summary>
	/// Drops every row and builds them again from the current count. Before Init nothing is set up,
	/// so it does nothing.
	/// </summary>
	public void Reset()
	{
		if (!m_init)
			return;

		for (int i = 0; i < m_itemList.Count; i++)
		{
			m_itemList[i].m_GameObject.SetActive(false);
			UnityEngine.Object.Destroy(m_itemList[i].m_GameObject);
		}
		m_itemList.Clear();
		Refresh();
	}

	/// <summary>
	/// Adds or removes rows to match the count and fills every row again; true also scrolls back
	/// to the top.
	/// </summary>
	public void Refresh(bool _resetPosition = true)
	{
		if (!m_init)
			return;

		int count = OnGetItemCount != null ? OnGetItemCount() : 0;

		while (m_itemList.Count > count)
		{
			CListViewItem last = m_itemList[m_itemList.Count - 1];
			last.m_GameObject.SetActive(false);
			UnityEngine.Object.Destroy(last.m_GameObject);
			m_itemList.RemoveAt(m_itemList.Count - 1);
		}

		while (m_itemList.Count < count)
		{
			CListViewItem item = new CListViewItem();
			item.m_Index = m_itemList.Count;
			item.m_GameObject = NGUITools.AddChild(m_ItemList, m_Item);
			item.m_GameObject.SetActive(true);
			UIWidget widget = item.m_GameObject.GetComponent<UIWidget>();
			float height = (widget != null ? widget.height : 0) + m_ItemPadding.y;
			item.m_GameObject.transform.localPosition = new Vector3(0, -item.m_Index * height, 0);
			m_itemList.Add(item);
		}

		for (int i = 0; i < m_itemList.Count; i++)
		{
			if (OnUpdateItem != null)
				OnUpdateItem(m_itemList[i].m_Index, m_itemList[i].m_GameObject);
		}

		if (_resetPosition)
		{
			UIScrollView scrollView = m_ItemList.GetComponent<UIScrollView>();
			if (scrollView != null)
				scrollView.ResetPosition();
		}
	}
}
