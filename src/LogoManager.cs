/*
 * Startup scene flow. Start subscribes to the Google Play connection result, plays a full-screen
 * title movie, initializes ads and data, and reads whether the intro story has been seen.
 * First-time players step through m_message with OnClickNextStep, while others get the logo
 * animation at once. Both paths finish with an iTween callback to End, which fetches a remote
 * version string. A match starts the Google Play connection and a mismatch shows the update panel.
 * A successful connection unsubscribes and loads the Intro scene; a failure shows the download
 * panel along with the result code.
 */
using UnityEngine;
using System.Collections;

public class LogoManager : MonoBehaviour
{
    public GameObject m_objLogo;
    public GameObject m_objIntro;
    public TweenColor m_tweenColor;

    public UILabel m_labelComment;

    public GameObject m_panelGoogleDownload;
    public GameObject m_panelUpdate;

    public UILabel m_labelTest;

    private bool m_isIntro;

    private int m_step = 0;
    /// <summary>
    /// Index 0 is replaced in Start with a line that holds today's date. The lines are shown in
    /// order, one per tap.
    /// </summary>
    private string[] m_message = {"Null", "우산이 없던 나는 집으로 뛰어가다 번쩍거림과 함께 정신을 잃었고",
        "그 후로 얼마나 지났을까 정신을 차리고 보니\n이곳은 크레사르 대륙의 스페스 왕국의 솜니움이라는 작은 마을이었다.",
        "이곳은 벨룸 제국의 침략과 잦은 몬스터들의 침략으로\n점점 몰락의 길을 걷고 있는 중이다.",
        "나는 이 작은 왕국에서 적응하여 살아갈 수 있을까?"};
    private void Start()
    {
        // The handler is attached before anything else and removed only on success, so it stays
        // attached after failed attempts.
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

        Handheld.PlayFullScreenMovie("GoogleTitle.mp4", Color.black, FullScreenMovieControlMode.Hidden);

        Application.targetFrameRate = 60;
        AdsManager.Load();
        DataManager.Init();
        // A stored 1 means the intro was finished; any other value plays it again.
        m_isIntro = PlayerPrefs.GetInt("intro", 0) == 1;
        m_message[0] = string.Format("{0}년 {1}월 {2}일 비오는 날..\n그날이 있기 전까진 나는 평범한 학생이었다.", UnbiasedTime.Instance.Now().Year, UnbiasedTime.Instance.Now().Month, UnbiasedTime.Instance.Now().Day);
        SetIntro();
    }

    private void SetIntro()
    {
        if (m_isIntro)
        {
            iTween.MoveTo(m_objLogo, iTween.Hash("y", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true));
            // The exit tween waits 2.5 s, so the logo bounces in over 0.7 s, holds about 1.8 s and
            // then leaves. Its completion calls End by name on this object, so End must keep that
            // name.
            iTween.MoveTo(m_objLogo, iTween.Hash("y", -500, "delay", 2.5f, "time", 0.7f, "easetype", iTween.EaseType.easeInBack, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "End"));
        }
        else
        {
            m_objIntro.SetActive(true);
            m_tweenColor.PlayForward();
            m_labelComment.text = m_message[m_step];
        }
    }

    public void OnClickNextStep()
    {
        m_step += 1;
        // After the last line the flag is saved, so the intro is skipped on the next launch
        // whatever the version check returns.
        if(m_step >= m_message.Length)
        {
            PlayerPrefs.SetInt("intro", 1);
            m_objIntro.SetActive(false);
            // Slower than the returning-player path: 1 s in, and a 4 s delay before leaving.
            iTween.MoveTo(m_objLogo, iTween.Hash("y", 0, "time", 1, "easetype", iTween.EaseType.easeOutElastic, "islocal", true));
            iTween.MoveTo(m_objLogo, iTween.Hash("y", -500, "delay", 4, "time", 1, "easetype", iTween.EaseType.easeInBack, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "End"));

            m_tweenColor.PlayReverse();
        }
        else
        {
            m_labelComment.text = m_message[m_step];
        }
    }

    private void End()
    {
        // 버전체크
        StartCoroutine("VersionCheck");
    }

    private IEnumerator VersionCheck()
    {
        WWW www = new WWW("http://storage.example/FantasyWAR/Config/Version.txt");

        if (!www.isDone)
            yield return www;

        // The downloaded text must equal GlobalValue.Version exactly, so even a trailing newline
        // in the remote file counts as a mismatch.
        if (www.text == GlobalValue.Version)
            SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
        else
            m_panelUpdate.SetActive(true);
    }

    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.code == GP_ConnectionResultCode.CONNECTION_RESULT_SUCCESS)
        {
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
            MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Intro);
        }
        else
        {
            m_panelGoogleDownload.SetActive(true);

            // Shows the raw result code name on screen.
            m_labelTest.text = result.code.ToString();
        }
    }

    public void OnClickGoogleDownloadLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.google.android.play.games");
    }

    public void OnClickUpdate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.DraneVo.FantasyWar");
    }

    public void OnClickCafe()
    {
        Application.OpenURL("http://cafe.naver.com/fantasywar");
    }
}
