using System.ComponentModel;

namespace RaldeLin
{
    /// <summary>
    /// Base for models and view models that raise PropertyChanged. It adds no public property,
    /// because subclasses are also SQLite tables and JSON payloads.
    /// </summary>
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
