/*
 * Holds a named map point: each setter stores its value and then calls the inherited
 * RaisePropertyChanged with the property's name, even when the new value equals the old one.
 */
using GalraNo.Properties;
using MapControl;

namespace GalraNo.Models
{
    public class PointItem : MapViewModelBase 
    {
        private string name;
        private Location location;

        public string Name
        {
            get
            {
                return name;
            }

            set
            {

                name = value; RaisePropertyChanged("Name");
            }
        }

        public Location Location
        {
            get
            {
                return location;
            }

            set
            {

                location = value; RaisePropertyChanged("Location");
            }
        }
    }
}
