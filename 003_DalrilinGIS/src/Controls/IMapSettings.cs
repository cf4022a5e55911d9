/*
 * Settings object with IEditableObject edit transactions, a change event and Save.
 */
using System;
using System.ComponentModel;

namespace Dalrilin.GIS.Controls
{
    public interface IMapSettings : IEditableObject
    {
        event EventHandler ConfigChanged;
        void Save();
    }
}
