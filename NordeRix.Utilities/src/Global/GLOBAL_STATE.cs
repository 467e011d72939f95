namespace NordeRix.Global
{
    /// <summary>Which of the maker's add-ins is running a command; shared code may ask.</summary>
    public static class GLOBAL_STATE
    {
        public static bool SMART_WALLS;
    }
}
