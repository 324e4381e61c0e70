/*
 * Gives subclasses one RaisePropertyChanged helper that raises PropertyChanged for a named
 * property and does nothing when no handler is attached.
 */
using System.ComponentModel;

namespace GalraNo.Models
{
    /// <summary>
    /// Base class for map view-models.
    /// </summary>
    public class MapViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
