/*
 * Contract for receiving a tracking event whose argument type T is chosen by the caller.
 */
namespace Percent.Event
{
    public interface ITrackingEventListener
    {
        void onTriggerTrackingEvent<T>(T arg);
    }
}
