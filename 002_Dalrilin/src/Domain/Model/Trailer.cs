/*
 * Trailer record with an id, an optional parent id, a name, a code and a description.
 */
namespace Dalrilin.Domain.Model
{
    public class Trailer : Entity
    {
        public long Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
