using UnityEngine;

/// <summary>
/// Plays the SFX named by m_audioName through SoundManager when the trigger set in m_trigger fires.
/// </summary>
public class ButtonSound : MonoBehaviour {
    
    public enum Trigger
    {
        /// <summary>
        /// Sound is played when the script's OnClick() function gets called.
        /// </summary>
        OnClick,

        /// <summary>
        /// Sound is played when the OnEnable() function gets called.
        /// </summary>
        OnEnable,

        /// <summary>
        /// Doesn't do anything by itself.
        /// </summary>
        Custom
    }

    public Trigger m_trigger = Trigger.OnClick;
    public string m_audioName = "Click";

    public void OnEnable()
    {
        if (m_trigger == Trigger.OnEnable)
        {
            SoundManager.Instance.OnPlaySFX(m_audioName);
        }
    }

    public void OnClick () {

        if (m_trigger == Trigger.OnClick)
        {
            SoundManager.Instance.OnPlaySFX(m_audioName);
        }
    }
}
