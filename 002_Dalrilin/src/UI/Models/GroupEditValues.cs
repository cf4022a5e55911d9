namespace Dalrilin.UI.Models
{
    /// <summary>
    /// Модель значений для создания / редактирования группы.
    /// </summary>
    public sealed class GroupEditValues
    {
        /// <summary>
        /// Null means a root group; sensor groups ignore it.
        /// </summary>
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
