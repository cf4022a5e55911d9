/*
 * Describes one map plug-in by its id, name, description and the map types it can show; ToString
 * returns Name, which may be null.
 */
using System;

namespace Dalrilin.GIS.Controls
{
    public class MapControlInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public MapTypes[] MapTypes { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
