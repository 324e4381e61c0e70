/*
 * One line of the SDUH quick summary; Value is object, so it can hold text, numbers or dates.
 */
using GalraNo.Models;
using System.Windows;
using System.Windows.Controls;

namespace GalraNo.Views
{
    public class SDUHQuickResultsRow
    {
        public string Attribute { get; set; }
        public object Value { get; set; }
        public string Unit { get; set; }
        public System.DateTime DateTimeRan { get; set; }
    }
}
