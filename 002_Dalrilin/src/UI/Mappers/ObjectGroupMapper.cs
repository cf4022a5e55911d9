/*
 * Maps the shared group form to ObjectGroup entities and back, copying parent, name and
 * description.
 */
using Dalrilin.Domain.Model;
using Dalrilin.UI.Models;

namespace Dalrilin.UI.Mappers
{
    public static class ObjectGroupMapper
    {
        /// <summary>
        /// The new() constraint lets callers pick the concrete ObjectGroup subtype to create from
        /// the same form values, while ApplyTo and ToValues work on the base type. A null argument
        /// throws NullReferenceException.
        /// </summary>
        public static TObjectGroup ToNewObjectGroup<TObjectGroup>(this GroupEditValues values)
           where TObjectGroup : ObjectGroup, new()
        {
            return new TObjectGroup
            {
                ParentId = values.ParentId,
                Name = values.Name,
                Description = values.Description
            };
        }

        public static void ApplyTo(this GroupEditValues values, ObjectGroup group)
        {
            group.ParentId = values.ParentId;
            group.Name = values.Name;
            group.Description = values.Description;
        }

        public static GroupEditValues ToValues(this ObjectGroup group)
        {
            return new GroupEditValues
            {
                ParentId = group.ParentId,
                Name = group.Name,
                Description = group.Description
            };
        }
    }
}
