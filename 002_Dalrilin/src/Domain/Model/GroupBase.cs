/*
 * Plain data holder for a named group with a description and an optional parent id.
 */
namespace Dalrilin.Domain.Model {
    public class GroupBase : Entity {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
