/*
 * Publish-subscribe bus keyed by payload type; Subscribe returns the subscription that UnSubscribe
 * takes back.
 */
using System;

namespace Dalrilin.EventBus
{
    public interface IEventAggregator
    {
        void Publish<TPayload>(TPayload payload);
        Subscription<TPayload> Subscribe<TPayload>(Action<TPayload> action);
        void UnSubscribe<TPayload>(Subscription<TPayload> token);
    }
}
