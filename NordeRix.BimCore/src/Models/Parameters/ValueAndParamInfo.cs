namespace NordeRix.BimCore.Models.Parameters
{
    /// <summary>A parameter with a value read from, or to write to, an element.</summary>
    public class ValueAndParamInfo
    {
        public ParamInfo P { get; set; }
        public object Value { get; set; }
    }
}
