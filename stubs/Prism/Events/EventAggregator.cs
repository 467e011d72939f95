// Stand-in for Prism's Prism.Events (Prism.Core is not served by the package feed): not Prism code.
// The project only creates an EventAggregator and hands it on as IEventAggregator.

namespace Prism.Events
{
    /// <summary>The aggregator the view models and repository managers share.</summary>
    public interface IEventAggregator
    {
    }

    public class EventAggregator : IEventAggregator
    {
    }
}
