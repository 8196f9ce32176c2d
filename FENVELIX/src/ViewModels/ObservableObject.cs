using System.ComponentModel;

namespace FENVELIX.ViewModels
{
    /// <summary>Base of the view models: raises PropertyChanged for a property name.</summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
