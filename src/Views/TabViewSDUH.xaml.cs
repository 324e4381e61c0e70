/*
 * Runs the unit hydrograph tab. Four input boxes are validated on each edit, and the Next button
 * or the Table menu item parses them, gets area adjustment factors from AreaAdjust and runs
 * SDUHModel. A run saves the raw text in runTimeInput and fills four grids: the main results
 * table, a twelve-line quick summary, the unit hydrograph rows and the unit hydrograph time rows.
 * Next is disabled after each run and re-enabled by the next edit when no box has a validation
 * error. The three tables export to CSV with project and input header blocks, the summary exports
 * to a text file, and the static inputFields is rebuilt whenever the interval box loads.
 */
using MahApps.Metro.Controls;
using GalraNo.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalraNo.Views
{
    /// <summary>
    /// Interaction logic for TabViewSDUH.xaml
    /// </summary>
    public partial class TabViewSDUH : UserControl
    {

        /// <summary>
        /// Static, so it is shared by every TabViewSDUH instance; it is replaced with a fresh
        /// object each time the interval box loads.
        /// </summary>
        public static SDUHInputFields inputFields;
        /// <summary>
        /// Project details copied on each input-grid load. Every export indexes all four keys, so
        /// they must be present before any export runs.
        /// </summary>
        private Dictionary<string, string> proj = new Dictionary<string, string>();
        /// <summary>
        /// Raw input text saved at the start of each run under ComputationInterval, AdjustedCurve,
        /// LagTime and WatershedArea. Exports print these values, so they describe the run behind
        /// the grids, not the current box text.
        /// </summary>
        private Dictionary<string, string> runTimeInput = new Dictionary<string, string>();
        public TabViewSDUH()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes " &gt; header &gt; label" to slot 3 of the main window's status bar when it has
        /// four or more items, and appends it otherwise. A null tab header becomes an empty segment
        /// through ?., but a missing main window, tab or icon item still makes the member accesses
        /// throw.
        /// </summary>
        private void PopulateStatusBar(HamburgerMenu HamburgerMenuControl)
        {
            MainWindow mw = Application.Current.MainWindow as MainWindow;
            var tab = mw.homeTabControl.SelectedItem as TabItem;
            var hmiEntry = HamburgerMenuControl.SelectedItem as HamburgerMenuIconItem;
            string strOut = " > " + tab.Header?.ToString() + " > " + hmiEntry.Label;
            if (mw.statusBar.Items.Count > 3)
                mw.statusBar.Items[3] = strOut;
            else
                mw.statusBar.Items.Add(strOut);
        }
        /// <summary>
        /// Shows the invoked item's content and refreshes the status path.
        /// </summary>
        private void sduhHamburgerMenu_ItemInvoked(object sender, HamburgerMenuItemInvokedEventArgs e)
        {
            sduhHamburgerMenu.Content = e.InvokedItem;
            
            PopulateStatusBar(sduhHamburgerMenu);
        }

        private void sduhHamburgerMenu_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Runs only when all four boxes contain text; an empty box means nothing happens, and
        /// validation state is not rechecked here.
        /// </summary>
        private void CalculateSDUH()
        {
            if (
                computationIntervalSDUHTextBox.Text != null && computationIntervalSDUHTextBox.Text.Length > 0 &&
                adjustedCurveSDUHTextBox.Text != null && adjustedCurveSDUHTextBox.Text.Length > 0 &&
                watershedLagTimeSDUHTextBox.Text != null && watershedLagTimeSDUHTextBox.Text.Length > 0 &&
                basinAreaSDUHTextBox.Text != null && basinAreaSDUHTextBox.Text.Length > 0

                )
            {
                // Stores the text before parsing, so the exports can print exactly what was
                // entered for this run.
                runTimeInput["ComputationInterval"] = computationIntervalSDUHTextBox.Text;
                runTimeInput["AdjustedCurve"] = adjustedCurveSDUHTextBox.Text;
                runTimeInput["LagTime"] = watershedLagTimeSDUHTextBox.Text;
                runTimeInput["WatershedArea"] = basinAreaSDUHTextBox.Text;
                // Switches to the second menu item, the results view, and shows it.
                sduhHamburgerMenu.SelectedIndex = 1;
                sduhHamburgerMenu.Content = sduhHamburgerMenu.SelectedItem;

                // Interval and curve number must be whole-number text, because Convert.ToInt32
                // throws FormatException on values like 5.5; lag and area accept decimals.
                int De = Convert.ToInt32(computationIntervalSDUHTextBox.Text);
                int CNe = Convert.ToInt32(adjustedCurveSDUHTextBox.Text);
                double Lag = Convert.ToDouble(watershedLagTimeSDUHTextBox.Text);
                AreaAdjust aAdjust = new AreaAdjust();
                double Area = Convert.ToDouble(basinAreaSDUHTextBox.Text);
                // The area adjustment factors depend only on the watershed area and are passed
                // into the model along with the other inputs.
                Dictionary<string, double> aaFactors = aAdjust.Adjust(Area);

                SDUHModel sModel = new SDUHModel();
                // RunModel returns the main table rows. Q_Peak, UnitHydrographRows and UHTimeRows
                // are read from sModel only after it returns.
                ObservableCollection<SDUHModel.Row> rowCollection = sModel.RunModel(De, CNe, Lag, Area, aaFactors);
                sduhTable.ItemsSource = rowCollection;

                double maxPcp = 0;
                double areaAdjustedDepth = 0;

                // A single pass keeps the largest PrecipitationD and sums OrdinateR. E.g.
                // OrdinateR values 0.1234, 0.2 and 0.3 sum to 0.6234, which is shown as 0.62.
                foreach (var row in sduhTable.ItemsSource)
                {
                    maxPcp = Math.Max((row as SDUHModel.Row).PrecipitationD, maxPcp);
                    areaAdjustedDepth += (row as SDUHModel.Row).OrdinateR;
                }
                // Summary lines are rebuilt on each run. Title, latitude, longitude and interval
                // are read from TabViewMain at that moment, so TabViewMain.proj must be non-null
                // here.
                var row1 = new SDUHQuickResultsRow() { Attribute = "Study/Project Title Information", Value = TabViewMain.proj.ProjectTitle, Unit = "", DateTimeRan = DateTime.Now };
                var row2 = new SDUHQuickResultsRow() { Attribute = "Latitude", Value = TabViewMain.lat, Unit = "", DateTimeRan = DateTime.Now };
                var row3 = new SDUHQuickResultsRow() { Attribute = "Longitude", Value = TabViewMain.lon, Unit = "", DateTimeRan = DateTime.Now };
                var row4 = new SDUHQuickResultsRow() { Attribute = "Study Recurrence Interval", Value = TabViewMain.proj.Interval, Unit = "", DateTimeRan = DateTime.Now };
                // Math.Round without a mode rounds halves to even, while rows 6 and 12 round
                // halves away from zero. E.g. 0.125 becomes 0.12 here but 0.13 with AwayFromZero.
                var row5 = new SDUHQuickResultsRow() { Attribute = "Total Rainfall Depth (24-Hour Rainfall)", Value = Math.Round(maxPcp, 2), Unit = "inch", DateTimeRan = DateTime.Now };
                var row6 = new SDUHQuickResultsRow() { Attribute = "Area Adjusted Rainfall Depth", Value = Math.Round(areaAdjustedDepth, 2, MidpointRounding.AwayFromZero), Unit = "inch", DateTimeRan = DateTime.Now };
                // These four rows hold the box text as strings rather than parsed numbers, so the
                // summary repeats the input exactly as typed.
                var row7 = new SDUHQuickResultsRow() { Attribute = "Watershed Area", Value = basinAreaSDUHTextBox.Text, Unit = "mi2", DateTimeRan = DateTime.Now };
                var row8 = new SDUHQuickResultsRow() { Attribute = "Adjusted Curve Number for Watershed Area", Value = adjustedCurveSDUHTextBox.Text, Unit = "", DateTimeRan = DateTime.Now };
                var row9 = new SDUHQuickResultsRow() { Attribute = "Watershed Corps Lag Time", Value = watershedLagTimeSDUHTextBox.Text, Unit = "hours", DateTimeRan = DateTime.Now };
                var row10 = new SDUHQuickResultsRow() { Attribute = "Computation Interval (D)", Value = computationIntervalSDUHTextBox.Text, Unit = "min", DateTimeRan = DateTime.Now };
                var row12 = new SDUHQuickResultsRow() { Attribute = "Peak Flow Rate", Value = Math.Round(sModel.Q_Peak, 2, MidpointRounding.AwayFromZero), Unit = "cfs", DateTimeRan = DateTime.Now };
                var row13 = new SDUHQuickResultsRow() { Attribute = "Time Ran", Value = DateTime.Now, Unit = "", DateTimeRan = DateTime.Now };

                // The order of the Add calls sets the display order in the grid and the line order
                // of the text export. A new collection replaces the previous run's summary.
                ObservableCollection<SDUHQuickResultsRow> rows = new ObservableCollection<SDUHQuickResultsRow>();

                rows.Add(row1);
                rows.Add(row2);
                rows.Add(row3);
                rows.Add(row4);
                rows.Add(row5);
                rows.Add(row6);
                rows.Add(row7);
                rows.Add(row8);
                rows.Add(row9);
                rows.Add(row10);
                rows.Add(row12);
                rows.Add(row13);
                sduhQuickResults.ItemsSource = rows;

                // The two auxiliary grids bind directly to the model's collections from this run.
                unitHydroTable.ItemsSource = sModel.UnitHydrographRows;
                uhTimeTable.ItemsSource = sModel.UHTimeRows;

                // Disabling Next marks the results as current; any later edit re-enables it, which
                // is also what allows the Table item to recompute.
                nextButtonSDUHHome.IsEnabled = false;
            }
        }

        /// <summary>
        /// Calculates before updating the status bar, so the path names the results item selected
        /// by the run.
        /// </summary>
        private void nextButtonSDUHHome_Click(object sender, RoutedEventArgs e)
        {
            CalculateSDUH();
            PopulateStatusBar(sduhHamburgerMenu);
        }
        private void sduhPanel_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
        /// <summary>
        /// Enables Next only when none of the four boxes has a validation error. Empty boxes
        /// without an error still pass, and CalculateSDUH then skips the run.
        /// </summary>
        private void Validate_IsEnabled()
        {
            bool interval = Validation.GetHasError(computationIntervalSDUHTextBox);
            bool cn = Validation.GetHasError(adjustedCurveSDUHTextBox);
            bool lt = Validation.GetHasError(watershedLagTimeSDUHTextBox);
            bool a = Validation.GetHasError(basinAreaSDUHTextBox);

            if (
                (!interval) &&
                (!cn) &&
                (!lt) &&
                (!a)
                )
                nextButtonSDUHHome.IsEnabled = true;
            else
                nextButtonSDUHHome.IsEnabled = false;
        }
        /// <summary>
        /// Each input box's TextChanged handler re-evaluates Next, so any edit after a run allows a
        /// new calculation.
        /// </summary>
        private void computationIntervalSDUHTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        private void adjustedCurveSDUHTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        private void basinAreaSDUHTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        private void watershedLagTimeSDUHTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }
        /// <summary>
        /// Project fields are copied into proj again on every load, so a project changed later in
        /// TabViewMain is reflected here; a title never typed is copied as blank.
        /// </summary>
        private void SduhInputGrid_Loaded(object sender, RoutedEventArgs e)
        {
            PopulateStatusBar(sduhHamburgerMenu);
            if (TabViewMain.proj != null)
            {
                proj["ProjectTitle"] = TabViewMain.proj.ProjectTitle;
                proj["Interval"] = TabViewMain.proj.Interval;
                proj["Lat"] = TabViewMain.proj.Lat;
                proj["Lon"] = TabViewMain.proj.Lon;
            }
        }
        /// <summary>
        /// Rebuilds the static inputFields from the current box text and makes it the input grid's
        /// data context; this happens every time this box raises Loaded.
        /// </summary>
        private void ComputationIntervalSDUHTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            inputFields = new SDUHInputFields();
            inputFields.ComputationInterval = computationIntervalSDUHTextBox.Text;
            inputFields.AdjustedCurve = adjustedCurveSDUHTextBox.Text;
            inputFields.WatershedArea = basinAreaSDUHTextBox.Text;
            inputFields.LagTime = watershedLagTimeSDUHTextBox.Text;

            sduhInputGrid.DataContext = inputFields;
        }

        private void ComputationIntervalSDUHTextBox_Error(object sender, ValidationErrorEventArgs e)
        { 
            
        }

        /// <summary>
        /// Recomputes only for the item labelled "Table", and only while Next is enabled; after a
        /// run, that means an input was edited since. The as-cast assumes a HamburgerMenuItem, so
        /// any other item type makes the Label access throw.
        /// </summary>
        private void sduhHamburgerMenu_ItemClick(object sender, ItemClickEventArgs e)
        {


            if ((e.ClickedItem as HamburgerMenuItem).Label == "Table" &&
                nextButtonSDUHHome.IsEnabled)
            {
                CalculateSDUH();
            }
        }

        /// <summary>
        /// Selecting all on focus makes typing replace the value; the three handlers that follow do
        /// the same.
        /// </summary>
        private void computationIntervalSDUHTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void adjustedCurveSDUHTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void basinAreaSDUHTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void watershedLagTimeSDUHTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        /// <summary>
        /// Writes the main results table as CSV: project lines, the last run's inputs, then a
        /// header line and data lines. Cells map by column position to eleven SDUHModel.Row fields,
        /// N through QN, so the grid's column order must match that sequence; any extra column
        /// stays empty.
        /// </summary>
        private void ExportFile(DataGrid dgv, String name)
        {
            var sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.FileName = name;
            sfd.DefaultExt = ".csv";
            sfd.Filter = "CSV Documents (.csv)|*.csv";

            if (sfd.ShowDialog() == true)
            {
                using TextWriter tw = new StreamWriter(sfd.FileName);
                // String-typed staging table with one column per grid header. Headers must be
                // non-null and distinct, since DataTable rejects duplicate column names.
                DataTable dt = new DataTable();

                //Build data Table Columns from dgv.
                foreach (DataGridColumn col in dgv.Columns)
                {
                    dt.Columns.Add(col.Header.ToString());
                }

                // Walks ItemsSource, so sorting in the grid does not affect the export. It stays
                // null until something assigns it, such as CalculateSDUH, and a foreach over null
                // throws.
                foreach (var item in dgv.ItemsSource)
                {

                    // An item that is not a Row still adds a line, with every cell left empty.
                    SDUHModel.Row rowIn = item as SDUHModel.Row;
                    DataRow row = dt.NewRow();

                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        if (rowIn != null)
                        {
                            if(i == 0)
                                row[i] = rowIn.N;
                            else if (i == 1)
                                row[i] = rowIn.TimeMin;
                            else if (i == 2)
                                row[i] = rowIn.Duration;
                            else if (i == 3)
                                row[i] = rowIn.PrecipitationD;
                            else if (i == 4)
                                row[i] = rowIn.DepthAreaAdjust;
                            else if (i == 5)
                                row[i] = rowIn.AdjustedP;
                            else if (i == 6)
                                row[i] = rowIn.OrdinateR;
                            else if (i == 7)
                                row[i] = rowIn.CummulativeRain;
                            else if (i == 8)
                                row[i] = rowIn.CummulativeExcess;
                            else if (i == 9)
                                row[i] = rowIn.IncremetnalExcess;
                            else if (i == 10)
                                row[i] = rowIn.QN;
                        }
                    }

                    dt.Rows.Add(row);

                }


                // runTimeInput must be populated by a run before export, or the indexers throw.
                tw.WriteLine("Study/Project Title Information, " + proj["ProjectTitle"]);
                tw.WriteLine("Study Recurrence Interval, " + proj["Interval"]);
                tw.WriteLine("Latitude, " + proj["Lat"]);
                tw.WriteLine("Longitude, " + proj["Lon"]);
                tw.WriteLine();
                tw.WriteLine("SDUH Input");
                tw.WriteLine("Computation Interval (D) (min), " + runTimeInput["ComputationInterval"]);
                tw.WriteLine("Watershed Area (sqmi), " + runTimeInput["WatershedArea"]);
                tw.WriteLine("Watershed Corps Lag Time (hrs), " + runTimeInput["LagTime"]);
                tw.WriteLine("Adjusted Curve Number, " + runTimeInput["AdjustedCurve"]);
                tw.WriteLine();
                tw.WriteLine("SDUH Results");

                // The header line joins column names with commas and no trailing comma; the data
                // loop below uses the same joining and no quoting.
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

                        // Empty cells print as empty strings, so every line keeps the full column
                        // count.
                        tw.Write(row[i]);
                        if (i < dt.Columns.Count - 1)
                            tw.Write(",");

                    }
                    tw.WriteLine();

                }

                tw.Close();
            }
        }
        /// <summary>
        /// Same layout as ExportFile, but for the unit hydrograph grid: columns map by position to
        /// TimeMin, TimeRatio, DischargeRatio and InflowOrdinate, and the input section has its own
        /// title.
        /// </summary>
        private void ExportFileUnitHydroTable(DataGrid dgv, String name)
        {
            var sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.FileName = name;
            sfd.DefaultExt = ".csv";
            sfd.Filter = "CSV Documents (.csv)|*.csv";

            if (sfd.ShowDialog() == true)
            {
                using TextWriter tw = new StreamWriter(sfd.FileName);
                DataTable dt = new DataTable();

                //Build data Table Columns from dgv.
                foreach (DataGridColumn col in dgv.Columns)
                {
                    dt.Columns.Add(col.Header.ToString());
                }

                foreach (var item in dgv.ItemsSource)
                {

                    // An item that is not a UnitHydroRow produces a line with all cells empty.
                    UnitHydroRow rowIn = item as UnitHydroRow;
                    DataRow row = dt.NewRow();

                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        if (rowIn != null)
                        {
                            if (i == 0)
                                row[i] = rowIn.TimeMin;
                            else if (i == 1)
                                row[i] = rowIn.TimeRatio;
                            else if (i == 2)
                                row[i] = rowIn.DischargeRatio;
                            else if (i == 3)
                                row[i] = rowIn.InflowOrdinate;
                        }
                    }

                    dt.Rows.Add(row);

                }

                // All four proj keys must exist. If TabViewMain.proj was null when the input grid
                // loaded, proj stays empty and these indexers throw KeyNotFoundException.
                tw.WriteLine("Study/Project Title Information, " + proj["ProjectTitle"]);
                tw.WriteLine("Study Recurrence Interval, " + proj["Interval"]);
                tw.WriteLine("Latitude, " + proj["Lat"]);
                tw.WriteLine("Longitude, " + proj["Lon"]);
                tw.WriteLine();
                tw.WriteLine("SDUH Tool Input");
                // Input values are those saved by the last run, not the current box text.
                tw.WriteLine("Computation Interval (D) (min), " + runTimeInput["ComputationInterval"]);
                tw.WriteLine("Watershed Area (sqmi), " + runTimeInput["WatershedArea"]);
                tw.WriteLine("Watershed Corps Lag Time (hrs), " + runTimeInput["LagTime"]);
                tw.WriteLine("Adjusted Curve Number, " + runTimeInput["AdjustedCurve"]);
                tw.WriteLine();
                tw.WriteLine("Unit Hydrograph Results");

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

                        tw.Write(row[i]);
                        if (i < dt.Columns.Count - 1)
                            tw.Write(",");

                    }
                    tw.WriteLine();

                }

                tw.Close();
            }
        }
        /// <summary>
        /// Same layout again for the UH time grid, with two positional columns: UHTimeMin and
        /// UHValue.
        /// </summary>
        private void ExportFileUHTimeTable(DataGrid dgv, String name)
        {
            var sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.FileName = name;
            sfd.DefaultExt = ".csv";
            sfd.Filter = "CSV Documents (.csv)|*.csv";

            if (sfd.ShowDialog() == true)
            {
                using TextWriter tw = new StreamWriter(sfd.FileName);
                DataTable dt = new DataTable();

                //Build data Table Columns from dgv.
                foreach (DataGridColumn col in dgv.Columns)
                {
                    dt.Columns.Add(col.Header.ToString());
                }

                foreach (var item in dgv.ItemsSource)
                {

                    // Items of any other type produce lines with empty cells.
                    UnitHydroTimeRow rowIn = item as UnitHydroTimeRow;
                    DataRow row = dt.NewRow();

                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        if (rowIn != null)
                        {
                            if (i == 0)
                                row[i] = rowIn.UHTimeMin;
                            else if (i == 1)
                                row[i] = rowIn.UHValue;
                        }
                    }

                    dt.Rows.Add(row);

                }

                tw.WriteLine("Study/Project Title Information, " + proj["ProjectTitle"]);
                tw.WriteLine("Study Recurrence Interval, " + proj["Interval"]);
                tw.WriteLine("Latitude, " + proj["Lat"]);
                tw.WriteLine("Longitude, " + proj["Lon"]);
                tw.WriteLine();
                tw.WriteLine("SDUH Tool Input");
                tw.WriteLine("Computation Interval (D) (min), " + runTimeInput["ComputationInterval"]);
                tw.WriteLine("Watershed Area (sqmi), " + runTimeInput["WatershedArea"]);
                tw.WriteLine("Watershed Corps Lag Time (hrs), " + runTimeInput["LagTime"]);
                tw.WriteLine("Adjusted Curve Number, " + runTimeInput["AdjustedCurve"]);
                tw.WriteLine();
                tw.WriteLine("UH Time Results");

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

                        tw.Write(row[i]);
                        if (i < dt.Columns.Count - 1)
                            tw.Write(",");

                    }
                    tw.WriteLine();

                }

                tw.Close();
            }
        }
        /// <summary>
        /// Writes the quick summary as plain text, one line per grid item: "Attribute (Unit):
        /// Value", or "Attribute: Value" when Unit is empty. E.g. the peak line becomes "Peak Flow
        /// Rate (cfs): 123.45". Unlike the CSV exports, no project or input header blocks are
        /// written.
        /// </summary>
        private void ExportTxtFile(DataGrid dgv, String name)
        {
            var sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.FileName = name;
            sfd.DefaultExt = ".txt";
            sfd.Filter = "Text Documents (.txt)|*.txt";

            if (sfd.ShowDialog() == true)
            {
                string path = sfd.FileName;
                string writeText = "San Diego Unit Hydrograph Output for: " + Environment.NewLine;//declaring variable with text

                // Iterates dgv.Items, the grid's view, so any sorting applied in the grid carries
                // into the file order. The explicit cast requires every item to be a
                // SDUHQuickResultsRow.
                foreach (var item in dgv.Items)
                {

                    SDUHQuickResultsRow row = (SDUHQuickResultsRow)item;
                    // Unit must be non-null. Every summary row built in CalculateSDUH sets it,
                    // using empty text where there is no unit.
                    if (row.Unit.Length > 0)
                    {
                        // Value is written through its ToString, so the Time Ran line uses the
                        // current culture's date format.
                        writeText += row.Attribute + " (" + row.Unit + "): " + row.Value + Environment.NewLine;
                    }
                    else
                    {
                        writeText += row.Attribute + ": " + row.Value + Environment.NewLine;
                    }
                }

                // Creates or overwrites the chosen file with the whole text in one call.
                System.IO.File.WriteAllText(path, writeText);//writes text to the location passed in in the first argument
            }
        }

        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            ExportTxtFile(sduhQuickResults, "SDUHQuickResults");
        }

        /// <summary>
        /// Enables the summary export when the grid reports a source update and holds items; the
        /// LoadingRow handler below enables it as rows are generated.
        /// </summary>
        private void sduhQuickResults_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            if ((sender as DataGrid).Items.Count > 0)
            {
                ExportButton.IsEnabled = true;
            }
        }
        private void sduhQuickResults_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((sender as DataGrid).Items.Count > 0)
            {
                ExportButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Each export button passes a default file name to the dialog. Each LoadingRow handler
        /// enables its own button once its grid has items, and nothing here disables them again.
        /// </summary>
        private void exportButtonSDUHTable_Click(object sender, RoutedEventArgs e)
        {
            ExportFile(sduhTable, "SDUHResultsTable");
        }

        /// <summary>
        /// Enables the table export as soon as the grid begins generating rows for a bound source.
        /// </summary>
        private void sduhTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((sender as DataGrid).Items.Count > 0)
            {
                exportButtonSDUHTable.IsEnabled = true;
            }
        }

        private void exportButtonUnitHydroTable_Click(object sender, RoutedEventArgs e)
        {
            ExportFileUnitHydroTable(unitHydroTable, "UnitHydrographTable");
        }

        private void unitHydroTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((sender as DataGrid).Items.Count > 0)
            {
                exportButtonUnitHydroTable.IsEnabled = true;
            }
        }

        private void exportButtonUHTimeTable_Click(object sender, RoutedEventArgs e)
        {
            ExportFileUHTimeTable(uhTimeTable, "UnitHydrographTimeTable");
        }

        private void uhTimeTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((sender as DataGrid).Items.Count > 0)
            {
                exportButtonUHTimeTable.IsEnabled = true;
            }
        }

        private void SduhResultsRichText_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Documents.Bold bld = new System.Windows.Documents.Bold(new System.Windows.Documents.Run("San Diego Unit Hydrograph Output for: "));
        }
        /// <summary>
        /// Clears the note document first, so repeated Loaded events leave a single paragraph.
        /// </summary>
        private void SduhNoteExpander_Loaded(object sender, RoutedEventArgs e)
        {
            (sduhNoteTextBlock.Document.Blocks).Clear();
            System.Windows.Documents.Run rn2 = new System.Windows.Documents.Run();
            rn2.Text = "This module prepares a hydrograph according to the NRCS hydrologic method procedure described in Section 4 of the " +
            "San Diego County Hydrology Manual. Preparation of a nested storm hyetograph occurs within this module " +
            "and includes rainfall depth-areaadjustment based on the user-provided watershed area."; ;
            (sduhNoteTextBlock.Document.Blocks).Add(new System.Windows.Documents.Paragraph(rn2));
        }
    }
}
