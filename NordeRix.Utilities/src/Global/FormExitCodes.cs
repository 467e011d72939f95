namespace NordeRix.Global
{
    /// <summary>What a closed form asks its caller to do before showing it again.</summary>
    public enum FormExitCodes
    {
        Succeded,
        CloseExternal,
        ModifyElements,
        AllowCustomization,
        DisAllowCustomization,
        GapByTypeConfiguration
    }
}
