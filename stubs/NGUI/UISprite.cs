// Stand-in for NGUI's UISprite (NGUI not available here): keeps the atlas sprite's name, fill, size and gray state.
public class UISprite : UIBasicSprite
{
    public string spriteName;
}
