/*
 * Edit states of shape data; Clean and New are aliases of Unchanged and Added.
 */
namespace Dalrilin.GIS.Shapes
{
    public enum ShapeDataStates
    {
        Unchanged = 0,
        Added = 1,
        Deleted = 2,
        Modified = 3,
        Clean = Unchanged,
        New = Added
    }
}
