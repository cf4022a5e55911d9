using System.Drawing;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Odindir qurilma tasviri konfiguratsiyasiga halaqit bermaslik uchun o'xshash qurilmalar uchun xarakterli elementlar bilan ajralib turadigan odatiy metama'lumotlarni tavsiflaydigan kalit
    /// </summary>
    public class IconMetadata
    {
        public string Id { get; }
        public Color? Color { get; set; }
        public float? Opacity { get; set; }
        public float? Angle { get; set; }
        public int Size { get; }

        /// <summary>
        /// Id and Size are fixed at construction, while colour, opacity and angle can be changed
        /// afterwards.
        /// </summary>
        public IconMetadata(string id, int size)
        {
            Id = id;
            Size = size;
        }

        /// <summary>
        /// The hash covers all five fields, but Equals is not overridden, so dictionary lookups
        /// still compare references.
        /// </summary>
        public override int GetHashCode()
        {
            return (Id, Color, Opacity, Angle, Size).GetHashCode();
        }
    }
}
