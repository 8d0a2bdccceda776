// Stand-in for NGUI's UIButton (NGUI not available here): runs its onClick list when clicked; normalSprite shows on its sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;

    public string normalSprite
    {
        get
        {
            if (mNormalSprite != null) return mNormalSprite;
            UISprite sprite = GetComponent<UISprite>();
            return sprite != null ? sprite.spriteName : null;
        }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(value)) sprite.spriteName = value;
        }
    }

    /// <summary>NGUI's click message (sent to the tapped object).</summary>
    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}
