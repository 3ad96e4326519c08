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

    public abstract class EventBase
    {
        private readonly List<Delegate> subscriptions = new List<Delegate>();

        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            lock (subscriptions)
                subscriptions.Add(action);
            return new SubscriptionToken();
        }

        /// <summary>Calls every subscriber on the publisher's thread, in subscription order.</summary>
        protected void InternalPublish(params object[] arguments)
        {
            Delegate[] current;
            lock (subscriptions)
                current = subscriptions.ToArray();
            foreach (Delegate subscriber in current)
                subscriber.DynamicInvoke(arguments);
        }
    }

    public class SubscriptionToken
    {
    }

    public class CompositePresentationEvent<TPayload> : EventBase
    {
        public virtual SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return InternalSubscribe(action);
        }

        public virtual void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }
    }
}
