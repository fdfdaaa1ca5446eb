/// <summary>
/// Something the ice ball can freeze: it registers itself with FreezeLogic, which freezes every
/// registered object at once and thaws them when the freeze runs out.
/// </summary>
public interface IFreezeable {
    void Freeze();

    void Unfreeze();

    void RegisterWithFreezeManager();
}
