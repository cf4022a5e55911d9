/*
 * Base for sensor groups. It holds an id, a name and a description, and raises a change
 * notification through the inherited OnPropertyChanged whenever one of them actually changes.
 * Opt-in JSON serialization writes only Name and Description; GroupId carries no JsonProperty and
 * is left out.
 */
using Newtonsoft.Json;
using Dalrilin.Domain.Model;

namespace Dalrilin.Sensors
{
    /// <summary>
    /// Группа датчиков.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class SensorGroup : Entity
    {
        /// <summary>
        /// _id backs GroupId.
        /// </summary>
        private int _id;
        private string _name;
        private string _description;

        /// <summary>
        /// Идентификатор группы.
        /// </summary>
        public int GroupId
        {
            get { return _id; }
            set
            {
                // Assigning the current value returns early, so a set that changes nothing raises
                // no notification.
                if (value == _id) return;
                _id = value;
                OnPropertyChanged("GroupId");
            }
        }

        /// <summary>
        /// Название группы.
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return _name; }
            set
            {
                if (value == _name) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Описание.
        /// </summary>
        [JsonProperty]
        public string Description
        {
            get { return _description; }
            set
            {
                if (value == _description) return;
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Returns the group name, so a group with no name yields null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
