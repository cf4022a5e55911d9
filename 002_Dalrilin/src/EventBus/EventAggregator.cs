/*
 * Delivers typed messages from publishers to handlers registered for the exact same payload type.
 * Subscribe wraps each handler in a Subscription that keeps the method plus a weak reference to
 * its target, and files it in a per-type list under a single lock. Publish copies that list under
 * the lock and then invokes the handlers outside it, so a handler may subscribe or unsubscribe
 * while a publish is running. Subscriptions whose target has been garbage-collected are removed
 * the next time their type is published.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dalrilin.EventBus
{
    public class EventAggregator : IEventAggregator
    {
        private readonly object _sync = new object();

        /// <summary>
        /// Each value is a List&lt;Subscription&lt;T&gt;&gt; stored under typeof(T); Publish
        /// depends on this pairing when it casts the items. Keys are never removed, only emptied.
        /// </summary>
        private readonly Dictionary<Type, IList> _subscribers = new Dictionary<Type, IList>();

        public void Publish<TPayload>(TPayload payload)
        {
            var messageType = typeof(TPayload);

            lock (_sync)
            {
                if (!_subscribers.ContainsKey(messageType))
                {
                    return;
                }
            }

            IList subscribers;
            lock (_sync)
            {
                // The snapshot is taken because handlers run after the lock is released. The
                // second lookup cannot miss, because keys are never removed once added.
                subscribers = _subscribers[messageType].Cast<Subscription<TPayload>>().ToList();
            }

            foreach (Subscription<TPayload> subscription in subscribers)
            {
                // Delivery is keyed by the exact static TPayload type, so a subscriber to a base
                // type gets no derived payloads. A subscription whose target has been collected
                // is dropped.
                var action = subscription.CreateAction();
                if (action == null)
                {
                    // Removing the subscription during the loop is allowed because the loop walks
                    // the snapshot, not the stored list.
                    UnSubscribe(subscription);
                    continue;
                }

                action.Invoke(payload);
            }
        }

        public Subscription<TPayload> Subscribe<TPayload>(Action<TPayload> action)
        {
            var messageType = typeof(TPayload);
            var subscription = new Subscription<TPayload>(action);

            lock (_sync)
            {
                if (_subscribers.TryGetValue(messageType, out var subList))
                {
                    subList.Add(subscription);
                }
                else
                {
                    subList = new List<Subscription<TPayload>> { subscription };
                    _subscribers.Add(messageType, subList);
                }
            }

            return subscription;
        }

        public void UnSubscribe<TPayload>(Subscription<TPayload> token)
        {
            var messageType = typeof(TPayload);

            lock (_sync)
            {
                if (!_subscribers.ContainsKey(messageType))
                {
                    return;
                }

                // Subscription does not override equality, so only the instance that Subscribe
                // returned will match. An emptied list stays registered under its key.
                _subscribers[messageType].Remove(token);
            }
        }
    }

    public class Subscription<TPayload>
    {
        private readonly MethodInfo _method;

        /// <summary>
        /// Null when the handler is a static method, because such a delegate has no target.
        /// </summary>
        private readonly WeakReference _targetObject;

        public Subscription(Action<TPayload> action)
        {
            this._method = action.Method;
            if (action.Target != null)
            {
                // The target is held weakly, so the subscription does not keep it alive. The
                // subscriber must stay referenced elsewhere for its handler to keep firing.
                this._targetObject = new WeakReference(action.Target);
            }
        }

        public Action<TPayload> CreateAction()
        {
            // Once the target has been collected, Target is null and no action is returned.
            var target = this._targetObject?.Target;
            if (this._targetObject != null && target == null)
            {
                return null;
            }

            // An instance method is rebound to the recovered target. A static method is bound
            // without one.
            return this._targetObject != null
                ? (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, _method)
                : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), this._method);
        }
    }
}
