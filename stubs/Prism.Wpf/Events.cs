// Stands in for Prism 6 Prism.Events: IEventAggregator/EventAggregator and PubSubEvent<T>. Delivery is synchronous on
// the publisher's thread, to every live subscriber; like Prism's default Subscribe, a subscriber is held weakly.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                EventBase e;
                if (!_events.TryGetValue(typeof(TEventType), out e))
                    _events[typeof(TEventType)] = e = new TEventType();
                return (TEventType)e;
            }
        }
    }

    public abstract class EventBase
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private sealed class Subscriber
        {
            public Action<TPayload> Strong;   // static methods
            public WeakReference Target;
            public MethodInfo Method;

            public Action<TPayload> Get()
            {
                if (Strong != null) return Strong;
                object target = Target.Target;
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, Method);
            }
        }

        private readonly List<Subscriber> _subscribers = new List<Subscriber>();

        /// <summary>
        /// Unlike Prism's Subscribe overloads, this returns no subscription token and takes no
        /// thread option, filter or keep-alive flag, and there is no way to unsubscribe.
        /// </summary>
        public void Subscribe(Action<TPayload> action)
        {
            if (action == null) throw new ArgumentNullException("action");
            var s = action.Target == null
                ? new Subscriber { Strong = action }
                : new Subscriber { Target = new WeakReference(action.Target), Method = action.Method };
            lock (_subscribers) _subscribers.Add(s);
        }

        public void Publish(TPayload payload)
        {
            var live = new List<Action<TPayload>>();
            lock (_subscribers)
            {
                for (int i = _subscribers.Count - 1; i >= 0; i--)
                {
                    Action<TPayload> a = _subscribers[i].Get();
                    if (a == null) _subscribers.RemoveAt(i);
                    else live.Insert(0, a);
                }
            }
            foreach (Action<TPayload> a in live)
                a(payload);
        }
    }
}
