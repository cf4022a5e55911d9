/*
 * Icon lookup: by id it returns a string, from metadata or from an id, color and size it returns a
 * bitmap, and two methods return string maps of equipment and state icons.
 */
using Dalrilin.Domain.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization.Json;

namespace Dalrilin.Domain.Repository
{
    public interface IIconRepository
    {
        string Get(string id);
        Bitmap Get(IconMetadata metadata);
        Bitmap Get(string id, Color color, int size);
        IDictionary<string, string> GetEquipmentIcons();
        IDictionary<string, string> GetStateIcons();
    }
}
