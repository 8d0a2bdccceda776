/*
 * Shows a floating gathering prompt above a world object, gives a random item when clicked, then
 * blocks gathering until a cooldown ends. SetData must run first. It loads the gather entry, finds
 * or creates the user's cooldown record in UserData, and picks the starting state. Update keeps
 * the label over the object and, while waiting, counts down and returns to the gatherable state at
 * zero. OnClickItem writes the new end time into that shared record as a yyyyMMddHHmmss string.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Globalization;
using UnityEngine;

//채집아이템
public class UI_GetItem : MonoBehaviour
{
    private enum STATE_TYPE
    {
        WAIT,//쿨타임
        GET//채집가능
    }

    public UILabel m_labelComment;
    public UILabel m_labelBtnName;

    private int m_index;
    private Transform m_transform;
    private STATE_TYPE m_stateType = STATE_TYPE.GET;

    private USER_GET_ITEM_COOLTIME m_getItemCooltime;
    private GET_ITEM_DATA m_getItemData;
    /// <summary>
    /// End of the current cooldown; it keeps its default minimum value when the user had no record,
    /// so the first click is not blocked.
    /// </summary>
    private DateTime m_dateTime;

    private void Update()
    {
        // Nothing to follow until SetData has supplied a target.
        if (m_transform == null) return;

        Vector3 screenPos = Camera.main.WorldToScreenPoint(m_transform.position);
        // The target is projected to screen pixels by the main camera, raised 30 pixels, then
        // turned back into a world point for the UI camera.
        screenPos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y + 30, 0.0f));

        transform.position = new Vector3(screenPos.x, screenPos.y, 0.0f);

        switch (m_stateType)
        {
            case STATE_TYPE.WAIT:
                {
                    // Whole minutes are counted, so a cooldown of an hour or more shows them all,
                    // e.g. 1h05m10s shows 65:10.
                    TimeSpan timeSpan = m_dateTime - UnbiasedTime.Instance.Now();
                    if (timeSpan.TotalSeconds > 0)
                        m_labelComment.text = string.Format("채집 가능 시간까지\n{0:00}:{1:00}", (int)timeSpan.TotalMinutes, timeSpan.Seconds);
                    else
                    {
                        // Only the TREE type restores its gatherable text here; other types keep
                        // the last countdown text.
                        switch (m_getItemData.GetItemType)
                        {
                            case GET_ITEM_TYPE.TREE:
                                { m_labelComment.text = "나무 열매를 얻을 수 있습니다."; }
                                break;
                        }
                        m_stateType = STATE_TYPE.GET;
                    }
                }
                break;
        }

    }

    //UI데이터 정보를 입력합니다.
    public void SetData(int _index, Transform _transform)
    {
        m_index = _index;
        m_transform = _transform;
        m_getItemData = DataManager.GetItemDB.GET_ITEM_DATA[m_index];
        m_getItemCooltime = UserData.Instance.UserGetItemCoolTime.Find(I => I.Index == m_index);
        if (m_getItemCooltime != null)
        {
            // A stored time that fails to parse falls back to the current time, so the record
            // counts as already expired.
            try
            {
                m_dateTime = DateTime.ParseExact(m_getItemCooltime.CoolTime, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                m_dateTime = UnbiasedTime.Instance.Now();
            }

            if (m_dateTime > UnbiasedTime.Instance.Now()) m_stateType = STATE_TYPE.WAIT;
            else m_stateType = STATE_TYPE.GET;
        }
        else
        {
            // The new record goes into the user's list so OnClickItem can later store a cooldown
            // in it.
            m_getItemCooltime = new USER_GET_ITEM_COOLTIME();
            m_getItemCooltime.Index = m_index;
            UserData.Instance.UserGetItemCoolTime.Add(m_getItemCooltime);
        }

        switch (m_getItemData.GetItemType)
        {
            case GET_ITEM_TYPE.TREE:
                {
                    m_labelBtnName.text = "채집하기";
                    m_labelComment.text = "나무 열매를 얻을 수 있습니다.";
                }
                break;
        }
    }

    public void OnClickItem()
    {
        if (m_dateTime > UnbiasedTime.Instance.Now())
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("획득 할 수 없습니다.", "UI");
            return;
        }
        if (!UserData.Instance.GetInventorySlotCheck())
        {
            GlobalValue.ErrorMessage("UI");
            return;
        }

        // The cooldown length is in seconds from the gather entry; e.g. Time 300 clicked at
        // 12:00:00 ends at 12:05:00.
        m_dateTime = UnbiasedTime.Instance.Now().AddSeconds(m_getItemData.Time);
        m_getItemCooltime.CoolTime = m_dateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

        // Integer Random.Range excludes the upper bound, so every entry of ItemIndex can be
        // picked.
        int getItemIndex = UnityEngine.Random.Range(0, m_getItemData.ItemIndex.Count);
        int itemIndex = m_getItemData.ItemIndex[getItemIndex];

        // The upper bound is exclusive here too: min 1 and max 3 give 1 or 2, and equal bounds
        // give min.
        int itemCount = UnityEngine.Random.Range(m_getItemData.minCount, m_getItemData.maxCount);

        UserData.Instance.SetDailyQuest(MISSION_TYPE.COLLECT, 1);
        UserData.Instance.SetItemCount(itemIndex, itemCount, true);
        MonoSingleton<LobbyManager>.Instance.ShowGetItem(itemIndex, itemCount);

        //타이밍때문에 !
        m_stateType = STATE_TYPE.WAIT;
    }

}
