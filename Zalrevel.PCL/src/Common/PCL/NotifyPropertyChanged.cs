/*
 * Base class for view models that raises PropertyChanged with a property name supplied by the
 * subclass, and does nothing when there are no subscribers.
 */
using System.ComponentModel;

namespace Zalrevel.Common.PCL
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
