/// <summary>
/// A manager that its interactable parts (for example an InteractableLight) tell when something
/// touches them.
/// </summary>
public interface IInteractable {
    void RaiseInteractionEvent();
}
