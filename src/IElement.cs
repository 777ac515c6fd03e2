/// <summary>
/// Contract for level elements: naming, initialisation and recolouring.
/// </summary>
public interface IElement {
    string GetName();
    void Init();
    void Init(int groupId, int levelId);
    void ChangeColor(params string[]colors);
}
