namespace SharedPages;

public class MenuTypeState
{
    public int MenuType { get; private set; }

    /// <summary>
    /// Always returns null; the object return type lets it be called inside a Razor expression.
    /// </summary>
    public object SetMenuType(int menuType)
    {
        MenuType = menuType;
        StateChanged?.Invoke(); // Notify subscribers of the state change
        return null;
    }

    // Event to notify components when the state changes
    public event Action StateChanged;
}
