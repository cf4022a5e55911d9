/*
 * Base permission flags for view, edit, member editing and delete.
 */
namespace Dalrilin.Domain.Service
{
    public interface IBaseACL
    {
        bool BasicView { get; }
        bool Edit { get; }
        bool MembersEdit { get; }
        bool Delete { get; }
    }
}
