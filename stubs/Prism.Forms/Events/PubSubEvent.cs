// Stand-in for Prism's PubSubEvent<TPayload> (Prism.Events): subscribers are called, in the
// publisher's thread and in the order they subscribed, with each published payload. Subscribers
// are held by strong references until they unsubscribe.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Action<TPayload>>> _subscriptions =
            new List<KeyValuePair<SubscriptionToken, Action<TPayload>>>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            var token = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
            {
                // Kept by strong reference; Prism's Subscribe(action) holds a weak reference by
                // default.
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Action<TPayload>>(token, action));
            }
            return token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Key.Equals(token));
            }
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_subscriptions)
            {
                var index = _subscriptions.FindIndex(s => s.Value == subscriber);
                if (index >= 0)
                {
                    _subscriptions.RemoveAt(index);
                }
            }
        }

        public bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.Key.Equals(token));
            }
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] actions;
            lock (_subscriptions)
            {
                actions = _subscriptions.Select(s => s.Value).ToArray();
            }
            foreach (var action in actions)
            {
                action(payload);
            }
        }
    }
}
