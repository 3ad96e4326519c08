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

    /// <summary>
    /// Calls every subscriber on the publisher's thread, in subscription order. As in Prism 4, a
    /// subscriber is held weakly (its target by a WeakReference, with the method) unless
    /// keepSubscriberReferenceAlive is asked for; one whose target was collected is dropped.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<DelegateReference> subscriptions = new List<DelegateReference>();

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive = false)
        {
            lock (subscriptions)
                subscriptions.Add(new DelegateReference(action, keepSubscriberReferenceAlive));
            return new SubscriptionToken();
        }

        public virtual void Publish(TPayload payload)
        {
            List<Action<TPayload>> current = new List<Action<TPayload>>();
            lock (subscriptions)
            {
                subscriptions.RemoveAll(reference => reference.Target == null);
                foreach (DelegateReference reference in subscriptions)
                {
                    Action<TPayload> subscriber = reference.Target;
                    if (subscriber != null)
                        current.Add(subscriber);
                }
            }
            foreach (Action<TPayload> subscriber in current)
                subscriber(payload);
        }

        /// <summary>The subscriber: the delegate itself, or its target weakly with its method (null once collected).</summary>
        private class DelegateReference
        {
            private readonly Action<TPayload> strong;
            private readonly WeakReference weakTarget;
            private readonly System.Reflection.MethodInfo method;

            public DelegateReference(Action<TPayload> action, bool keepAlive)
            {
                if (keepAlive || action.Target == null)
                    strong = action;
                else
                {
                    weakTarget = new WeakReference(action.Target);
                    method = action.Method;
                }
            }

            public Action<TPayload> Target
            {
                get
                {
                    if (strong != null)
                        return strong;
                    object target = weakTarget.Target;
                    return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, method);
                }
            }
        }
    }
}
