/*
 * Floating campfire panel that follows a world anchor and mirrors FirepitManager's state. Refresh,
 * also run on enable, shows the idle or play child to match FIRE_PIT_TYPE. Update repositions the
 * panel and writes the owner's name and the remaining cycle time every frame. OnClickPlay opens a
 * confirm dialog whose Yes path checks for five gems, lights the fire, passes the cost to SetCash
 * and updates the top bar.
 */
using UnityEngine;

public class FirepitUI : MonoSingleton<FirepitUI>
{
    public GameObject m_objIdle;
    public GameObject m_objPlay;

    public Transform  m_transform;

    public UILabel m_labelTimer;


    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Each child is active exactly when the type matches its state, so with the two-value enum
        // one of them is always on.
        if (m_objIdle.activeSelf != (MonoSingleton<FirepitManager>.Instance.FIRE_PIT_TYPE == FirepitManager.FIREPIT_TYPE.IDLE))
            m_objIdle.SetActive(MonoSingleton<FirepitManager>.Instance.FIRE_PIT_TYPE == FirepitManager.FIREPIT_TYPE.IDLE);
        if (m_objPlay.activeSelf != (MonoSingleton<FirepitManager>.Instance.FIRE_PIT_TYPE == FirepitManager.FIREPIT_TYPE.PLAY))
            m_objPlay.SetActive(MonoSingleton<FirepitManager>.Instance.FIRE_PIT_TYPE == FirepitManager.FIREPIT_TYPE.PLAY);
    }

    private void Update()
    {
        if(m_transform == null)
        {
            // Losing the anchor destroys this panel.
            Destroy(gameObject);
            return;
        }

        // The anchor goes to screen pixels through the main camera, is lifted 30 pixels, and is
        // mapped back through the NGUI camera. Z is then zeroed to keep the panel on the UI plane.
        Vector3 worldPos = Camera.main.WorldToScreenPoint(m_transform.position);
        worldPos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(worldPos.x, worldPos.y + 30.0f, 0.0f));
        worldPos = new Vector3(worldPos.x, worldPos.y, 0.0f);
        transform.position = worldPos;
        
        // Example: a Timer of 125.4 gives 2 minutes and 5 seconds, shown as 02:05.
        int min = Mathf.FloorToInt(MonoSingleton<FirepitManager>.Instance.Timer / 60);
        int sec = (int)(MonoSingleton<FirepitManager>.Instance.Timer % 60);

        m_labelTimer.text = string.Format("{0}의 모닥불\n\n스테미너 충전까지\n{1}:{2}", NGUIText.EscapeSymbols(MonoSingleton<FirepitManager>.Instance.PlayerName), min.ToString("00"), sec.ToString("00"));
    }

    public void OnClickPlay()
    {
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.Message);
        window.GetComponent<UI_Message>().SetData("[00ABFFFF]보석 5개[-]를 지불하고 모닥불을\n피우시겠습니까?\n마을에서 벗어나면 모닥불이 사라집니다.\n(지속 시간 : 30분)", "예", "아니오", Firepit_Yes, Firepit_No);
    }

    private void Firepit_Yes()
    {
        // The balance is checked before anything changes. A short balance shows the lack message
        // and returns without hiding the dialog.
        if(UserData.Instance.CashCompare(CASH_TYPE.CASH, 5) == false)
        {
            GlobalValue.LackCashMessage(CASH_TYPE.CASH, "Cover_UI");
            return;
        }

        // Enable runs before SetCash and before the top bar is updated.
        MonoSingleton<FirepitManager>.Instance.Enable();
        UserData.Instance.SetCash(CASH_TYPE.CASH, 5);
        MonoSingleton<TopUIPanel>.Instance.UpdateData();

        UIManager.Instance.HideWindow();
    }

    private void Firepit_No()
    {
        UIManager.Instance.HideWindow();
    }
}
