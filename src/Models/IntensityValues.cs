/*
 * Holds fifteen text values and reports each change through INotifyPropertyChanged, so the object
 * can serve as a data-binding source. Every property follows one pattern: the setter writes its
 * backing field and raises PropertyChanged with its own name, but only when the new string differs
 * from the stored one. The static GetPropertyValue reads any of these properties by name and
 * returns it as a double. Callers can therefore loop over a list of property names instead of
 * accessing each property directly.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalraNo.Models
{
    public class IntensityValues : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields start as null and nothing here initializes them. Each getter returns null
        /// until its setter runs, and GetPropertyValue turns that null into 0.
        /// </summary>
        private String d05min;
        private String d10min;
        private String d15min;
        private String d30min;
        private String d60min;
        private String d02hr;
        private String d03hr;
        private String d06hr;
        private String d12hr;
        private String d24hr;
        private String timeConcentration;
        private String rainfall6Hour;
        private String runoffCoeff;
        private String basinArea;
        private String peakDischarge;

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        public String D05M
        {
            get => d05min;
            set
            {
                // String != compares contents, so assigning the same text again, or null over
                // null, leaves the field alone and raises no event.
                if (value != d05min)
                {
                    d05min = value;
                    // The literal must match the property name exactly, because listeners compare
                    // it with their binding path. If D05M is renamed without changing this string,
                    // its updates stop reaching listeners.
                    OnPropertyChanged("D05M");
                }
            }
        }

        public String D10M
        {
            get => d10min;
            set
            {
                if (value != d10min)
                {
                    d10min = value;
                    OnPropertyChanged("D10M");
                }
            }
        }

        public String D15M
        {
            get => d15min;
            set
            {
                if (value != d15min)
                {
                    d15min = value;
                    OnPropertyChanged("D15M");
                }
            }
        }

        public String D30M
        {
            get => d30min;
            set
            {
                if (value != d30min)
                {
                    d30min = value;
                    OnPropertyChanged("D30M");
                }
            }
        }

        public String D60M
        {
            get => d60min;
            set
            {
                if (value != d60min)
                {
                    d60min = value;
                    OnPropertyChanged("D60M");
                }
            }
        }

        public String D02H
        {
            get => d02hr;
            set
            {
                if (value != d02hr)
                {
                    d02hr = value;
                    OnPropertyChanged("D02H");
                }
            }
        }

        public String D03H
        {
            get => d03hr;
            set
            {
                if (value != d03hr)
                {
                    d03hr = value;
                    OnPropertyChanged("D03H");
                }
            }
        }

        public String D06H
        {
            get => d06hr;
            set
            {
                if (value != d06hr)
                {
                    d06hr = value;
                    OnPropertyChanged("D06H");
                }
            }
        }

        public String D12H
        {
            get => d12hr;
            set
            {
                if (value != d12hr)
                {
                    d12hr = value;
                    OnPropertyChanged("D12H");
                }
            }
        }

        public String D24H
        {
            get => d24hr;
            set
            {
                if (value != d24hr)
                {
                    d24hr = value;
                    OnPropertyChanged("D24H");
                }
            }
        }

        public String TimeConcent
        {
            get => timeConcentration;
            set
            {
                if (value != timeConcentration)
                {
                    timeConcentration = value;
                    OnPropertyChanged("TimeConcent");
                }
            }
        }

        public String RainfallSixHours
        {
            get => rainfall6Hour;
            set
            {
                if (value != rainfall6Hour)
                {
                    rainfall6Hour = value;
                    OnPropertyChanged("RainfallSixHours");
                }
            }
        }

        public String RunoffCoefficient
        {
            get => runoffCoeff;
            set
            {
                if (value != runoffCoeff)
                {
                    runoffCoeff = value;
                    OnPropertyChanged("RunoffCoefficient");
                }
            }
        }

        public String BasinArea
        {
            get => basinArea;
            set
            {
                if (value != basinArea)
                {
                    basinArea = value;
                    OnPropertyChanged("BasinArea");
                }
            }
        }

        public String PeakDischarge
        {
            get => peakDischarge;
            set
            {
                if (value != peakDischarge)
                {
                    peakDischarge = value;
                    OnPropertyChanged("PeakDischarge");
                }
            }
        }

        protected void OnPropertyChanged(String propertyName)
        {
            // The null-conditional call makes raising the event a no-op while nobody has
            // subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Reads a property of any object by name through reflection and parses it as a double, so
        /// a caller can walk names such as D05M through D24H in one loop. propertyName must exactly
        /// match a public instance property of the object's runtime type.
        /// </summary>
        public static double GetPropertyValue(Object intensity, String propertyName)
        {
            return Convert.ToDouble((intensity.GetType().GetProperty(propertyName).GetValue(intensity, null)) as String);
        }
    }
}
