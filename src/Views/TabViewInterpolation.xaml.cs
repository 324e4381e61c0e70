/*
 * Runs a time-based precipitation interpolation and collects the results in a table that can be
 * exported to CSV. The user enters a duration in minutes or hours, and it is converted to minutes.
 * Interpolation.Interpolate turns it into a precipitation value and an average intensity, and the
 * result is appended to the results grid. On load, the view writes its location to the main
 * window's status bar. It also copies the title, interval, latitude and longitude from
 * TabViewMain.proj into a local dictionary, which the export reads for its header lines.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using DotSpatial.Data;
using MapControl;
using Microsoft.Win32;
using GalraNo.Models;
using static GalraNo.Views.TabViewMain;

namespace GalraNo.Views
{
    /// <summary>
    /// Interaction logic for TabViewInterpolation.xaml
    /// </summary>
    public partial class TabViewInterpolation : UserControl
    {
        /// <summary>
        /// Shared by execute, clear and export, so the grid keeps growing across runs until Clear
        /// is pressed.
        /// </summary>
        ObservableCollection<InterpolationRow> tableRows = new ObservableCollection<InterpolationRow>();
        /// <summary>
        /// Keyed by "ProjectTitle", "Interval", "Lat" and "Lon"; filled only when TabViewMain.proj
        /// was set at load time.
        /// </summary>
        private Dictionary<string, string> proj = new Dictionary<string, string>();

        public TabViewInterpolation()
        {
            InitializeComponent();
        }


        /// <summary>
        /// A null flyout is ignored; otherwise each call flips it between open and closed.
        /// </summary>
        private void ToggleFlyout(Flyout flyout)
        {
            if (flyout == null)
            {
                return;
            }

            flyout.IsOpen = !flyout.IsOpen;
        }


        /// <summary>
        /// The casts use "as", so a main window, selected tab or selected menu item of another
        /// type, or none at all, makes the member access below throw NullReferenceException.
        /// </summary>
        private void PopulateStatusBar(HamburgerMenu HamburgerMenuControl)
        {
            MainWindow AccessMain = System.Windows.Application.Current.MainWindow as MainWindow;
            TabItem currentTab = AccessMain.homeTabControl.SelectedItem as TabItem;
            HamburgerMenuIconItem CurrentTool = HamburgerMenuControl.SelectedItem as HamburgerMenuIconItem;

            // For example, a tab headed "Tools" with tool "Interpolation" gives " > Tools >
            // Interpolation".
            string newStatusBarText = " > " + currentTab.Header + " > " + CurrentTool.Label;

            // Slot 3 holds this breadcrumb: with more than three items it is overwritten,
            // otherwise it is appended, so repeated calls do not stack entries.
            if (AccessMain.statusBar.Items.Count > 3) { AccessMain.statusBar.Items[3] = newStatusBarText; }
            else { AccessMain.statusBar.Items.Add(newStatusBarText); }
        }

        private void interpolationHamburgerMenu_ItemInvoked(object sender, HamburgerMenuItemInvokedEventArgs e)
        {
            // The invoked menu item itself becomes the displayed content.
            this.interpolationHamburgerMenu.Content = e.InvokedItem;
            PopulateStatusBar(interpolationHamburgerMenu);
        }

        private void nextButtonInterpolationHome_Click(object sender, RoutedEventArgs e)
        {
            MainWindow AccessMain = System.Windows.Application.Current.MainWindow as MainWindow;
            // Index 2 selects the third tab of the main tab control.
            AccessMain.homeTabControl.SelectedIndex = 2;
            PopulateStatusBar(interpolationHamburgerMenu);
        }

        // Interpolation
        private void executeButtonInterpolation_Click(object sender, RoutedEventArgs e)
        {
            double time = System.Convert.ToDouble(this.timeInMinutesTextBox.Text);
            // Any selection other than "Hours" is taken as minutes, e.g. 1.5 hours becomes 90.
            if (this.timeUnits.SelectionBoxItem.ToString() == "Hours")
            {
                time = time * 60;
            }

            Interpolation interpolation = new Interpolation();
            // Item1 is stored as precipitation and Item2 as the average intensity.
            Tuple<double, double> results = interpolation.Interpolate(time);
            InterpolationRow newData = new InterpolationRow
            {
                TimeMin = time,
                Precipitation = results.Item1,
                AveIinHour = results.Item2,
                DateTimeRan = DateTime.Now,
            };

            tableRows.Add(newData);
            this.interpolationResultsTable.ItemsSource = tableRows;
        }

        private void clearTableButtonInterpolation_Click(object sender, RoutedEventArgs e)
        {
            tableRows.Clear();
            this.interpolationResultsTable.ItemsSource = tableRows;
        }


        private void interpolationInputGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The status bar is refreshed on each load, so returning to this tab restores its
            // breadcrumb.
            PopulateStatusBar(interpolationHamburgerMenu);
            // Each key is copied again on every load, so the export follows a project changed
            // after the first load.
            if (TabViewMain.proj != null)
            {
                this.proj["ProjectTitle"] = TabViewMain.proj.ProjectTitle;
                this.proj["Interval"] = TabViewMain.proj.Interval;
                this.proj["Lat"] = TabViewMain.proj.Lat;
                this.proj["Lon"] = TabViewMain.proj.Lon;
            }

            // The grid's DataContext starts from whatever text the box already shows.
            InterpolationInputFields interpolationFieldsDataSource = new InterpolationInputFields
            {
                Time = this.timeInMinutesTextBox.Text
            };

            interpolationInputGrid.DataContext = interpolationFieldsDataSource;
        }


        private void timeInMinutesTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the execute button in step with the box's validation state on every edit.
            if (Validation.GetHasError(this.timeInMinutesTextBox) == true)
            {
                this.executeButtonInterpolation.IsEnabled = false;
            }
            else
            {
                this.executeButtonInterpolation.IsEnabled = true;
            }
        }

        private string ProjectValue(string key)
        {
            string value;
            // A missing key yields an empty string, so the export header still has all four lines.
            return this.proj.TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>
        /// Builds a DataTable whose column names come from the grid headers and whose values are
        /// filled by position. Position 0 is TimeMin, 1 is Precipitation, 2 is AveIinHour and 3 is
        /// DateTimeRan; any further column stays empty. The method then writes project lines, a
        /// title, a header row and one comma-joined line per result.
        /// </summary>
        private void ExportFile(DataGrid dgv, string name)
        {
            SaveFileDialog oSave = new SaveFileDialog();
            oSave.FileName = name;
            oSave.DefaultExt = ".csv";
            oSave.Filter = "CSV Documents (.csv)|*.csv";

            // ShowDialog returns a nullable bool; a cancelled dialog gives false and nothing is
            // written.
            if ((bool)oSave.ShowDialog())
            {
                using TextWriter tw = new StreamWriter(oSave.FileName);
                DataTable dt = new DataTable();
                foreach (DataGridColumn column in dgv.Columns)
                {
                    dt.Columns.Add(column.Header.ToString());
                }

                foreach (var item in dgv.ItemsSource)
                {
                    // An item that is not an InterpolationRow gives null here, and the next
                    // property read throws.
                    InterpolationRow R = item as InterpolationRow;
                    var row = dt.NewRow();
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        if (i == 0)
                        {
                            row[i] = R.TimeMin;
                        }
                        else if (i == 1)
                        {
                            row[i] = R.Precipitation;
                        }
                        else if (i == 2)
                        {
                            row[i] = R.AveIinHour;
                        }
                        else if (i == 3)
                        {
                            row[i] = R.DateTimeRan;
                        }

                    }
                    // add it
                    dt.Rows.Add(row);
                }
                // Four "label, value" lines and a blank line come before the table.
                tw.WriteLine("Study/Project Title Information, " + ProjectValue("ProjectTitle"));
                tw.WriteLine("Study Recurrence Interval, " + ProjectValue("Interval"));
                tw.WriteLine("Latitude, " + ProjectValue("Lat"));
                tw.WriteLine("Longitude, " + ProjectValue("Lon"));
                tw.WriteLine();

                //write the headers
                tw.WriteLine("Interpolation Values");
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    tw.Write(dt.Columns[i].ColumnName);
                    if (i < dt.Columns.Count - 1)
                        tw.Write(",");
                }
                tw.WriteLine();

                foreach (DataRow row in dt.Rows)
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        // Each value is written with its default string form, so DateTimeRan
                        // follows the current culture's date format.
                        tw.Write(row[i]);
                        if (i < dt.Columns.Count - 1) { tw.Write(","); }
                    }
                    tw.WriteLine();
                }
                tw.Close();
            }
        }

        // Export Menu Icon
        private void interpolationResultsTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The export button turns on once the grid materialises a row; clearing the table does
            // not turn it back off here.
            if ((sender as DataGrid).Items.Count > 0)
            {
                exportButtonInterpolation.IsEnabled = true;
            }
        }
        private void exportButtonInterpolation_Click(object sender, RoutedEventArgs e)
        {
            ExportFile(this.interpolationResultsTable, "InterpolationResults");
        }

        private void TimeInMinutesTextBox_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Selecting all text on focus lets a new value replace the old one as it is typed.
        /// </summary>
        private void TimeInMinutesTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void InterpolationNoteExpander_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing first keeps the note from repeating each time the expander loads.
            this.interpolationNoteTextBlock.Document.Blocks.Clear();
            Run interpolationNoteRun = new Run();
            interpolationNoteRun.Text = "This module uses log-log interpolation between the known precipitation ordinates to determine precipitation and intensity for a user-requested time. See Sections 3 and 4 of the Regional Hydrology Manual for equations for log-log interpolation.";
            this.interpolationNoteTextBlock.Document.Blocks.Add(new Paragraph(interpolationNoteRun));
        }
    }

    /// <summary>
    /// One interpolation result. Its four properties correspond to export columns 0 to 3 in order,
    /// and TimeMin is always in minutes.
    /// </summary>
    public class InterpolationRow
    {
        #region Fields
        public double TimeMin { get; set; }
        public double Precipitation { get; set; }
        public double AveIinHour { get; set; }
        public DateTime DateTimeRan { get; set; }
        #endregion      
    }
}
