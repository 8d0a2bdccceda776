// Stand-in for NGUI's UI2DSprite (NGUI not available here): a widget showing a Unity sprite; keeps its color.
public class UI2DSprite : UIBasicSprite
{
}
