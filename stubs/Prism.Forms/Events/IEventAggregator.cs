// Stand-in for Prism's IEventAggregator (Prism.Events): hands out one instance of each event type.
namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
