/// <summary>
/// Base for GUI parts that redraw when the display mode changes; subclasses supply
/// ScreenChangeUpdate.
/// </summary>
public abstract class warGUIScreenChange : warGUI
{
    public virtual void Awake()
    {
    }

    public virtual void OnDestroy()
    {
    }

    public abstract void ScreenChangeUpdate(SetUpModel.displayModel mode);
}
