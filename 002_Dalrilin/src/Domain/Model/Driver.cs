/*
 * Driver record whose display text, FullName, joins surname, first name and patronymic with single
 * spaces and passes the result through Clean; ToString returns the same text.
 */
using Dalrilin.Extensions;

namespace Dalrilin.Domain.Model
{
    public class Driver : Entity
    {
        /// <summary>
        /// Recomputed on every read; with all three parts empty, the string handed to Clean is two
        /// spaces.
        /// </summary>
        public string FullName => (Surname + " " + FirstName + " " + Patronymic).Clean();
        public long Id { get; set; }
        public int? ParentId { get; set; }
        public string Surname { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string Patronymic { get; set; } = string.Empty;
        public string Phone { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return FullName;
        }
    }
}
