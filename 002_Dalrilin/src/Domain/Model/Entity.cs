using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Serialization;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Base of the model's entities: change notification for bindings, and the camel-case naming of the
    /// properties JSON they store.
    /// </summary>
    public abstract class Entity : INotifyPropertyChanged
    {
        protected static IContractResolver CamelCaseContractResolver { get; } = new DefaultContractResolver
        {
            NamingStrategy = new CamelCaseNamingStrategy()
        };

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
