/*
 * Base for the group types: an integer id, an optional parent id, a name and a description.
 */
namespace Dalrilin.Domain.Model
{
    public abstract class ObjectGroup
    {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
