namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// An entry of the fuel dialogs' drop-down lists: the id it stands for (null for "none") and the text shown.
    /// </summary>
    internal sealed class ListItem
    {
        public int? Id { get; }
        private readonly string _text;

        public ListItem(int? id, string text)
        {
            Id = id;
            _text = text;
        }

        public override string ToString() => _text;
    }
}
