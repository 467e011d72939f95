namespace NordeRix.Revit.ExcelReader.Utils
{
    class Argument<T> : IArgument<T>
    {
        private T _value;
        public Argument(T value)
        {
            _value = value;
        }
        /// <summary>
        /// Explicit implementation, so Value is readable only through an IArgument&lt;T&gt;
        /// reference.
        /// </summary>
        T IArgument<T>.Value => _value;
    }
}
