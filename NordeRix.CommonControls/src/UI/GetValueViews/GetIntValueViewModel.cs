namespace NordeRix.CommonControls.UI.GetValueViews
{
    /// <summary>The whole number a GetIntValue window asks for, starting from the last one.</summary>
    public class GetIntValueViewModel
    {
        public GetIntValueViewModel(int number)
        {
            Number = number;
        }

        public int Number { get; set; }
    }
}
