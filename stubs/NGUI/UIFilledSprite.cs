// Stand-in for NGUI's UIFilledSprite: written from the game's calls.
public class UIFilledSprite : UISprite
{
    public override Type type { get { return Type.Filled; } }
}
