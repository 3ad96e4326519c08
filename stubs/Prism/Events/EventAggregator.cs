// Stand-in for Prism 4 (Microsoft.Practices.Prism.Events, not served by any registry):
// the event aggregator with the members the callers use (GetEvent, Subscribe, Publish).
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>Holds one instance of each event type; the first request creates it.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                EventBase existing;
                if (!events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>Base of the events the aggregator holds.</summary>
    public abstract class EventBase
    {
    }

    public class SubscriptionToken
    {
    }

    /// <summary>Calls every subscriber on the publisher's thread, in subscription order.</summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscriptions = new List<Action<TPayload>>();

        public virtual SubscriptionToken Subscribe(Action<TPayload> action)
        {
            lock (subscriptions)
                subscriptions.Add(action);
            return new SubscriptionToken();
        }

        public virtual void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (subscriptions)
                current = subscriptions.ToArray();
            foreach (Action<TPayload> subscriber in current)
                subscriber(payload);
        }
    }
}
