// Stand-in for NGUI's UITexture (NGUI not available here): keeps the texture it shows and its gray state.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}
