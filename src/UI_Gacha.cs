/*
 * Runs a gacha draw window. SetData rolls every prize up front, grants each item at once, records
 * the prizes for display, and requests a Google saved-game save with GachaStart as callback.
 * GachaStart detaches itself from the save-result event, hides the loading indicator and starts
 * the Effect coroutine. Effect shakes and opens the box animation, then deals one card per
 * recorded prize into a five-column grid. The close button is hidden by SetData and reappears only
 * after the last card is placed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One drawn prize: its item index and count, kept until the reveal shows it.
/// </summary>
public class GACHGA_ITEM_DATA
{
    public int ItemIndex;
    public int ItemCount;
}

public class UI_Gacha : UIWindow
{
    public Animator m_animator;
    public Transform m_trItemParent;
    public GameObject m_objItem;
    public GameObject m_objCloseBtn;

    GACHA_DATA m_gachaData = null;
    int m_index = 0;
    /// <summary>
    /// Number of rolls per draw; SetData overwrites this default of 10.
    /// </summary>
    int m_itemCount = 10;

    List<GACHGA_ITEM_DATA> m_gachaItemData = new List<GACHGA_ITEM_DATA>();

    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow( int aDepth )
    {
        base.DoShow( aDepth );
        // Clears the cards of a previous draw when the window is shown again.
        NGUITools.DestroyChildren(m_trItemParent);
    }

    public void SetData(int _index, int _itemCount)
    {
        m_gachaItemData.Clear();

        m_index = _index;
        m_itemCount = _itemCount;
        m_gachaData = DataManager.GachaDB.GACHA_DATA[m_index];

        //당첨 아이템 인덱스, 갯수 미리 저장
        for (int j = 0; j < m_itemCount; j++)
        {
            // Each roll is 1 to 100 inclusive and is compared with the groups' running percent
            // total. For example, with percents 70 and 30 a roll of 85 passes the first group and
            // selects the second, where the total reaches 100.
            int random = Random.Range(1, 101);
            int prob = 0;
            for (int i = 0; i < m_gachaData.ItemGroupIndex.Count; i++)
            {
                prob += m_gachaData.ItemGroupPercent[i];
                // If the percents add to less than the roll, that roll grants nothing and adds no
                // card, so the reveal shows one card fewer.
                if (prob >= random)
                {
                    GACHA_ITEM_GROUP_DATA item_group = DataManager.GachaDB.GACHA_ITEM_GROUP_DATA[m_gachaData.ItemGroupIndex[i]];
                    // Within the chosen group each listed item is equally likely, and it is
                    // granted at once, before the save or any animation.
                    int randomIndex = Random.Range(0, item_group.ItemIndex.Count);

                    UserData.Instance.SetItemCount(item_group.ItemIndex[randomIndex], item_group.ItemCount[randomIndex], true);

                    GACHGA_ITEM_DATA itemData = new GACHGA_ITEM_DATA();
                    itemData.ItemIndex = item_group.ItemIndex[randomIndex];
                    itemData.ItemCount = item_group.ItemCount[randomIndex];
                    m_gachaItemData.Add(itemData);

                    break;
                }
            }
        }

        //구글서버에 세이브하고
        UserData.Instance.GoogleSave(GachaStart);

        //문열리는거 전까지 재오픈불가
        m_objCloseBtn.SetActive(false);
    }

    void GachaStart(GP_SpanshotLoadResult result)
    {
        // Unsubscribing stops a later save result from calling this method again and restarting
        // the reveal.
        GooglePlaySavedGamesManager.ActionGameSaveResult -= GachaStart;

        Debug.Log("ActionGameSaveResult: " + result.Message);
        if (result.IsSucceeded)
        {
            Debug.Log("Games Saved: " + result.Snapshot.meta.Title);
        }
        else
        {
            Debug.Log("Games Save Failed");
        }

        // The reveal starts whether the save succeeded or failed; only the log differs.
        MonoSingleton<LoadingManager>.Instance.ShowLoading(false);

        StartCoroutine("Effect");
    }

    IEnumerator Effect()
    {
        WaitForSeconds _waitSecond = new WaitForSeconds(1f);
        iTween.ShakeRotation(m_animator.gameObject, iTween.Hash("z", 20f, "time", 1f));
        yield return _waitSecond;
        m_animator.SetBool("Open", true);

        _waitSecond = new WaitForSeconds(2.5f);
        yield return _waitSecond;

        _waitSecond = new WaitForSeconds(0.1f);

        for (int i = 0; i < m_gachaItemData.Count; i++)
        {
            GameObject _obj = Instantiate(m_objItem);
            _obj.gameObject.SetActive(true);
            _obj.transform.parent = m_trItemParent;
            _obj.transform.localScale = Vector3.one;
            _obj.transform.localPosition = new Vector3(0, -230, 0);

            _obj.GetComponent<UI_GachaItem>().SetData(m_gachaItemData[i].ItemIndex, m_gachaItemData[i].ItemCount);

            // Cards slide from (0, -230) into a grid five wide, 200 units apart, starting at
            // (-400, 200). For example, card 7 lands in column 2, row 1, which is (0, 0).
            iTween.MoveTo(_obj, iTween.Hash("position", new Vector3(-400 + i % 5 * 200, 200 - 200 * (i / 5), 0), "islocal", true, "time", .3f));
            yield return _waitSecond;
        }

        //가챠 끝
        m_objCloseBtn.SetActive(true);
    }
}
