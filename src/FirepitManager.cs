/*
 * Runs a timed campfire that refills stamina. Enable stamps an expiry 30 minutes ahead as a
 * yyyyMMddHHmmss string, sends it to other room members through a buffered RPC and calls Refresh.
 * Refresh parses that string into m_dateTime, picks PLAY or IDLE and toggles the particle to
 * match. While PLAY, Update counts down a 179-second cycle, grants one stamina point each time it
 * runs out and falls back to IDLE once the expiry passes. The trigger handlers show and hide the
 * campfire UI, and inside a room they react only to the local player's hero.
 */
using UnityEngine;
using System.Globalization;

public class FirepitManager : MonoSingleton<FirepitManager>
{
    public enum FIREPIT_TYPE : int
    {
        IDLE = 0,
        PLAY
    }

    public GameObject m_objUI;
    public GameObject m_objParticle;

    private FIREPIT_TYPE m_firepitType;
    private string m_payerName = string.Empty;
    private string m_maxTimer = string.Empty;
    /// <summary>
    /// Seconds left in the current stamina cycle. It starts at 179, so the first point arrives
    /// about three minutes after lighting.
    /// </summary>
    private float m_timer = 179.0f;

    private System.DateTime m_dateTime;

    public FIREPIT_TYPE FIRE_PIT_TYPE
    {
        get { return m_firepitType; }
        set { m_firepitType = value; }
    }
    public string MaxTimer
    {
        get { return m_maxTimer; }
        set { m_maxTimer = value; }
    }

    public string PlayerName
    {
        get { return m_payerName; }
        set { m_payerName = value; }
    }
    public float Timer
    {
        get { return m_timer; }
    }

    public void OnTriggerEnter(Collider other)
    {
        // When not in a room, any collider entering shows the UI.
        if(PhotonNetwork.inRoom == false)
        {
            if(m_objUI.activeSelf == false)
                m_objUI.SetActive(true);
        }
        else
        {
            HeroController controller = other.GetComponent<HeroController>();
            // In a room, only the local player's hero counts, matched by PhotonView owner id, so
            // other players walking in do not open the panel.
            if (controller != null && controller.PhotonView.ownerId == MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.ownerId && m_objUI.activeSelf == false)
                m_objUI.SetActive(true);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if(PhotonNetwork.inRoom == false)
        {
            if(m_objUI.activeSelf)
                m_objUI.SetActive(false);
        }
        else
        {
            HeroController controller = other.GetComponent<HeroController>();
            if (controller != null && controller.PhotonView.ownerId == MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.ownerId && m_objUI.activeSelf == true)
                m_objUI.SetActive(false);
        }
    }

    private void Update()
    {
        // Expiry is checked first and returns early, so a frame past the deadline neither ticks
        // the timer nor grants stamina. Refresh then parses the same past MaxTimer and keeps IDLE.
        if(m_dateTime < UnbiasedTime.Instance.Now() && m_firepitType == FIREPIT_TYPE.PLAY)
        {
            m_firepitType = FIREPIT_TYPE.IDLE;
            Refresh();
            return;
        }

        if(m_firepitType == FIREPIT_TYPE.PLAY)
        {
            // The last tick can leave the timer slightly negative. The next frame sees that,
            // resets it to 179 and grants one point, so a point comes every 179 s plus about one
            // frame.
            if(m_timer > 0.0f)
                m_timer -= Time.deltaTime;
            else
            {
                m_timer = 179.0f;
                UserData.Instance.SetStamina(1, true);
            }
        }
    }

    public void Refresh()
    {
        // Defaults to now, so an empty or malformed MaxTimer that makes ParseExact throw leaves an
        // expiry that is not later than the second Now() call, and the state becomes IDLE.
        System.DateTime maxDate = UnbiasedTime.Instance.Now();
        try
        {
            maxDate = System.DateTime.ParseExact(MonoSingleton<FirepitManager>.Instance.MaxTimer, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }
        catch
        {

        }

        m_dateTime = maxDate;
        if (m_dateTime > UnbiasedTime.Instance.Now())
            m_firepitType = FIREPIT_TYPE.PLAY;
        else
            m_firepitType = FIREPIT_TYPE.IDLE;

        switch(m_firepitType)
        {
            case FIREPIT_TYPE.IDLE:
                SetParticle(false);
            break;
            case FIREPIT_TYPE.PLAY:
                SetParticle(true);
                // Only an exhausted timer is reset; a partly elapsed cycle carries over across
                // refreshes.
                if (m_timer <= 0.0f)
                    m_timer = 179.0f;
            break;
        }
    }
    public void SetParticle(bool _enable)
    {
        if(m_objParticle.activeSelf != _enable)
        {
            m_objParticle.SetActive(_enable);
        }
    }

    public void Enable()
    {
        MonoSingleton<FirepitManager>.Instance.PlayerName = UserData.Instance.NickName;

        System.DateTime dateTime = UnbiasedTime.Instance.Now();
        // 60 * 30 = 1800 seconds, the 30-minute burn time. The invariant culture keeps the digits
        // in the form Refresh parses.
        dateTime = dateTime.AddSeconds(60 * 30);
        m_maxTimer = dateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

        string playerName = UserData.Instance.NickName;
        if (PhotonNetwork.inRoom)
        {
            // OthersBuffered keeps the call so players who join later also receive the expiry and
            // the owner name. The local client is excluded because it has already set these values
            // itself.
            MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.RPC("RPC_SetFirepit", PhotonTargets.OthersBuffered, MonoSingleton<FirepitManager>.Instance.MaxTimer, playerName);
        }
        // Refresh must run before FirepitUI.Refresh, because the UI reads the type that Refresh
        // sets.
        Refresh();
        MonoSingleton<FirepitUI>.Instance.Refresh();
    }
}
