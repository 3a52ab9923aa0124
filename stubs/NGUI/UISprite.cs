// Stand-in for NGUI's UISprite: a widget that keeps the name of the sprite it shows.
public class UISprite : UIWidget
{
	public string spriteName { get; set; }
}
