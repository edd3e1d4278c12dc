using System.ComponentModel;

namespace Bentley.Collaboration.UI.Common
{
    /// <summary>
    /// The base of the panel's view models: raises PropertyChanged for the bound views.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
