public abstract class warGUIScreenChange : UnityEngine.MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void OnDestroy()
    {
    }

    public abstract void ScreenChangeUpdate(SetUpModel.displayModel mode);
}
