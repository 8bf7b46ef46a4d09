// Stand-in for Prism's EventBase (Prism.Events): the base of the events an IEventAggregator
// hands out.
namespace Prism.Events
{
    public abstract class EventBase
    {
    }
}
