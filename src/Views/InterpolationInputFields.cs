/*
 * Keeps a bindable Time string that notifies listeners only on real changes, and offers a
 * reflection helper that reads a named property as a string.
 */
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using System.Windows.Controls.Primitives;

namespace GalraNo.Views
{
    public class InterpolationInputFields : INotifyPropertyChanged
    {
        private string time;

        public event PropertyChangedEventHandler PropertyChanged;
        public string Time
        {
            get { return time; }
            set
            {
                // Assigning an equal string raises no event, which avoids needless binding
                // refreshes.
                if (value != time)
                {
                    time = value;
                    OnPropertyChanged("Time");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public static string GetPropertyValue(object project, string propertyName)
        {
            // A non-string property, such as an int, yields null because 'as' does not convert.
            return project.GetType().GetProperty(propertyName).GetValue(project, null) as string;
        }


    }
}
