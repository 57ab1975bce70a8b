// Stand-in for NGUI's UISprite and UISpriteData: the sprite's name and fill; the atlas entry is the widget's own size.
public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;

    public UISpriteData GetAtlasSprite()
    {
        return new UISpriteData { width = width };
    }
}

public class UISpriteData
{
    public int width;
}
