using Dalrilin.Data.Network;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Newtonsoft.Json;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// The session user's properties: read from the session, written back to it and to the
    /// server, which returns them in the next session.
    /// </summary>
    public class UserSettingsRepository : IUserSettingsRepository
    {
        private readonly Connection _connection;

        public UserSettingsRepository(Connection connection)
        {
            _connection = connection;
        }

        public UserProperties Get()
        {
            return _connection.Session.User.Properties;
        }

        public void Set(UserProperties settings)
        {
            _connection.Session.User.Properties = settings;
            _connection.Request(new SetUserPropertiesRequestProto
            {
                Properties = JsonConvert.SerializeObject(settings)
            });
        }
    }
}
