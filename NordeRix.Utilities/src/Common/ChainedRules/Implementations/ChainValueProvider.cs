using System;
using NordeRix.Common.ValueProviders.Interfaces;

namespace NordeRix.Common.ChainedRules.Implementations
{
    /// <summary>
    /// One link of a chain of rules: the value provider of the first link whose predicate holds
    /// gives the value, and that value is final; past the last link the value is the default.
    /// </summary>
    public class ChainValueProvider<TIn, TOut> : IValueProvider<TIn, TOut>
    {
        public Func<TIn, bool> Predicate { get; set; }

        public IValueProvider<TIn, TOut> ValueProvider { get; set; }

        public IValueProvider<TIn, TOut> NextValueProvider { get; set; }

        public TOut Provide(TIn input)
        {
            if (Predicate(input))
            {
                return ValueProvider.Provide(input);
            }
            return NextValueProvider != null ? NextValueProvider.Provide(input) : default(TOut);
        }
    }
}
