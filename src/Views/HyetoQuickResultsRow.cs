/*
 * A plain holder for one line of a hyetograph's quick results: a named quantity, its number, the
 * unit it is stated in and when the run that produced it took place. It raises no change
 * notifications, so a bound view shows a later edit only if the row is reloaded.
 */
using DotSpatial.Data;
using DotSpatial.Topology;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using GalraNo.Properties;
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Media;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using Cursors = System.Windows.Input.Cursors;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using FontFamily = System.Windows.Media.FontFamily;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using ToolTip = System.Windows.Controls.ToolTip;

namespace GalraNo.Views
{
    public class HyetoQuickResultsRow
    {
        public string Attribute { get; set; }

        /// <summary>
        /// Nothing links this number to Unit; a caller sets the two independently and must keep
        /// them consistent.
        /// </summary>
        public double Value { get; set; }

        public string Unit { get; set; }

        public DateTime DateTimeRan { get; set; }
    }
}
