/*
 * Runs the intro scene: it spawns a display hero, shows the nickname entry while the user has no
 * nickname, and plays the intro music. For a user who already has a nickname, OnClickStart goes
 * straight to the lobby. Otherwise it checks the typed name and opens a confirmation, where
 * OnClickOK stores the name and loads the lobby and OnClickCancel closes the confirmation.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Text.RegularExpressions;

public class IntroManager : MonoBehaviour
{
    public GameObject m_objNickname;
    public UIInput m_inputNickname;
    public GameObject m_objLoading;

    public GameObject m_objCheckBorder;
    public UILabel m_labelComment;

    private HeroController m_heroController;

    private void Start()
    {
        // 히어로 생성
        GameObject obj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_HERO + "Character"));
        obj.name = "Character";
        m_heroController = obj.GetComponent<HeroController>();
        obj.transform.position = new Vector3(-3.0f, 0.65f, 46.5f);
        obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        // The entry panel is shown only while the stored nickname is empty.
        m_objNickname.SetActive(UserData.Instance.NickName.Equals(string.Empty));

        MonoSingleton<SoundManager>.Instance.PlayBGM(BGM_SOUND_TYPE.INTRO, "Intro_1");
    }

    public void OnClickStart()
    {
        if (UserData.Instance.NickName.Equals(string.Empty))
        {
            if (m_inputNickname.value.Equals(string.Empty))
            {
                if (!m_objNickname.activeSelf)
                    m_objNickname.SetActive(true);

                MonoSingleton<NoticeManager>.Instance.ShowMessage("새로 탄생될 영웅의 이름을 적어주십시오.", "UI");
                return;
            }

            // Names that contain any of these reserved words are refused; this is checked before
            // the character and length rules.
            if (m_inputNickname.value.Contains("운영자") || m_inputNickname.value.Contains("torsator") || m_inputNickname.value.Contains("개발자") || m_inputNickname.value.Contains("깨어보니용사")
                || m_inputNickname.value.Contains("운영"))
            {
                MonoSingleton<NoticeManager>.Instance.ShowMessage("사용할 수 없는 이름입니다.", "UI");
                return;
            }

            if (!IsValidStr(m_inputNickname.value))
            {
                MonoSingleton<NoticeManager>.Instance.ShowMessage("사용할 수 없는 이름 입니다.", "UI");
                return;
            }

            // Length counts UTF-16 characters, and each Hangul syllable counts as one. So
            // "abcdefg", at seven characters, is refused, while six characters pass.
            if (m_inputNickname.value.Length > 6)
            {
                MonoSingleton<NoticeManager>.Instance.ShowMessage("이름은 6글자를 넘을 수 없습니다.", "UI");
                return;
            }

            m_objCheckBorder.SetActive(true);
            m_labelComment.text = string.Format("영웅의 이름은 {0}입니다.\n계속 진행 하시겠습니까?", m_inputNickname.value);
        }
        else
        {
            m_objLoading.SetActive(true);
            MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Lobby);
        }
    }

    public void OnClickOK()
    {
        m_objLoading.SetActive(true);
        MonoSingleton<LoadingManager>.Instance.ShowLoading(true);

        // The nickname is stored only here, after confirmation, and not when the name passes the
        // checks.
        UserData.Instance.NickName = m_inputNickname.value;
        MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Lobby);
        MonoSingleton<LoadingManager>.Instance.ShowLoading(false);
    }

    public void OnClickCancel()
    {
        m_objCheckBorder.SetActive(false);
    }

    private bool IsValidStr(string text)
    {
        // Accepts only ASCII letters, digits and precomposed Hangul syllables, so spaces, symbols
        // and lone jamo fail. The pattern also matches an empty string, which OnClickStart rejects
        // before calling this.
        string pattern = @"^[a-zA-Z0-9가-힣]*$";
        return Regex.IsMatch(text, pattern);
    }
}
