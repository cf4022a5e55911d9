/*
 * Maps the shared group form to SensorGroup entities and back, copying only name and description.
 */
using Dalrilin.Sensors;
using Dalrilin.UI.Models;

namespace Dalrilin.UI.Mappers
{
    public static class SensorGroupMapper
    {
        public static TSensorGroup ToNewSensorGroup<TSensorGroup>(this GroupEditValues values)
           where TSensorGroup : SensorGroup, new()
        {
            return new TSensorGroup
            {
                Name = values.Name,
                Description = values.Description
            };
        }

        public static void ApplyTo(this GroupEditValues values, SensorGroup group)
        {
            group.Name = values.Name;
            group.Description = values.Description;
        }

        /// <summary>
        /// ParentId is neither read nor written, so a form filled here has ParentId at its default
        /// and applying it never changes a sensor group's parent.
        /// </summary>
        public static GroupEditValues ToValues(this SensorGroup group)
        {
            return new GroupEditValues
            {
                Name = group.Name,
                Description = group.Description
            };
        }
    }
}
