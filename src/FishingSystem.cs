/*
 * Runs the fishing minigame as a state machine. SetGameState stores the state and calls its
 * handler at once, so handlers chain synchronously; for example, Init resets the UI and moves
 * straight to Wait. FishingStart waits a random 1 to 10 seconds, then CastingInit places a random
 * target range and moves to CastingPlay, where Update sweeps the thumb back and forth. A casting
 * press calls CheckCastingThumbPos, which awards a weighted random item if the thumb was last
 * reported inside the range. It then goes through FishingFinish back to Init.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FishingSystem : MonoSingleton<FishingSystem>
{
    public enum GameState
    {
        None = 0,
        Init,
        Wait,
        CastingInit,
        CastingPlay,
        FishingFinish,
    }

    /// <summary>
    /// Wait in seconds before casting begins, set by FishingStart.
    /// </summary>
    public float m_fishingTime = 0f;

    private GameState m_GameState = GameState.None;

    /// <summary>
    /// Thumb position on the slider, kept between 0 and 1 by Update.
    /// </summary>
    private float m_CastingThumbValue = 0f;
    /// <summary>
    /// Target range position, from 0.1 to 0.9, set in DoCastingInit.
    /// </summary>
    private float m_CastingThumbRangeValue = 0f;
    /// <summary>
    /// Slider units per second; at 1 a full sweep from one end to the other takes one second.
    /// </summary>
    public float m_CastingSpeed = 1f;

    private enum CastingThumbDirState
    {
        None = 0,
        Left,
        Right
    }
    /// <summary>
    /// Sweep direction; None stops the thumb.
    /// </summary>
    private CastingThumbDirState m_CastingThumbDirState = CastingThumbDirState.None;

    public enum CastingThumbColState
    {
        None = 0,
        OUT,
        IN
    }
    /// <summary>
    /// Last overlap reported by FishingCastingThumbCtrl. It is None until the first report, and in
    /// that case CheckCastingThumbPos only finishes the round.
    /// </summary>
    private CastingThumbColState m_CastingThumbColState = CastingThumbColState.None;


    private void Start()
    {
        SetGameState(GameState.Init);
    }


    /// <summary>
    /// Handlers run inside this call and may call it again. For example, FishingFinish, Init and
    /// Wait all happen within one call. The Wait and CastingPlay handlers do nothing, because
    /// CastingPlay is driven by Update.
    /// </summary>
    void SetGameState(GameState aGameState)
    {
        Debug.Log("Fishing GameState" + aGameState);
        m_GameState = aGameState;
        switch (m_GameState)
        {
            case GameState.Init:
                {
                    DoGameInit();
                }
                break;
            case GameState.Wait:
                {
                    DoWait();
                }
                break;
            case GameState.CastingInit:
                {
                    DoCastingInit();
                }
                break;
            case GameState.CastingPlay:
                {
                    DoCasting();
                }
                break;
            case GameState.FishingFinish:
                {
                    DoFinish();
                }
                break;
        }
    }

    void DoWait()
    {
       
    }

    /// <summary>
    /// Starts a round: aim animation on, enter button and bottom UI hidden, then the wait
    /// coroutine. The float Random.Range gives a wait from 1 to 10 seconds.
    /// </summary>
    public void FishingStart()
    {
        MonoSingleton<LobbyManager>.Instance.m_heroController.SetAnimationBool("Crossbow Right Aim", true);
        MonoSingleton<UI_EnterFishing>.Instance.OnEnableButton(false);
        MonoSingleton<FishingUI>.Instance.SetActiveButtom(false);

        m_fishingTime = UnityEngine.Random.Range(1f, 10f);
        StartCoroutine("GetFishTime");
    }

    /// <summary>
    /// Started by name, so DoGameInit can stop it by the same name.
    /// </summary>
    IEnumerator GetFishTime()
    {
        yield return new WaitForSeconds(m_fishingTime);
        SetGameState(GameState.CastingInit);
    }


    public void DoGameInit()
    {
        MonoSingleton<FishingUI>.Instance.SetActiveCasting(false);
        MonoSingleton<FishingUI>.Instance.SetActiveButtom(true);
        // Stops a wait still pending from FishingStart, so entering Init cancels a bite that has
        // not come yet.
        StopCoroutine("GetFishTime");

        MonoSingleton<FishingUI>.Instance.ResetUI();

        SetGameState(GameState.Wait);
    }

    void DoCastingInit()
    {

        // The thumb resets to 0 and sweeps Left first, so on the next frame Update clamps it at 0
        // and turns it Right.
        m_CastingThumbValue = 0f;
        MonoSingleton<FishingUI>.Instance.SetCastingSThumb(0f);

        m_CastingThumbRangeValue = UnityEngine.Random.Range(0.1f, 0.9f);
        MonoSingleton<FishingUI>.Instance.SetPos_CastingThumbRange(m_CastingThumbRangeValue);

        m_CastingThumbDirState = CastingThumbDirState.Left;

        MonoSingleton<FishingUI>.Instance.SetActiveCasting(true);
        MonoSingleton<FishingUI>.Instance.SetEnableCastingThumb(true);

        SetGameState(GameState.CastingPlay);
    }

    void DoCasting()
    {
        
    }

    void DoFinish()
    {
        MonoSingleton<UI_EnterFishing>.Instance.OnEnableButton(true);
        MonoSingleton<LobbyManager>.Instance.m_heroController.SetAnimationBool("Crossbow Right Aim", false);

        // Returning to Init shows the bottom buttons again and hides the casting slider, ready for
        // the next FishingStart.
        SetGameState(GameState.Init);
    }


    public void SetCastingThumbColState(CastingThumbColState aCastingThumbColState)
    {
        m_CastingThumbColState = aCastingThumbColState;
    }

    public void CheckCastingThumbPos()
    {

        // Stops the sweep so the thumb stays where the press caught it.
        m_CastingThumbDirState = CastingThumbDirState.None;


        switch (m_CastingThumbColState)
        {
            case CastingThumbColState.IN:
                {
                    // The fish table row is chosen by the weapon ID of the selected skin's
                    // character data. No row means no catch and no fishing count.
                    FISH_DATA fishData = DataManager.FishingDB.FISH_DATA.Find(delegate (FISH_DATA _i) { return (int)_i.Index == (int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Weapon_ID; });
                    if (fishData != null)
                    {
                        UserData.Instance.SetCountFishing(1);

                        // Integer Random.Range excludes the upper bound, so roll is 1 to 100.
                        int roll = UnityEngine.Random.Range(1, 101);
                        int curPercent = 0;

                        // Percents add up: with 30, 50, 20 a roll of 1-30 gives item 0, 31-80 item
                        // 1 and 81-100 item 2.
                        for (int i = 0; i < fishData.GetItemIndex.Count; ++i)
                        {
                            curPercent += (int)fishData.Percent[i];

                            // If the percents total less than the roll, no row matches: totals of
                            // 90 and a roll of 95 give nothing.
                            if (curPercent >= roll)
                            {
                                var item = DataManager.ItemDB.ITEM_DATA[(int)fishData.GetItemIndex[i]];


                                // For the winning row it shows the pickup, counts a fishing daily
                                // quest, adds one item, grants that row's fishing experience and
                                // refreshes the fishing panel.
                                MonoSingleton<LobbyManager>.Instance.ShowGetItem((int)item.Index, 1);
                                UserData.Instance.SetDailyQuest(MISSION_TYPE.FISHING, 1);
                                UserData.Instance.SetItemCount((int)item.Index, 1, true);
                                UserData.Instance.AddEtcExp(ETC_LEVEL_TYPE.FISHING, (int)fishData.Exp[i]);
                                MonoSingleton<UI_EnterFishing>.Instance.UpdateData();
                                break;
                            }
                        }
                    }
                }
                break;
            case CastingThumbColState.OUT:
                {
                    // Thumb outside the range: a failure notice is shown and nothing is awarded.
                    MonoSingleton<NoticeManager>.Instance.ShowMessage("줄이 끊어졌습니다.", "UI");
                }
                break;
        }

        // Every outcome, including None, finishes the round and returns to Init.
        SetGameState(GameState.FishingFinish);
    }


    /// <summary>
    /// Only CastingPlay does per-frame work. The thumb moves by speed times frame time and bounces
    /// off 0 and 1. At speed 1, a value of 0.98 moving Right with a 0.05 s frame reaches 1.03, is
    /// clamped to 1 and turns Left.
    /// </summary>
    private void Update()
    {
        switch (m_GameState)
        {
            case GameState.CastingPlay:
                {
                    switch (m_CastingThumbDirState)
                    {
                        case CastingThumbDirState.Left:
                            {
                                m_CastingThumbValue -= Time.deltaTime * m_CastingSpeed;
                            }
                            break;
                        case CastingThumbDirState.Right:
                            {
                                m_CastingThumbValue += Time.deltaTime * m_CastingSpeed;
                            }
                            break;
                    }

                    if (m_CastingThumbValue < 0f)
                    {
                        m_CastingThumbValue = 0f;
                        m_CastingThumbDirState = CastingThumbDirState.Right;
                    }
                    else if (m_CastingThumbValue > 1f)
                    {
                        m_CastingThumbValue = 1f;
                        m_CastingThumbDirState = CastingThumbDirState.Left;
                    }

                    MonoSingleton<FishingUI>.Instance.SetCastingSThumb(m_CastingThumbValue);
                }
                break;
        }

    }
}
