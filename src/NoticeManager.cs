/*
 * Shows one toast message at a time. ShowMessage moves the object to the requested layer and
 * passes the text through StringManager.ParseString. It then restarts LabelAnimation, which fades
 * the label in, holds it, fades it out over 0.4 seconds and hides it.
 */
using UnityEngine;
using System.Collections;

public class NoticeManager : MonoSingleton<NoticeManager>
{
	public UILabel m_labelMessage;
	public TweenAlpha m_tweenAlpha;

	public void ShowMessage (string _text, string _layer = "UI")
	{
		if(LayerMask.LayerToName(gameObject.layer) != _layer)
		{
			gameObject.layer = LayerMask.NameToLayer(_layer);
			NGUITools.SetChildLayer(gameObject.transform, LayerMask.NameToLayer(_layer));
		}

		_text = StringManager.ParseString(_text);

         // Stopping by name cancels any toast still running, so a new message replaces it instead
         // of two fades competing for the same tween.
         StopCoroutine("LabelAnimation");
		StartCoroutine("LabelAnimation", _text);
	}

	private IEnumerator LabelAnimation(string _text)
	{
		if(m_labelMessage.gameObject.activeSelf == false)
		{
			m_labelMessage.gameObject.SetActive(true);
		}

		m_labelMessage.text = _text;

		m_tweenAlpha.from = 0f;
		m_tweenAlpha.to = 1f;
		m_tweenAlpha.PlayForward();

             yield return new WaitForSeconds(2.4f);
		
		m_tweenAlpha.ResetToBeginning();
		m_tweenAlpha.from = 1f;
		m_tweenAlpha.to = 0f;
		m_tweenAlpha.PlayForward();

             yield return new WaitForSeconds(0.4f);
		
		m_tweenAlpha.ResetToBeginning();

		       if(m_labelMessage.gameObject.activeSelf == true)
		       {
			       m_labelMessage.gameObject.SetActive(false);
		       }
    }
}
