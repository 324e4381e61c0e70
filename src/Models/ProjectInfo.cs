/*
 * Holds a project's descriptive and location details as strings, plus two boolean flags, and
 * raises PropertyChanged whenever one of them actually changes. Each setter uses the same
 * compare-then-notify pattern and passes its own property name as a literal. The static
 * GetPropertyValue reads any property by name through reflection and returns it as a string.
 * Callers can therefore fetch fields from a list of names rather than by direct access.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalraNo.Models
{
    public class ProjectInfo : INotifyPropertyChanged
    {
        private String projectTitle;
        private String interval;
        private String description;
        private String address;
        private String city;
        private String state;
        private String zip;
        /// <summary>
        /// Lat, Lon and MapURL are kept as plain text, with no parsing or range check here, so
        /// whatever is written into them is stored unchanged.
        /// </summary>
        private String lat;
        private String lon;
        private String mapURL;
        private bool radioIsChecked;
        private bool radioIsChecked2;

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        public String ProjectTitle
        {
            get => projectTitle;
            set
            {
                // Strings compare by content, so re-entering identical text raises nothing.
                if (value != projectTitle)
                {
                    projectTitle = value;
                    OnPropertyChanged("ProjectTitle");
                }
            }
        }

        public String Interval
        {
            get => interval;
            set
            {
                if (value != interval)
                {
                    interval = value;
                    OnPropertyChanged("Interval");
                }
            }
        }

        public String Description
        {
            get => description;
            set
            {
                if (value != description)
                {
                    description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public String Address
        {
            get => address;
            set
            {
                if (value != address)
                {
                    address = value;
                    OnPropertyChanged("Address");
                }
            }
        }

        public String City
        {
            get => city;
            set
            {
                if (value != city)
                {
                    city = value;
                    OnPropertyChanged("City");
                }
            }
        }

        public String State
        {
            get => state;
            set
            {
                if (value != state)
                {
                    state = value;
                    OnPropertyChanged("State");
                }
            }
        }

        public String Zip
        {
            get => zip;
            set
            {
                if (value != zip)
                {
                    zip = value;
                    OnPropertyChanged("Zip");
                }
            }
        }

        public String Lat
        {
            get => lat;
            set
            {
                if (value != lat)
                {
                    lat = value;
                    OnPropertyChanged("Lat");
                }
            }
        }

        public String Lon
        {
            get => lon;
            set
            {
                if (value != lon)
                {
                    lon = value;
                    OnPropertyChanged("Lon");
                }
            }
        }

        public String MapURL
        {
            get => mapURL;
            set
            {
                if (value != mapURL)
                {
                    mapURL = value;
                    OnPropertyChanged("MapURL");
                }
            }
        }

        public bool RadioIsChecked
        {
            get => radioIsChecked;
            set
            {
                // Only a real true/false flip raises the event. This setter never touches
                // radioIsChecked2, so keeping the two flags exclusive is left to whatever code
                // sets them.
                if (value != radioIsChecked)
                {
                    radioIsChecked = value;
                    OnPropertyChanged("RadioIsChecked");
                }
            }
        }

        public bool RadioIsChecked2
        {
            get => radioIsChecked2;
            set
            {
                if (value != radioIsChecked2)
                {
                    radioIsChecked2 = value;
                    OnPropertyChanged("RadioIsChecked2");
                }
            }
        }
        
        protected void OnPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// propertyName must exactly match a public instance property of the object's runtime type,
        /// case included.
        /// </summary>
        public static string GetPropertyValue(object project, String propertyName)
        {
            // The as string cast returns the value only for string properties. Asking for
            // RadioIsChecked or RadioIsChecked2 gives null rather than "True" or "False", and an
            // unset string property also gives null.
            return project.GetType().GetProperty(propertyName).GetValue(project, null) as string;
        }
    }
}
