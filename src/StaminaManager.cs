/*
 * Regenerates stamina on a fixed real-time interval and survives scene loads. Start waits a frame,
 * loads the level's data and, when stamina is under the cap, credits points for time that passed
 * while the game was closed. Update then runs each frame below the cap: it reads the next-point
 * time from UserData and adds one point once that time passes. SetStaminaTime keeps the stored
 * time in the future, resetting it to one interval from now when it is stale or unreadable.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class StaminaManager : MonoSingleton<StaminaManager>
{
    private USER_LEVEL_DATA m_userLevelData;

    private System.DateTime m_staminaTime;

    public System.DateTime StaminaTime
    {
        get { return m_staminaTime; }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private IEnumerator Start()
    {
        // Waiting for the end of the first frame lets the other objects' Start calls run before
        // UserData and DataManager are read.
        yield return new WaitForEndOfFrame();

        SetData();
        
        // At or above the cap there is nothing to catch up.
        if(UserData.Instance.Stamina < m_userLevelData.Stamina)
        {
            System.DateTime stamTime;

            try
            {
                int stamina = 0;
                stamTime = System.DateTime.ParseExact(UserData.Instance.NextStaminaTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                // If the stored time is still ahead, nothing is credited here and Update takes
                // over.
                if(UnbiasedTime.Instance.Now() > stamTime)
                {
                    // When less than one interval has passed since the stored time, this block
                    // credits nothing. Update sees that the time has passed on its first frame and
                    // adds that single point.
                    System.TimeSpan ts = UnbiasedTime.Instance.Now() - stamTime;
                    // Offline catch-up. The point due at the stored time plus one for each whole
                    // interval since, clamped to the cap; the next point keeps the part interval
                    // already waited. For example, with a 300 s interval and 1000 s elapsed, 4
                    // points are added and the next comes in 200 s.
                    if (ts.TotalSeconds > GlobalValue.STAMINA_NEXT_TIME)
                    {
                        stamina = (int)(ts.TotalSeconds / GlobalValue.STAMINA_NEXT_TIME) + 1;
                        UserData.Instance.NextStaminaTime = stamTime.AddSeconds(stamina * GlobalValue.STAMINA_NEXT_TIME).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                        if (stamina + UserData.Instance.Stamina > m_userLevelData.Stamina)
                            stamina = m_userLevelData.Stamina - UserData.Instance.Stamina;

                        UserData.Instance.Stamina += stamina;
                        SetStaminaTime();
                    }
                }
            }
            catch
            {
                // An unparseable stored time earns no credit; it is only replaced by a fresh time
                // one interval from now.
                SetStaminaTime();
            }
        }
    }

    public void SetData()
    {
        // Levels with no row in the table fall back to row 59.
        if (DataManager.UserLevelDB.USER_LEVEL_DATA.ContainsKey(UserData.Instance.Level) == true)
            m_userLevelData = DataManager.UserLevelDB.USER_LEVEL_DATA[UserData.Instance.Level];
        else
            m_userLevelData = DataManager.UserLevelDB.USER_LEVEL_DATA[59];
    }

    public void SetStaminaTime()
    {
        try
        {
            m_staminaTime = System.DateTime.ParseExact(UserData.Instance.NextStaminaTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            // A stored time in the past is replaced by now plus the interval, which drops the
            // overdue part. Start's catch-up moves the stored time forward before calling this, so
            // its partial interval is kept.
            if(UnbiasedTime.Instance.Now() > m_staminaTime)
            {
                m_staminaTime = UnbiasedTime.Instance.Now().AddSeconds(GlobalValue.STAMINA_NEXT_TIME);
                UserData.Instance.NextStaminaTime = m_staminaTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
        }
        catch
        {
            m_staminaTime = UnbiasedTime.Instance.Now().AddSeconds(GlobalValue.STAMINA_NEXT_TIME);
            UserData.Instance.NextStaminaTime = m_staminaTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }
    }

    private void Update()
    {
        // Null until Start has passed its first frame and SetData has run.
        if (m_userLevelData == null)
            return;

        if (UserData.Instance.Stamina >= m_userLevelData.Stamina)
            return;

        // Every spend stores the next point's time (UserData.SetStamina), so it is read back from
        // there before it counts.
        System.DateTime.TryParseExact(UserData.Instance.NextStaminaTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out m_staminaTime);
        // If parsing fails, the out value is DateTime.MinValue. A point is then granted at once,
        // and SetStaminaTime's catch stores a fresh time.
        if (UnbiasedTime.Instance.Now() > m_staminaTime)
        {
            UserData.Instance.Stamina += 1;
            // Each point resets the next time to a full interval from now, so Update adds at most
            // one point per interval.
            SetStaminaTime();
        }
    }
}
