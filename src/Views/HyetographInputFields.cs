/*
 * Holds the duration and watershed area for a hyetograph run and tells bound controls when either
 * one changes. Each setter stores the text and raises PropertyChanged with the property's name
 * only when the new string differs by value, so assigning the same text again raises nothing.
 */
using System.ComponentModel;


namespace GalraNo.Views {
    /// <summary>
    /// The hyetograph inputs, kept as text exactly as set; nothing here parses or range-checks them.
    /// </summary>
    public class HyetographInputFields : INotifyPropertyChanged {
        private string duration;
        private string watershedArea;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Duration {
            get {
                return duration;
            }
            set {
                if (value != duration) {
                    duration = value;
                    // The name passed must match the property name exactly, or bindings on
                    // Duration will not refresh.
                    OnPropertyChanged("Duration");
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

        protected void OnPropertyChanged(string propertyName) {
            // With no handler attached, the null-conditional call skips the event, so a value set
            // before any binding exists is simply stored.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
