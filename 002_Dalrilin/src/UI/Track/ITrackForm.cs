/*
 * Map form that loads a from–till interval and can optionally seek to a given time.
 */
using System;
using Dalrilin.GIS;

namespace Dalrilin.UI.Track
{
    public interface ITrackForm : IMapForm
    {
        void LoadIntervalAsync(DateTime from, DateTime till, DateTime? seekTime = null);
    }
}
