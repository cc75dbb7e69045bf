namespace SharedPages.Data.Constants
{
    /// <summary>
    /// Menu types of the bottom bar, handed straight to MenuTypeState.SetMenuType(int).
    /// </summary>
    public static class MenuType
    {
        public const int None = 0;
    }
}
