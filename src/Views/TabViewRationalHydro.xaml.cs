/*
 * Runs the rational-method hydrograph tab. Four text boxes are validated on each edit, and the
 * Next button or the Table menu item runs RatHydroModel on their parsed values. A run saves the
 * raw input text in runTimeInput and binds the model's rows to the full table. It also sums their
 * Rain values into a two-line quick summary of total rain depth and runoff volume. Next is
 * disabled after each run and re-enabled by the next edit when no box has a validation error, and
 * that state also gates recalculation from the Table item. Two CSV exports write the project
 * details copied on load, the last run's inputs and one grid's rows, while navigation keeps the
 * main window's status bar showing the current tab and menu item.
 */
using System.Data;
using System.IO;
using GalraNo.Models;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System;
using System.Collections.Generic;

namespace GalraNo.Views
{
    /// <summary>
    /// Plain result row whose six fields match, in order, the columns ExportFile writes for the
    /// hydrograph table; N is nullable, so a row can carry no value for it.
    /// </summary>
    public class RatHydroResultsRow
    {
        public double TimeHour { get; set; }
        public int TimeMin { get; set; }
        public double Qcfs { get; set; }
        public double IinHour { get; set; }
        public double Rain { get; set; }
        public int? N { get; set; }

    }

    /// <summary>
    /// One attribute/value line of the rational quick results grid; Value is a double here, unlike
    /// SDUHQuickResultsRow, so only numeric results fit.
    /// </summary>
    public class RatHydroQuickResultsRow
    {
        public string Attribute { get; set; }
        public double Value { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// Set to DateTime.Now when the row is built, and written as the fourth column of the
        /// summary CSV.
        /// </summary>
        public DateTime DateTimeRan { get; set; }
    }

    /// <summary>
    /// Interaction logic for TabViewRationalHydro.xaml
    /// </summary>
    public partial class TabViewRationalHydro : UserControl
    {

        /// <summary>
        /// Project details copied from TabViewMain.proj on every load of the input grid; both
        /// exports index all four keys directly.
        /// </summary>
        Dictionary<string, string> proj = new Dictionary<string, string>();
        /// <summary>
        /// Raw text of the four inputs, saved under TimeConcentration, RunoffCoeff, BasinArea and
        /// PeakRunoff at the start of each run. Exports print these values, so they describe the
        /// run behind the grids rather than what the boxes show now. Until a run has happened the
        /// keys are absent, and the Dictionary indexer throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, string> runTimeInput = new Dictionary<string, string>();

        public TabViewRationalHydro()
        {
            InitializeComponent();

        }


        /// <summary>
        /// Shows " &gt; tab header &gt; menu label" in the main window's status bar. The main
        /// window must be a MainWindow, a tab must be selected and the menu's selected item must be
        /// a HamburgerMenuIconItem; otherwise an as-cast yields null and the member access throws.
        /// </summary>
        private void PopulateStatusBar(MahApps.Metro.Controls.HamburgerMenu HamburgerMenuControl)
        {

            var mainWindow = Application.Current.MainWindow as MainWindow;

            TabItem selectedTab = mainWindow.homeTabControl.SelectedItem as TabItem;

            MahApps.Metro.Controls.HamburgerMenuIconItem selectedHambItem = HamburgerMenuControl.SelectedItem as MahApps.Metro.Controls.HamburgerMenuIconItem;
            string status = " > " + selectedTab.Header + " > " + selectedHambItem.Label;

            // With four or more items, slot 3 is overwritten; with fewer, the text is appended,
            // and it lands in slot 3 only when exactly three items exist. E.g. a bar with three
            // fixed items gets the path appended once, then replaced on every later call.
            if (mainWindow.statusBar.Items.Count > 3)
                mainWindow.statusBar.Items[3] = status;

            else
                mainWindow.statusBar.Items.Add(status);
        }

        /// <summary>
        /// Runs the model only when all four boxes hold text; an empty box makes the method do
        /// nothing. Validation errors are not rechecked here, so callers rely on Next being enabled
        /// for that.
        /// </summary>
        private void CalculateRationalHydro()
        {
            if (this.timeConcentrationTextBox.Text != null && this.timeConcentrationTextBox.Text.Length > 0 &&
                    this.runoffCoeffTextBox.Text != null && this.runoffCoeffTextBox.Text.Length > 0 &&
                    this.basinAreaTextBox.Text != null && this.basinAreaTextBox.Text.Length > 0 &&
                    this.peakRunoffTextBox.Text != null && this.peakRunoffTextBox.Text.Length > 0
                    )
            {

                // The raw text is stored before parsing, so the exports later show exactly what
                // was typed for the run that filled the grids.
                runTimeInput["TimeConcentration"] = timeConcentrationTextBox.Text;
                runTimeInput["RunoffCoeff"] = runoffCoeffTextBox.Text;
                runTimeInput["BasinArea"] = basinAreaTextBox.Text;
                runTimeInput["PeakRunoff"] = peakRunoffTextBox.Text;


                // Moves the menu to its second item, the results view, and shows it by setting
                // Content from the new selection, as ItemInvoked does for user clicks.
                rationalHydroHamburgerMenu.SelectedIndex = 1;
                rationalHydroHamburgerMenu.Content = rationalHydroHamburgerMenu.SelectedItem;

                int tc = Convert.ToInt32(this.timeConcentrationTextBox.Text);
                double c = Convert.ToDouble(this.runoffCoeffTextBox.Text);
                double basinA = Convert.ToDouble(this.basinAreaTextBox.Text);
                double qpeak = Convert.ToDouble(this.peakRunoffTextBox.Text);


                RatHydroModel ratHydroModel = new RatHydroModel();
                // The returned rows back the table grid and are read again below through
                // ItemsSource to build the summary.
                ObservableCollection<Row> ratHydroRows = ratHydroModel.RunModel(tc, c, basinA, qpeak);

                //bind dataGridTable (rational hydro table without aggregated rainfall) to userInterface
                ratHydroTable.ItemsSource = ratHydroRows;


                //Quick Results DataGrid
                double totalDepth = 0;
                // Sums each row's Rain depth in inches. E.g. rows with 0.2, 0.5 and 0.3 give a
                // totalDepth of 1.0.
                foreach (Row row in ratHydroTable.ItemsSource)
                {
                    totalDepth += row.Rain;
                }
                var totalRain = new RatHydroQuickResultsRow()
                {
                    Attribute = "Total Rain",
                    Value = totalDepth,
                    Unit = "in",
                    DateTimeRan = System.DateTime.Now
                };

                // Volume is depth in feet times area in square feet times runoff coefficient, with
                // inches divided by 12 and acres times 43,560. E.g. totalDepth 1.2, basinA 10 and
                // c 0.5 give 0.1 × 435,600 × 0.5 = 21,780 cubic feet.
                var totalVolume = new RatHydroQuickResultsRow()
                {
                    Attribute = "Total Runoff Volume",
                    Value = (totalDepth / 12) * (basinA * 43560) * c,
                    Unit = "cubic feet",
                    DateTimeRan = System.DateTime.Now
                };


                // A new collection replaces the grid's source on every run, so the previous
                // summary lines are dropped rather than added to.
                var quickResultsRatHydro = new ObservableCollection<RatHydroQuickResultsRow>();
                quickResultsRatHydro.Add(totalRain);
                quickResultsRatHydro.Add(totalVolume);

                //Bind dataGrid to the userInterface              
                ratHydroQuickResults.ItemsSource = quickResultsRatHydro;

                // Disabling Next marks the results as current. The next text edit re-enables it
                // through Validate_IsEnabled, and that in turn lets the Table menu item trigger a
                // fresh run.
                nextButtonRationalHome.IsEnabled = false;

            }
        }

        /// <summary>
        /// Enables Next only when none of the four boxes has a binding validation error. A box that
        /// is empty but has no error still passes, and CalculateRationalHydro then skips the run.
        /// </summary>
        private void Validate_IsEnabled()
        {
            bool timeConIsError = Validation.GetHasError(this.timeConcentrationTextBox);
            bool basinAreaIsError = Validation.GetHasError(this.basinAreaTextBox);
            bool runoffCoeffIsError = Validation.GetHasError(this.runoffCoeffTextBox);
            bool peakRunoffIsError = Validation.GetHasError(this.peakRunoffTextBox);

            if (!timeConIsError && !basinAreaIsError && !runoffCoeffIsError && !peakRunoffIsError)
            {
                nextButtonRationalHome.IsEnabled = true;
            }
            else
            {
                nextButtonRationalHome.IsEnabled = false;
            }

        }



        /// <summary>
        /// Calculates first so that the status path names the results item the run has just
        /// selected.
        /// </summary>
        private void nextButtonRationalHome_Click(object sender, RoutedEventArgs e)
        {
            CalculateRationalHydro();
            PopulateStatusBar(rationalHydroHamburgerMenu);
        }

        /// <summary>
        /// Rebinds the panel to TabViewMain.intensityValues each time it loads, so it shows
        /// whatever object that shared field holds at that moment.
        /// </summary>
        private void rationalHydroPanel_Loaded(object sender, RoutedEventArgs e)
        {
            rationalHydroPanel.DataContext = TabViewMain.intensityValues;
        }

        /// <summary>
        /// Shows the invoked item's content and refreshes the status path to its label.
        /// </summary>
        private void rationalHydroHamburgerMenu_ItemInvoked(object sender, MahApps.Metro.Controls.HamburgerMenuItemInvokedEventArgs e)
        {
            rationalHydroHamburgerMenu.Content = e.InvokedItem;
            PopulateStatusBar(rationalHydroHamburgerMenu);
        }

        private void rationalHydroHamburgerMenu_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Every edit to an input box re-evaluates Next; the other TextChanged handlers in this
        /// class do the same for their boxes.
        /// </summary>
        private void timeConcentrationTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        private void basinAreaTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        private void runoffCoeffTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }



        /// <summary>
        /// Moves the main window to tab index 3 before refreshing the status path, so the path
        /// reads the newly selected tab's header.
        /// </summary>
        private void nextButtonRationalTable_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            mainWindow.homeTabControl.SelectedIndex = 3;
            PopulateStatusBar(rationalHydroHamburgerMenu);

        }

        /// <summary>
        /// Only a click on the item labelled "Table" can recompute, and only while Next is enabled.
        /// After any run, that means a box has been edited since.
        /// </summary>
        private void rationalHydroHamburgerMenu_ItemClick(object sender, MahApps.Metro.Controls.ItemClickEventArgs e)
        {
            // The as-cast assumes every clicked item is a HamburgerMenuItem; any other item type
            // gives null, and reading Label then throws.
            if ((e.ClickedItem as MahApps.Metro.Controls.HamburgerMenuItem).Label == "Table")
            {
                if (nextButtonRationalHome.IsEnabled)
                {
                    CalculateRationalHydro();
                }

            }
        }

        /// <summary>
        /// Refreshes the status path and copies the project details. It then binds the input grid
        /// to a new RatHydroInputFields seeded from the current box text, so a repeat load starts
        /// from what the boxes already show.
        /// </summary>
        private void RatMethodInputGrid_Loaded(object sender, RoutedEventArgs e)
        {
            PopulateStatusBar(rationalHydroHamburgerMenu);

            // Keys are overwritten on every load, so the exports follow a project changed later;
            // a title never typed is copied as blank.
            if (TabViewMain.proj != null)
            {
                //create dictionary with project info
                proj["ProjectTitle"] = TabViewMain.proj.ProjectTitle;
                proj["Interval"] = TabViewMain.proj.Interval;
                proj["Lat"] = TabViewMain.proj.Lat;
                proj["Lon"] = TabViewMain.proj.Lon;
            }

            var ratHydroInput = new RatHydroInputFields() { TimeConcentration = timeConcentrationTextBox.Text, WatershedArea = basinAreaTextBox.Text, RunoffCoeff = runoffCoeffTextBox.Text, PeakFlowRate = peakRunoffTextBox.Text };
            ratMethodInputGrid.DataContext = ratHydroInput;

        }

        /// <summary>
        /// Selecting all on focus makes typing replace the whole value; the other GotFocus handlers
        /// do the same.
        /// </summary>
        private void timeConcentrationTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void runoffCoeffTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void basinAreaTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        /// <summary>
        /// Writes the hydrograph table grid as CSV: a project block, the last run's inputs, a
        /// header line built from the grid's column headers, then one line per item. Cells are
        /// filled by column position, so the grid's columns must stay in the order TimeHour,
        /// TimeMin, Qcfs, IinHour, Rain, N; any extra column stays empty.
        /// </summary>
        private void ExportFile(DataGrid dgv, string name)
        {

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = name; // Default file name
            dlg.DefaultExt = ".csv"; // Default file extension
            dlg.Filter = "CSV Documents (.csv)|*.csv"; // Filter files by extension

            // Show save file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                using TextWriter writer = new StreamWriter(dlg.FileName);

                // Untyped staging table with one string column per grid header. Headers must be
                // non-null and distinct, since ToString is called on each and DataTable rejects
                // duplicate column names.
                DataTable dt = new DataTable();

                foreach (DataGridColumn column in dgv.Columns)
                {
                    dt.Columns.Add(column.Header.ToString());
                }

                // Iterates ItemsSource rather than Items, so sorting in the grid does not change
                // the exported order. ItemsSource must be non-null; CalculateRationalHydro is what
                // sets it.
                foreach (var row in dgv.ItemsSource)
                {
                    DataRow dr = dt.NewRow();

                    for (int i = 0; i < dt.Columns.Count; i++)
                    {

                        // An item that is not a Row still adds a line to the table, with every
                        // cell left empty.
                        Row resultHydroRow = (row as Row);
                        if (resultHydroRow != null)
                        {
                            if (i == 0)
                            {
                                dr[i] = resultHydroRow.TimeHour;
                            }
                            else if (i == 1)
                            {
                                dr[i] = resultHydroRow.TimeMin;
                            }
                            else if (i == 2)
                            {
                                dr[i] = resultHydroRow.Qcfs;
                            }
                            else if (i == 3)
                            {
                                dr[i] = resultHydroRow.IinHour;
                            }
                            else if (i == 4)
                            {
                                dr[i] = resultHydroRow.Rain;
                            }
                            else if (i == 5)
                            {
                                dr[i] = resultHydroRow.N;
                            }
                        }
                    }
                    dt.Rows.Add(dr);
                }


                //write the study title and recurrence Interval info to a file
                writer.WriteLine("Study/Project Title Information" + ", " + proj["ProjectTitle"]);
                writer.WriteLine("Study Recurrence Interval" + ", " + proj["Interval"]);
                writer.WriteLine("Latitude" + ", " + proj["Lat"]);
                writer.WriteLine("Longitude" + ", " + proj["Lon"]);
                writer.WriteLine();

                // Input lines come from runTimeInput, so they show the values of the run that
                // filled the grid even if the boxes were edited afterwards.
                writer.WriteLine("Rational Hydro Input");
                writer.WriteLine("Time of Concentration (minutes)" + ", " + runTimeInput["TimeConcentration"]);
                writer.WriteLine("Watershed Area (acres)" + ", " + runTimeInput["BasinArea"]);
                writer.WriteLine("Runoff Coefficient" + ", " + runTimeInput["RunoffCoeff"]);
                writer.WriteLine("Peak Flow Rate (cfs)" + ", " + runTimeInput["PeakRunoff"]);
                writer.WriteLine();
                writer.WriteLine("Rational Hydro Results");

                // Header and data lines are joined with bare commas and no quoting, with a
                // separator after every cell but the last.
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    writer.Write(dt.Columns[i].ColumnName);
                    if (i < dt.Columns.Count - 1)
                    {
                        writer.Write(",");
                    }
                }
                writer.WriteLine();

                foreach (DataRow row in dt.Rows)
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        // Each cell is written in its string form; empty cells print as empty
                        // fields, so every line keeps the full column count.
                        writer.Write(row[i]);
                        if (i < dt.Columns.Count - 1)
                        {
                            writer.Write(",");
                        }
                    }
                    writer.WriteLine();
                }

                writer.Close();
            }
        }

        /// <summary>
        /// Uses the same CSV layout as ExportFile, but for the quick results grid: cells map by
        /// position to Attribute, Value, Unit and DateTimeRan, and the results section is titled as
        /// a summary.
        /// </summary>
        private void ExportSummaryFile(DataGrid dgv, string name)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = name; // Default file name
            dlg.DefaultExt = ".csv"; // Default file extension
            dlg.Filter = "CSV Documents (.csv)|*.csv"; // Filter files by extension

            // Show save file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                using TextWriter writer = new StreamWriter(dlg.FileName);

                DataTable dt = new DataTable();

                foreach (DataGridColumn column in dgv.Columns)
                {
                    dt.Columns.Add(column.Header.ToString());
                }

                foreach (var row in dgv.ItemsSource)
                {
                    DataRow dr = dt.NewRow();

                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        // An item that is not a RatHydroQuickResultsRow still produces a line,
                        // with all of its cells empty.
                        RatHydroQuickResultsRow quickResult = (row as RatHydroQuickResultsRow);
                        if (quickResult != null)
                        {
                            if (i == 0)
                            {
                                dr[i] = quickResult.Attribute;
                            }
                            else if (i == 1)
                            {
                                dr[i] = quickResult.Value;
                            }
                            else if (i == 2)
                            {
                                dr[i] = quickResult.Unit;
                            }
                            else if (i == 3)
                            {
                                dr[i] = quickResult.DateTimeRan;
                            }
                        }
                    }
                    dt.Rows.Add(dr);
                }

                //write the study title and recurrence Interval info to a file
                writer.WriteLine("Study/Project Title Information" + ", " + proj["ProjectTitle"]);
                writer.WriteLine("Study Recurrence Interval" + ", " + proj["Interval"]);
                writer.WriteLine("Latitude" + ", " + proj["Lat"]);
                writer.WriteLine("Longitude" + ", " + proj["Lon"]);
                writer.WriteLine();


                // As in ExportFile, these input values are those saved by the last run, not the
                // current box text.
                writer.WriteLine("Rational Hydro Input");
                writer.WriteLine("Time of Concentration (minutes)" + ", " + runTimeInput["TimeConcentration"]);
                writer.WriteLine("Watershed Area (acres)" + ", " + runTimeInput["BasinArea"]);
                writer.WriteLine("Runoff Coefficient" + ", " + runTimeInput["RunoffCoeff"]);
                writer.WriteLine("Peak Flow Rate (cfs)" + ", " + runTimeInput["PeakRunoff"]);
                writer.WriteLine();


                writer.WriteLine("Rational Hydro Results Summary");


                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    writer.Write(dt.Columns[i].ColumnName);
                    if (i < dt.Columns.Count - 1)
                    {
                        writer.Write(",");
                    }
                }
                writer.WriteLine();

                foreach (DataRow row in dt.Rows)
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        writer.Write(row[i]);
                        if (i < dt.Columns.Count - 1)
                        {
                            writer.Write(",");
                        }
                    }
                    writer.WriteLine();
                }

                writer.Close();
            }
        }

        private void exportButtonRational_Click(object sender, RoutedEventArgs e)
        {
            // Default file name offered in the save dialog; the user can change it before saving.
            ExportSummaryFile(this.ratHydroQuickResults, "RatHydroResults");
        }

        /// <summary>
        /// Enables the summary export once the grid starts generating rows. Nothing in this class
        /// disables it again, so it stays enabled after the first run.
        /// </summary>
        private void ratHydroQuickResults_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((sender as DataGrid).Items.Count > 0)
            {
                exportButtonRational.IsEnabled = true;
            }
        }


        /// <summary>
        /// Same pattern for the full table's export button.
        /// </summary>
        private void ratHydroTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((sender as DataGrid).Items.Count > 0)
            {
                exportButtonRationalTable.IsEnabled = true;
            }
        }

        private void exportButtonRationalTable_Click(object sender, RoutedEventArgs e)
        {
            ExportFile(this.ratHydroTable, "RatHydroTable");
        }

        private void PeakRunoffTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void PeakRunoffTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        /// <summary>
        /// Clears the document before adding the note, so repeated Loaded events leave a single
        /// paragraph instead of stacking copies.
        /// </summary>
        private void RatHydroNoteExpander_Loaded(object sender, RoutedEventArgs e)
        {
            ratHydroNoteTextBlock.Document.Blocks.Clear();


            var noteText = new System.Windows.Documents.Run();
            noteText.Text = "This module prepares a rational method hydrograph for user-provided rational method study results according to the procedure described in Section 6 of the San Diego County Hydrology Manual.";

            ratHydroNoteTextBlock.Document.Blocks.Add(new System.Windows.Documents.Paragraph(noteText));

        }
    }
}
