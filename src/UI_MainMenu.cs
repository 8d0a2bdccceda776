/*
 * Handles the main lobby menu. Menu buttons open a UIManager window and give it its starting tab
 * or mode. The chat and motion buttons toggle panels, and the motion buttons drive the lobby
 * hero's Animator through looping pose bools and one-shot triggers. Before each gesture, a chain
 * clears whichever pose bool is set, and the private Animation helper flags the movement
 * controller that matches the current Photon connection state. SetAdsTimer reads the ad cooldown
 * end time from UserData, and Update counts it down on the label every frame until it reaches zero
 * and switches itself off.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System;
using System.Globalization;
using UnityEngine.UI;
using ExitGames.Client;

public class UI_MainMenu : MonoSingleton<UI_MainMenu> {

    /// <summary>
    /// OnClickMotionPanel tweens the local x scale of this panel between 0 and 1, and m_motionPanel
    /// records which end it was last sent to.
    /// </summary>
    public GameObject m_objMotionPanel;
    /// <summary>
    /// OnClickChatMode toggles this chat area, and its activeSelf decides which button sprite is
    /// shown.
    /// </summary>
    public GameObject m_objChatMode;

    public UISprite m_spriteChatBtn;
	/// <summary>
	/// SetAdsTimer shows or hides this label's GameObject together with the m_adsTimer flag.
	/// </summary>
	public UILabel m_labelAdsTimer;

	private bool m_motionPanel = false;
    /// <summary>
    /// While this is true, Update recomputes the countdown every frame; only SetAdsTimer changes
    /// it.
    /// </summary>
    private bool m_adsTimer = false;
    /// <summary>
    /// Cooldown end time parsed in SetAdsTimer; it is only read while m_adsTimer is true.
    /// </summary>
    private DateTime m_adsTime;

    private void Update()
	{
		if (m_adsTimer)
		{
			// Remaining time is measured against UnbiasedTime rather than DateTime.Now, and it
			// becomes negative once the end time has passed.
			TimeSpan timespan = m_adsTime - UnbiasedTime.Instance.Now();
			
			// Only the Minutes and Seconds components are formatted, so 1 hour 5 minutes 3 seconds
			// remaining displays as 05:03.
			m_labelAdsTimer.text = string.Format("{0:D2}:{1:D2}",
				timespan.Minutes,
				timespan.Seconds
				);

			// At or past zero the timer turns itself off through SetAdsTimer, which also hides the
			// label, so later frames skip the formatting.
			if (timespan.TotalSeconds <= 0.0f)
				SetAdsTimer(false);
		}
	}

    #region 메뉴 버튼

    // 캐릭터
    public void OnClickCharacterInfo()
    {
        // ShowWindow returns the opened window, and its GameObject must carry
        // UI_CharacterInfoPanel, or GetComponent yields null and SetData throws. The handlers
        // below use the same open-then-SetData pattern to choose each window's starting tab.
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterInfo);
        window.GetComponent<UI_CharacterInfoPanel>().SetData(UI_CharacterInfoPanel.USER_WINDOW_TYPE.USER_INFO);
    }

    // 인벤토리
    public void OnClickInventory()
    {
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.Inventory);
        window.GetComponent<UI_InventoryPanel>().SetData(UI_InventoryPanel.USER_WINDOW_TYPE.EQUIP);
    }

    // 퀘스트
    public void OnClickQuest()
    {
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.Quest);
        window.GetComponent<UI_Quest>().SetData(QUEST_TYPE.DAILY);
    }

    // 상점
    public void OnClickShop()
    {
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.CashShop);
        window.GetComponent<UI_CashShop>().SetData(UI_CashShop.BUTTON_TYPE.TYPE_CASH);
    }

    // 업적
    public void OnClickAchievement()
    {
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.Achievement);
        window.GetComponent<UI_AchievementPanel>().SetData(ACHIEVEMENT_TYPE.NORMAL);
    }

    // 멀티
    public void OnClickMulti()
    {
        // The window chosen depends only on whether Photon reports the client inside a room: the
        // multiplayer window when outside one, the disconnect window when inside.
        if (PhotonNetwork.inRoom == false)
        {
            UIManager.Instance.ShowWindow(UIManager.WindowState.Multi);
        }
        else
        {
            UIManager.Instance.ShowWindow(UIManager.WindowState.MultiDisconnect);
        }
    }

    public void OnClickAds()
	{
        AdsManager.ShowAds();
    }

    // 설정
    public void OnClickOption()
    {
        UIManager.Instance.ShowWindow(UIManager.WindowState.Option);
    }
    #endregion

    // 채팅 모드
    public void OnClickChatMode()
    {
        // Flips the chat area's own active flag. activeSelf is read right after, so the sprite
        // follows the new state even when a parent object is inactive.
        m_objChatMode.SetActive(!m_objChatMode.activeSelf);

        if (m_objChatMode.activeSelf == true)
        {
            // normalSprite is set as well as spriteName so UIButton keeps showing the chosen
            // sprite when its hover or press state resets.
            m_spriteChatBtn.GetComponent<UIButton>().normalSprite = "btn_chat_f";
            m_spriteChatBtn.spriteName = "btn_chat_f";
        }
        else
        {
            m_spriteChatBtn.GetComponent<UIButton>().normalSprite = "btn_chat_n";
            m_spriteChatBtn.spriteName = "btn_chat_n";
        }
    }

    #region 모션
    // 모션
    public void OnClickMotionPanel()
    {
        // The flag flips at once, so a second click during the 0.3 second tween starts a new tween
        // back toward the other end.
        if (m_motionPanel == false)
        {
            m_motionPanel = true;
            // Only the local x scale is tweened: x 1 restores full width and x 0 collapses the
            // panel.
            iTween.ScaleTo(m_objMotionPanel, iTween.Hash("x", 1f, "time", 0.3f));
        }
        else
        {
            m_motionPanel = false;
            iTween.ScaleTo(m_objMotionPanel, iTween.Hash("x", 0f, "time", 0.3f));
        }
    }

    // 모션 긍정
    public void OnClickMotion_Yes()
    {
        // Each one-shot gesture first clears a looping pose bool so the trigger can play, and lets
        // the hero walk again. Only the first set bool in this order is cleared, which assumes at
        // most one pose is active at a time.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
            // Leaving the flying pose also tweens the Animator's GameObject back to local y 0 over
            // 0.3 seconds, which undoes the rise to 1.5 from OnClickMotion_Fly.
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
        }
        // Called after the chain, so the movement controller flag is already false when the
        // one-shot trigger fires.
        Animation(false);
        // A trigger rather than a bool: the Animator resets it once a transition consumes it, so
        // nothing has to clear it later.
        LobbyManager.Instance.m_heroController.Animator.SetTrigger("Yes Head");
    }

    // 모션 부정
    public void OnClickMotion_No()
    {
        // This clearing chain is the same as in OnClickMotion_Yes, and only the final trigger
        // differs. A change to the set of pose bools has to be copied into every motion handler.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
        }
        Animation(false);
        LobbyManager.Instance.m_heroController.Animator.SetTrigger("No Head");
    }

    // 모션 공격
    public void OnClickMotion_Hit()
    {
        // Same chain and order as the other one-shot gestures, followed by the punch trigger.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
        }
        Animation(false);
        LobbyManager.Instance.m_heroController.Animator.SetTrigger("Right Punch Attack");

    }

    // 모션 파이팅
    public void OnClickMotion_Fighting()
    {
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
        }
        Animation(false);
        LobbyManager.Instance.m_heroController.Animator.SetTrigger("Victory");
    }

    // 모션 제스처
    public void OnClickMotion_Clap()
    {
        // Clapping is left out of this chain so its current value survives to the toggle check
        // below, while any other set pose is cleared first.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
        }

        // Toggle: when Clapping is off, Animation(true) is called and Clapping set true; when it
        // is on, both go false. Example: while sitting, Clap clears Sitting and starts clapping; a
        // second Clap finds nothing to clear in the chain and stops clapping.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping") == false)
        {
            Animation(true);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", true);
        }
        else
        {
            Animation(false);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }

    }

    // 모션 울기
    public void OnClickMotion_Cry()
    {
        // Same shape as OnClickMotion_Clap, with Crying as the toggled bool and therefore the one
        // left out of the chain.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
        }

        // A second press while crying ends the pose and passes false to Animation.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying") == false)
        {
            Animation(true);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", true);
        }
        else
        {
            Animation(false);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
    }

    // 모션 앉기
    public void OnClickMotion_Sit()
    {
        // Sitting toggles like Clapping. Pressing Sit while lying down clears Lay Ground in the
        // chain and then sets Sitting, because Sitting was false.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
        }

        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting") == false)
        {
            Animation(true);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", true);
        }
        else
        {
            Animation(false);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
    }

    // 모션 눕기
    public void OnClickMotion_LayGround()
    {
        // Lay Ground is the toggled bool here, so it is the one excluded from the chain.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
        }

        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground") == false)
        {
            Animation(true);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", true);
        }
        else
        {
            Animation(false);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
    }

    // 모션 대화하기
    public void OnClickMotion_Talking()
    {
        // Talking is the toggled bool here and is excluded from this chain, but it appears in the
        // chain of every other motion handler.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
        }

        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking") == false)
        {
            Animation(true);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", true);
        }
        else
        {
            Animation(false);
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }
    }

    // 모션 날기
    public void OnClickMotion_Fly()
    {
        // Flying needs a nonzero Back_ID on the selected skin's character data. With 0 a notice is
        // shown and no animator or controller state changes.
        if (UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID == 0)
        {
            NoticeManager.Instance.ShowMessage("날개가 있어야 날 수 있습니다.", "UI");
            return;
        }

        // Fly Idle is not in this chain because the toggle below both reads it and clears it,
        // together with the height tween.
        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Clapping"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Clapping", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Crying"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Crying", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Sitting"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Sitting", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Lay Ground"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Lay Ground", false);
        }
        else if (LobbyManager.Instance.m_heroController.Animator.GetBool("Talking"))
        {
            LobbyManager.Instance.m_heroController.Animator.SetBool("Talking", false);
        }

        // Animation(false) is passed whether flying starts or stops, unlike the other toggled
        // poses, which pass true when the pose starts.
        Animation(false);

        if (LobbyManager.Instance.m_heroController.Animator.GetBool("Fly Idle") == false)
        {
            // Rises to local y 1.5 over 0.3 seconds. Every other motion handler's Fly Idle branch
            // repeats the return tween to 0.
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 1.5f, "time", 0.3f, "islocal", true));
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", true);
        }
        else
        {
            iTween.MoveTo(LobbyManager.Instance.m_heroController.Animator.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "islocal", true));
            LobbyManager.Instance.m_heroController.Animator.SetBool("Fly Idle", false);
        }
    }
    #endregion


    // 광고출력 쿨타임 표시
    public void SetAdsTimer(bool _enable)
	{
        // The flag and the label's visibility always change together, so Update only formats the
        // label while it is shown.
        m_adsTimer = _enable;
		m_labelAdsTimer.gameObject.SetActive(_enable);
	    // On enable, the end time is read from UserData.AdsTimer as a 14-digit invariant-culture
	    // string: a four-digit year, then two digits each for month, day, hour, minute and second.
	    // ParseExact throws FormatException unless the string matches exactly. Disabling leaves
	    // m_adsTime as it was.
	    if (_enable)
	        m_adsTime = DateTime.ParseExact(UserData.Instance.AdsTimer, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }

	/// <summary>
	/// Writes the m_animation flag on whichever movement controller drives the hero: the
	/// MoveController singleton when offline, or the hero's network controller once Photon is
	/// connected. Pose handlers pass true when a looping pose starts and false when it ends or a
	/// one-shot gesture plays.
	/// </summary>
	private void Animation(bool _enable)
	{
	    if (!PhotonNetwork.connected)
	        MoveController.Instance.m_controllerManagerMove.m_animation = _enable;
	    else
            LobbyManager.Instance.m_heroController.NetworkMoveCtrl.m_controllerManagerMove.m_animation = _enable;

	}
    /// <summary>
    /// Lowers stored stamina by one, then calls SetStaminaTime, so that call sees the lowered
    /// value.
    /// </summary>
    public void OnClickTest()
    {
        UserData.Instance.Stamina--;
        StaminaManager.Instance.SetStaminaTime();
    }
}
