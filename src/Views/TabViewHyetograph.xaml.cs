/*
 * Takes a storm duration and a watershed area, computes a nested storm hyetograph, and shows it
 * both as a table and as a two-row summary, each of which can be exported to CSV. Typing in either
 * box runs Validate_IsEnabled, which enables the next button only while neither box has a
 * validation error. The next button, or the Table menu item while that button is enabled, runs
 * CalculateHyetograph. That method stores the inputs, moves the menu to the table page, gets
 * adjustment values from AreaAdjust, runs HyetographModel and fills both grids. Both exports read
 * the project values copied into proj when the input grid loads and the inputs stored by the last
 * calculation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using GalraNo.Models;

namespace GalraNo.Views
{
    /// <summary>
    /// Interaction logic for TabViewHyetograph.xaml
    /// </summary>
    public partial class TabViewHyetograph : UserControl
    {
        /// <summary>
        /// Project header values copied from TabViewMain.proj each time the input grid loads; the
        /// exports read the keys ProjectTitle, Interval, Lat and Lon from here.
        /// </summary>
        Dictionary<string, string> proj = new Dictionary<string, string>();
        /// <summary>
        /// Inputs of the last calculation, cleared and refilled on each run, so the exports report
        /// the inputs that produced the grids rather than whatever the text boxes hold now.
        /// </summary>
        Dictionary<string, string> runTimeInput = new Dictionary<string, string>();

        public TabViewHyetograph()
        {
            InitializeComponent();
        }

        // Hamburger menu stuff
        private void PopulateStatusBar(HamburgerMenu HamburgerMenuControl)
        {
            // Same breadcrumb rule as the main window: slot 3 is replaced once the bar has more
            // than three items, otherwise the text is appended. The tab header is read from the
            // main window's currently selected tab.
            var MainWindow = Application.Current.MainWindow as MainWindow;
            var tab = MainWindow.homeTabControl.SelectedItem as TabItem;
            var menuItem = HamburgerMenuControl.SelectedItem as HamburgerMenuIconItem;
            var statusItem = " > " + tab.Header?.ToString() + " > " + menuItem.Label;
            if (MainWindow.statusBar.Items.Count > 3)
            {
                MainWindow.statusBar.Items[3] = statusItem;
            }
            else
            {
                MainWindow.statusBar.Items.Add(statusItem);
            }
        }

        private void hyetographHamburgerMenu_ItemInvoked(object sender, HamburgerMenuItemInvokedEventArgs e)
        {
            // Showing the invoked item as the menu content switches the page; the breadcrumb is
            // then refreshed to name it.
            hyetographHamburgerMenu.Content = e.InvokedItem;
            PopulateStatusBar(hyetographHamburgerMenu);
        }

        private void CalculateHyetograph()
        {
            if (durationHyetographTextBox.Text != null && durationHyetographTextBox.Text.Length > 0 &&
                    basinAreaHyetographTextBox.Text != null && basinAreaHyetographTextBox.Text.Length > 0)
            {
                runTimeInput.Clear();
                runTimeInput.Add("Duration", durationHyetographTextBox.Text);
                runTimeInput.Add("BasinArea", basinAreaHyetographTextBox.Text);

                // Index 1 is the second menu item. Content is set directly, as the ItemInvoked
                // handler does for clicks, so the table page is shown as the results arrive.
                hyetographHamburgerMenu.SelectedIndex = 1;
                hyetographHamburgerMenu.Content = hyetographHamburgerMenu.SelectedItem;
                int duration = Convert.ToInt32(durationHyetographTextBox.Text);
                AreaAdjust AreaTable = new AreaAdjust();
                double watershedArea = Convert.ToDouble(basinAreaHyetographTextBox.Text);
                var AreaAdjustValues = AreaTable.Adjust(watershedArea);

                HyetographModel model = new HyetographModel();
                var values = model.RunModel(duration, AreaAdjustValues);
                hyetographTable.ItemsSource = values;

                double totalRain = 0;
                double areaAdjustedDepth = 0;

                // The adjusted depth is the sum of OrdinateR over all rows, and total rain is the
                // largest PrecipitationD. For example, ordinates 0.1, 0.3 and 0.2 give 0.6, and
                // depths 1.0, 1.8 and 2.4 give 2.4.
                foreach (GalraNo.Models.HyetographModel.Row row in hyetographTable.ItemsSource)
                {
                    areaAdjustedDepth += row.OrdinateR;
                    totalRain = Math.Max(row.PrecipitationD, totalRain);
                }

                 // Both summary values are rounded to two decimals, so 0.6037 shows as 0.6. Each
                 // row takes its own DateTime.Now.
                 HyetoQuickResultsRow totalRow = new HyetoQuickResultsRow()
                 {
                     Attribute = "Total Rain",
                     Value = Math.Round(totalRain,2),
                     Unit = "in",
                     DateTimeRan = DateTime.Now
                 };

                HyetoQuickResultsRow areaRow = new HyetoQuickResultsRow()
                {
                    Attribute = "Area-Adjust Depth",
                    Value = Math.Round(areaAdjustedDepth,2),
                    Unit = "in",
                    DateTimeRan = DateTime.Now
                };

                var quickResults = new System.Collections.ObjectModel.ObservableCollection<HyetoQuickResultsRow>();
                quickResults.Add(totalRow);
                quickResults.Add(areaRow);

                hyetoQuickResults.ItemsSource = quickResults;
                // After a run, the button stays off until the next text change passes validation.
                // Because the Table menu item checks this button, clicking it will not recalculate
                // until an input is edited.
                nextButtonHyetographHome.IsEnabled = false;
            }
        }

        /// <summary>
        /// Only the binding validation state of the two boxes is checked; an empty box that has no
        /// error still enables the button, and CalculateHyetograph then skips the run.
        /// </summary>
        private void Validate_IsEnabled()
        {
            bool durationHasError = Validation.GetHasError(durationHyetographTextBox);
            bool basinAreaHasError = Validation.GetHasError(basinAreaHyetographTextBox);

            if (durationHasError == false && basinAreaHasError == false)
            {
                nextButtonHyetographHome.IsEnabled = true;
            }
            else
            {
                nextButtonHyetographHome.IsEnabled = false;
            }
        }

        private void hyetographHamburgerMenu_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void nextButtonHyetographHome_Click(object sender, RoutedEventArgs e)
        {
            CalculateHyetograph();
            PopulateStatusBar(hyetographHamburgerMenu);
        }
        
        private void hyetographPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // The panel binds to the static intensityValues held by TabViewMain, so values entered
            // on the main tab appear here without copying.
            hyetographPanel.DataContext = TabViewMain.intensityValues;
        }

        private void nextButtonHytetographTable_Click(object sender, RoutedEventArgs e)
        {
            var MainWindow = Application.Current.MainWindow as MainWindow;
            // Index 4 is the fifth tab of the main window's tab control.
            MainWindow.homeTabControl.SelectedIndex = 4;
        }

        private void durationHyetographTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        private void basinAreaHyetographTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        private void HyetographInputGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The project header values are copied again on every load, so the exports show the
            // project as it is now; a title never typed is copied as blank.
            if (TabViewMain.proj != null)
            {
                proj["ProjectTitle"] = TabViewMain.proj.ProjectTitle;
                proj["Interval"] = TabViewMain.proj.Interval;
                proj["Lat"] = TabViewMain.proj.Lat;
                proj["Lon"] = TabViewMain.proj.Lon;
            }

            // A fresh input object is built from the current text on each load, so rebinding the
            // grid keeps what the user typed.
            HyetographInputFields hyetoInput = new HyetographInputFields() { Duration = durationHyetographTextBox.Text, WatershedArea = basinAreaHyetographTextBox.Text};
            hyetographInputGrid.DataContext = hyetoInput;
        }

        private void hyetographHamburgerMenu_ItemClick(object sender, ItemClickEventArgs e)
        {
            // If the table menu item is clicked, regenerate the data
            // (only if all inputs have valid data, no error markings)
            if ((e.ClickedItem as HamburgerMenuItem).Label == "Table")
            {
                // The label must equal "Table" exactly, and recalculation only happens while the
                // next button is enabled, meaning the inputs are valid and have changed since the
                // last run.
                if (nextButtonHyetographHome.IsEnabled)
                {
                    CalculateHyetograph();
                }
            }
        }


        private void durationHyetographTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var tb = (sender as TextBox);
            if (tb != null)
            {
                // Selecting all text on focus lets a new value replace the old one as the user
                // types.
                tb.SelectAll();
            }
        }

        private void basinAreaHyetographTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var tb = (sender as TextBox);
            if (tb != null)
            {
                tb.SelectAll();
            }
        }

        /// <summary>
        /// Writes the project header lines, the stored inputs, a header row from the grid's column
        /// headers, and one line per table row. Grid columns are mapped to Row properties by
        /// position (0 is N through 7 is CummulativeRain), so reordering the grid's columns changes
        /// which value lands under which header. Columns beyond the eighth, and items that are not
        /// a Row, are written as empty cells.
        /// </summary>
        private void ExportFile(DataGrid dgv, string name)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.FileName = name;
            saveFileDialog1.DefaultExt = ".csv";
            saveFileDialog1.Filter = "CSV Documents (.csv)|*.csv";

            if (saveFileDialog1.ShowDialog().GetValueOrDefault())
            {
                using TextWriter tw = new StreamWriter(saveFileDialog1.FileName);

                // Add header columns
                DataTable table = new DataTable();
                foreach (DataGridColumn column in dgv.Columns)
                {
                    table.Columns.Add(column.Header.ToString());
                }

                foreach (var item in dgv.ItemsSource)
                {
                    var obj = item as HyetographModel.Row;

                    var dr = table.NewRow();
                    for (var i = 0; i < table.Columns.Count; i++)
                    {
                        if (obj != null)
                            if (i == 0)
                                dr[i] = obj.N;
                            else if (i == 1)
                                dr[i] = obj.TimeMin;
                            else if (i == 2)
                                dr[i] = obj.Duration;
                            else if (i == 3)
                                dr[i] = obj.PrecipitationD;
                            else if (i == 4)
                                dr[i] = obj.DepthAreaAdjust;
                            else if (i == 5)
                                dr[i] = obj.AdjustedP;
                            else if (i == 6)
                                dr[i] = obj.OrdinateR;
                            else if (i == 7)
                                dr[i] = obj.CummulativeRain;
                    }
                    table.Rows.Add(dr);
                }

                // Save the report header information
                tw.WriteLine("Study/Project Title Information, " + proj["ProjectTitle"]);
                // The proj keys exist only after the input grid has loaded while TabViewMain.proj
                // was set, and the runTimeInput keys exist only after a calculation; otherwise
                // these indexers throw KeyNotFoundException.
                tw.WriteLine("Study Recurrence Interval, " + proj["Interval"]);
                tw.WriteLine("Latitude, " + proj["Lat"]);
                tw.WriteLine("Longitude, " + proj["Lon"]);
                tw.WriteLine();
                tw.WriteLine("Hyetograph Input");
                tw.WriteLine("Duration (minutes), " + runTimeInput["Duration"]);
                tw.WriteLine("Watershed Area (sqmi), " +  runTimeInput["BasinArea"]);
                tw.WriteLine();
                tw.WriteLine("Hyetograph Results");

                //Column Headers
                for (var i = 0; i < table.Columns.Count; i++)
                {
                    tw.Write(table.Columns[i].ColumnName);
                    if (i < table.Columns.Count - 1)
                        tw.Write(",");
                }
                tw.WriteLine();

                //Rows
                foreach (DataRow row in table.Rows)
                {
                    for (var i = 0; i < table.Columns.Count; i++)
                    {
                        // Each cell is written as its ToString text, joined by commas with none
                        // after the last column.
                        tw.Write(row[i]);
                        if (i < table.Columns.Count - 1)
                            tw.Write(",");
                    }
                    tw.WriteLine();
                }

                tw.Close();
            }
        }

        /// <summary>
        /// Uses the same layout as ExportFile, but the rows come from the summary grid, and its
        /// four columns map by position to Attribute, Value, Unit and DateTimeRan. The same
        /// KeyNotFoundException precondition on proj and runTimeInput applies.
        /// </summary>
        private void ExportSummaryFile(DataGrid dgv, string name)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.FileName = name;
            saveFileDialog1.DefaultExt = ".csv";
            saveFileDialog1.Filter = "CSV Documents (.csv)|*.csv";

            if (saveFileDialog1.ShowDialog().GetValueOrDefault())
            {
                using TextWriter tw = new StreamWriter(saveFileDialog1.FileName);

                // Add header columns
                DataTable table = new DataTable();
                foreach (DataGridColumn column in dgv.Columns)
                {
                    table.Columns.Add(column.Header.ToString());
                }

                foreach (var item in dgv.ItemsSource)
                {
                    var obj = item as HyetoQuickResultsRow;

                    var dr = table.NewRow();
                    for (var i = 0; i < table.Columns.Count; i++)
                    {
                        if (obj != null)
                            if (i == 0)
                                dr[i] = obj.Attribute;
                            else if (i == 1)
                                dr[i] = obj.Value;
                            else if (i == 2)
                                dr[i] = obj.Unit;
                            else if (i == 3)
                                dr[i] = obj.DateTimeRan;
                    }
                    table.Rows.Add(dr);
                }

                // Save the report header information
                tw.WriteLine("Study/Project Title Information, " + proj["ProjectTitle"]);
                tw.WriteLine("Study Recurrence Interval, " + proj["Interval"]);
                tw.WriteLine("Latitude, " + proj["Lat"]);
                tw.WriteLine("Longitude, " + proj["Lon"]);
                tw.WriteLine();
                tw.WriteLine("Hyetograph Input");
                tw.WriteLine("Duration (minutes), " + runTimeInput["Duration"]);
                tw.WriteLine("Watershed Area (sqmi), " + runTimeInput["BasinArea"]);
                tw.WriteLine();
                tw.WriteLine("Hyetograph Results");

                //Column Headers
                for (var i = 0; i < table.Columns.Count; i++)
                {
                    tw.Write(table.Columns[i].ColumnName);
                    if (i < table.Columns.Count - 1)
                        tw.Write(",");
                }
                tw.WriteLine();

                //Rows
                foreach (DataRow row in table.Rows)
                {
                    for (var i = 0; i < table.Columns.Count; i++)
                    {
                        tw.Write(row[i]);
                        if (i < table.Columns.Count - 1)
                            tw.Write(",");
                    }
                    tw.WriteLine();
                }

                tw.Close();
            }
        }
    
        private void hyetoQuickResults_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if((sender as DataGrid).Items.Count > 0)
            {
                // The button is enabled as soon as any row loads, and nothing in this view
                // disables it again.
                exportButtonHyeto.IsEnabled = true;
            }
        }

        private void exportButtonHyeto_Click(object sender, RoutedEventArgs e)
        {
            ExportSummaryFile(hyetoQuickResults, "HyetographResults");
        }

        private void hyetographTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((sender as DataGrid).Items.Count > 0)
            {
                // As with the summary export, the first loaded table row enables this button for
                // the rest of the session.
                exportButtonHyetoTable.IsEnabled = true;
            }
        }

        private void exportButtonHyetoTable_Click(object sender, RoutedEventArgs e)
        {
            ExportFile(hyetographTable, "HyetographTable");
        }

        private void NestedConvolutionNoteExpander_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing first keeps repeated Loaded events from stacking copies of the note
            // paragraph.
            nestedConvolutionNoteTextBlock.Document.Blocks.Clear();
            Run RunText = new Run()
            {
                Text = "This module prepares a nested storm hyetograph according to the procedure described in Section 4 of the San Diego County Hydrology Manual. See Section 4 of the Hydrology Manual for guidelines to select a computation interval. The program will apply a rainfall depth-area adjustment based on the user-provided watershed area. If no rainfall depth-area adjustment is desired, enterzero (0) for the watershed area."
            };
            nestedConvolutionNoteTextBlock.Document.Blocks.Add(new Paragraph(RunText));
        }
    }
}
