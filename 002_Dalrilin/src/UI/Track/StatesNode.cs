/*
 * Represents an expandable tree node for a numbered group of states, exposing its start and end
 * times as long date strings and a duration that is shown only when the group is complete.
 */
using Aga.Controls.Tree;
using Dalrilin.Extensions;
using System;

namespace Dalrilin.UI.Track
{
    internal class StatesNode : Node
    {
        private readonly DateTime _fromTime;
        private readonly DateTime _toTime;
        private readonly TimeSpan _duration;

        public StatesNode(int id, string text, DateTime fromTime, DateTime toTime, TimeSpan duration, bool complete)
            : base(text)
        {
            Id = id;
            _fromTime = fromTime;
            _toTime = toTime;
            _duration = duration;
            Complete = complete;
        }

        public int Id { get; }
        public string Time => _fromTime.ToString("dddd dd MMMM yyyy г. HH:mm:ss");
        public string ToTime => _toTime.ToString("dddd dd MMMM yyyy г. HH:mm:ss");
        /// <summary>
        /// The duration passes through RoundToNearest with a one-second step; incomplete groups
        /// show an empty string instead.
        /// </summary>
        public string Duration { get => Complete ? _duration.RoundToNearest(TimeSpan.FromSeconds(1)).ToString() : ""; }
        public bool Complete { get; }
        public override bool IsLeaf => false;
    }
}
