/*
 * A two-button message window. SetData fills the message and button labels and stores one callback
 * per button, and each button handler invokes its stored callback.
 */
using UnityEngine;

public class UI_Message : UIWindow
{
    public UILabel m_labelTitle;

    public UILabel m_labelBtnAName;
    public UILabel m_labelBtnBName;

    private DelegateVoid m_callBackA;
    private DelegateVoid m_callBackB;

    override public void DoInit()
    {
        base.DoInit();
    }

    override public void DoShow(int aDepth)
    {
        base.DoShow(aDepth);
    }

    public void SetData(string _comment, string _btnAName, string _btnBName, DelegateVoid _callbackA, DelegateVoid _callbackB)
    {
        m_labelTitle.text = _comment;

        m_labelBtnAName.text = _btnAName;
        m_labelBtnBName.text = _btnBName;

        m_callBackA = _callbackA;
        m_callBackB = _callbackB;
    }

    // 버튼 클릭 시
    public void OnClickBtnA()
    {
        // The callback is invoked directly, so SetData must first have been called with non-null
        // callbacks. This handler does not close the window.
        m_callBackA();
    }

    public void OnClickBtnB()
    {
        m_callBackB();
    }
}
