/*
 * Keeps four text inputs as bindable properties whose setters store a changed value and then
 * notify listeners by property name. A static reflection helper fetches a named property from any
 * object as a string.
 */
using System.ComponentModel;


namespace GalraNo.Views {
    public class SDUHInputFields : INotifyPropertyChanged {
        private string computationInterval;
        private string watershedArea;
        private string adjustedCurve;
        private string lagTime;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ComputationInterval {
            get {
                return computationInterval;
            }
            set {
                // Equal text, including null over null, leaves the field unchanged and raises
                // nothing, so listeners see one event per real change.
                if (value != computationInterval) {
                    computationInterval = value;
                    OnPropertyChanged("ComputationInterval");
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

        public string AdjustedCurve {
            get {
                return adjustedCurve;
            }
            set {
                if (value != adjustedCurve) {
                    adjustedCurve = value;
                    OnPropertyChanged("AdjustedCurve");
                }
            }
        }

        public string LagTime {
            get {
                return lagTime;
            }
            set {
                if (value != lagTime) {
                    lagTime = value;
                    OnPropertyChanged("LagTime");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName) {
            // With no subscribers the event is null and the call is skipped.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Works on any object, not only this class; an unknown name or a null project throws, and
        /// a property holding a non-string value returns null.
        /// </summary>
        static public string GetPropertyValue(object project, string propertyName) {
            return project.GetType().GetProperty(propertyName).GetValue(project, null) as string;
        }
    }
}
