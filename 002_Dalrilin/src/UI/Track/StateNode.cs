/*
 * Wraps one track state as a leaf tree node showing the state's text and its time formatted as a
 * long date string.
 */
using Aga.Controls.Tree;
using Dalrilin.GIS.Layers.Track.States;

namespace Dalrilin.UI.Track
{
    internal class StateNode : Node
    {
        public StateNode(StateBase state)
            : base(state.Text)
        {
            State = state;
        }

        public string Time => State.Time.ToString("dddd dd MMMM yyyy г. HH:mm:ss");
        public StateBase State { get; }
        public override bool IsLeaf => true;
    }
}
