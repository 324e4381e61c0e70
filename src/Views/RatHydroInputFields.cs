/*
 * Holds four text values as bindable properties, and each setter raises PropertyChanged with the
 * property's name only when the new text differs from the stored one. A static helper reads a
 * public property by name from any object through reflection and returns it as a string.
 */
using System.ComponentModel;


namespace GalraNo.Views {
    public class RatHydroInputFields : INotifyPropertyChanged {
        private string timeConcentration;
        private string watershedArea;
        private string runoffCoeff;
        private string peakFlowRate;

        public event PropertyChangedEventHandler PropertyChanged;

        public string TimeConcentration {
            get {
                return timeConcentration;
            }
            set {
                // String != compares contents, so reassigning equal text raises no event; the name
                // passed on must match the property's name exactly for listeners that look it up.
                if (value != timeConcentration) {
                    timeConcentration = value;
                    OnPropertyChanged("TimeConcentration");
                }
            }
        }

        public string WatershedArea {
            get {
                return watershedArea;
            }
            set {
                if (value != watershedArea) {
                    watershedArea = value;
                    OnPropertyChanged("WatershedArea");
                }
            }
        }

        public string RunoffCoeff {
            get {
                return runoffCoeff;
            }
            set {
                if (value != runoffCoeff) {
                    runoffCoeff = value;
                    OnPropertyChanged("RunoffCoeff");
                }
            }
        }

        public string PeakFlowRate {
            get {
                return peakFlowRate;
            }
            set {
                if (value != peakFlowRate) {
                    peakFlowRate = value;
                    OnPropertyChanged("PeakFlowRate");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName) {
            // The null-conditional call skips raising when nothing has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// propertyName must name a public property of project's runtime type, or GetProperty
        /// returns null and the call throws; a non-string value comes back as null through the as
        /// cast.
        /// </summary>
        static public string GetPropertyValue(object project, string propertyName) {
            return project.GetType().GetProperty(propertyName).GetValue(project, null) as string;
        }
    }
}
