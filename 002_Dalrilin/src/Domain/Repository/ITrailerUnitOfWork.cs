/*
 * Pairs the trailer and trailer group repositories with load and save steps and a Rollback event.
 */
using System;

namespace Dalrilin.Domain.Repository
{
    public interface ITrailerUnitOfWork
    {
        ITrailerRepository TrailerRepository { get; }
        ITrailerGroupRepository TrailerGroupRepository { get; }
        event EventHandler Rollback;
        void LoadTrailers();
        void SaveTrailers();
    }
}
