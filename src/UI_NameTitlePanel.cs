/*
 * A title selection window. On show it points a list view at the user's owned titles, and each row
 * is filled through UI_NameTitleItem with the current selection and OnClickItem as its callback.
 * Clicking a row stores that title index and redraws the name and effect lines. Equip writes the
 * index to user data, refreshes the top bar, closes the window and refreshes the hero's name tag.
 */
using UnityEngine;

public class UI_NameTitlePanel : UIWindow
{
	public GameObject m_objItem;
	public UIScrollView m_scrollView;
	public UILabel m_labelTitle;
	public UILabel m_labelValue;

	private int m_index;

	private CUIListView m_cuiListView = new CUIListView();

	public override void DoInit()
	{
		base.DoInit();
	}

	public override void DoShow(int aDepth)
	{
		base.DoShow(aDepth);

		m_cuiListView.m_Item = m_objItem;
		m_cuiListView.m_ItemList = m_scrollView.gameObject;
		m_cuiListView.m_ItemPadding = new Vector2(0.0f, 5.0f);

		// The row count is the number of owned titles; row i looks up the title id
		// UserData.Title[i] in the title DB.
		m_cuiListView.OnGetItemCount = () => { return UserData.Instance.Title.Count; };
		m_cuiListView.OnUpdateItem = (int _index, GameObject _go) =>
		{
			_go.GetComponent<UI_NameTitleItem>().SetData(DataManager.NameTitleDB.NAME_TITLE_DATA[UserData.Instance.Title[_index]], m_index, OnClickItem);
		};

		// The chosen index is set before Init, so the rows are drawn with the right highlight even
		// when UpdateData returns early for no selection (-1).
		m_index = UserData.Instance.SelectTitleIndex;

		m_cuiListView.Init();

		UpdateData();
	}

	private void OnClickItem(int _index)
	{
		// m_index holds a title DB key, not a row position in the list.
		m_index = _index;

		UpdateData();
	}

	/// <summary>
	/// The top bar is updated after SelectTitleIndex is written, so it reads the new title.
	/// </summary>
	public void OnClickEquip()
	{
		UserData.Instance.SelectTitleIndex = m_index;

		MonoSingleton<TopUIPanel>.Instance.UpdateData();

		UIManager.Instance.HideWindow();
		if (MonoSingleton<LobbyManager>.Instance.m_heroController.CharacterNameTag != null)
		{
			MonoSingleton<LobbyManager>.Instance.m_heroController.CharacterNameTag.Refresh();
		}
	}

	private void UpdateData()
	{
		// With -1 the method returns before the list refresh, so the rows keep their current
		// highlight.
		if (m_index == -1)
		{
			// 보유중인 칭호가 없을 때.
			m_labelTitle.text = string.Empty;
			m_labelValue.text = string.Empty;

			return;
		}

        NAME_TITLE_DATA nameTitle = DataManager.NameTitleDB.NAME_TITLE_DATA[m_index];

        m_labelTitle.text = nameTitle.Name;
        m_labelValue.text = string.Empty;

        // Effect types and values are paired by position, with a newline only between entries; two
        // effects give "line1\nline2", with no newline at the end.
        for (int i = 0, count = nameTitle.EffectType.Count; i < count; i++)
        {
            m_labelValue.text += GetData(nameTitle.EffectType[i], nameTitle.EffectValue[i]);

            if (i + 1 < count)
            {
                m_labelValue.text += "\n";
            }
        }

        // The rows are redrawn so the highlight moves to the new m_index.
        m_cuiListView.Refresh();
	}

	/// <summary>
	/// Maps a stat type and value to one display line; types not in the switch give an empty
	/// string, which still takes a line in the joined text.
	/// </summary>
	private string GetData(STATAUS_TYPE _type, int _value)
	{
		string data = string.Empty;

		switch (_type)
		{
			case STATAUS_TYPE.SHORT_ATK:
				{
					data = string.Format("근접 공격력 + {0}", _value);
				}
				break;

			case STATAUS_TYPE.LONG_ATK:
				{
					data = string.Format("원거리 공격력 + {0}", _value);
				}
				break;

			case STATAUS_TYPE.MAGIC_ATK:
				{
					data = string.Format("마법 공격력 + {0}", _value);
				}
				break;

			case STATAUS_TYPE.ALL_ATK:
				{
					data = string.Format("모든 공격력 + {0}", _value);
				}
				break;

			case STATAUS_TYPE.DEF:
				{
					data = string.Format("방어력 + {0}", _value);
				}
				break;

			case STATAUS_TYPE.HP:
				{
					data = string.Format("체력 + {0}", _value);
				}
				break;

			case STATAUS_TYPE.ENERGY:
				{
					data = string.Format("마나 + {0}", _value);
				}
				break;

			case STATAUS_TYPE.ENERGY_INCREASE:
				{
					data = string.Format("마나 증가율 + {0}", _value);
				}
				break;

			case STATAUS_TYPE.MOVE_SPEED:
				{
					data = string.Format("이동속도 + {0}", _value);
				}
				break;
		}

		return data;
	}
}
