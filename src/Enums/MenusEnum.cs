namespace SharedPages.Enums
{
    /// <summary>
    /// Menu types of the bottom bar, passed as int to MenuTypeState.SetMenuType.
    /// </summary>
    public enum MenusEnum
    {
        Calculations = 2
    }
}
