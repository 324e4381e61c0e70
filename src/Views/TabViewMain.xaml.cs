/*
 * Runs a step-by-step form for one study site: project details, a site placed on the map or typed
 * as latitude and longitude, a lookup of rainfall depths in a polygon shapefile from the Data
 * folder, review and editing of those depths, map tile settings, and CSV export. The steps are
 * moved through the hamburger menu. A valid title and interval enable leaving the project step. A
 * placed or verified point enables the lookup. A successful lookup opens the rainfall step and
 * enables four tabs on the main window. The lookup fills the static intensityValues and proj
 * fields and a private keyed copy of the found depths, which the depth boxes compare against to
 * pick their colour and which the export uses to label each row's source. map_Loaded and
 * projectInfo_Loaded must both have run before a lookup, because it reads the shapefile and proj
 * that they create.
 */
using DotSpatial.Data;
using DotSpatial.Topology;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using GalraNo.Models;
using MapControl;
using System.Windows;

namespace GalraNo.Views
{
    public sealed partial class TabViewMain : UserControl
    {
        #region Props
        /// <summary>
        /// Depths from the most recent successful lookup, shared by every instance because the
        /// field is static. It is null until a lookup finds a polygon, and each success replaces it
        /// with a new object rather than updating the old one.
        /// </summary>
        public static IntensityValues intensityValues;
        /// <summary>
        /// Project details, rebuilt whenever the project form loads. The lookup writes the site
        /// coordinates into it, and the export reads its title, interval and coordinates, so both
        /// depend on the form having loaded first.
        /// </summary>
        public static ProjectInfo proj;
        /// <summary>
        /// Depths as found by the last successful lookup, keyed by the same D-prefixed names as the
        /// IntensityValues properties. Each depth box and each export row compares its current
        /// value against this copy to tell a looked-up value from an edited one.
        /// </summary>
        private Dictionary<string, string> origIntensityValues = new Dictionary<string, string>();

        public bool IsQuerying { get; set; }
        /// <summary>
        /// Raw coordinate text of the last lookup whose coordinates parsed, written even when no
        /// polygon then matched.
        /// </summary>
        public static String lat;
        public static String lon;
        /// <summary>
        /// Replaced on each lookup whose coordinates parse with a new dictionary of latitude,
        /// longitude, project title and interval.
        /// </summary>
        public Dictionary<string, string> DataProperty { get; set; }
        /// <summary>
        /// Opened when the map loads and scanned on every lookup, so a lookup needs map_Loaded to
        /// have run first.
        /// </summary>
        private Shapefile atlas14Shapefile;
        /// <summary>
        /// Built with longitude as X and latitude as Y.
        /// </summary>
        private Coordinate sitePoint;
        /// <summary>
        /// Only sets the maximum of the lookup's progress bar and the value it jumps to on success;
        /// no code here reads it from the shapefile.
        /// </summary>
        private int featCount;
        #endregion

        public TabViewMain()
        {
            InitializeComponent();
        }

        // Get Status Strip up to date
        private void PopulateStatusBar()
        {
            // Builds " > tab header > menu label" from the tabs and menu items selected at the
            // time of the call. The casts need the main window to be a MainWindow and both
            // selections to exist.
            var window = Application.Current.MainWindow as MainWindow;
            TabItem tabItem = window.homeTabControl.SelectedItem as TabItem;
            HamburgerMenuIconItem menuItem = HamburgerMenuControl.SelectedItem as HamburgerMenuIconItem;
            var newItem = " > " + tabItem.Header + " > " + menuItem.Label;

            // The path text lives in the fourth status item. Once the bar has more than three
            // items that item is replaced, so repeated navigation does not grow the bar. Otherwise
            // the text is appended, which puts it at index 3 when the bar already holds exactly
            // three items.
            if (window.statusBar.Items.Count > 3)
            {
                window.statusBar.Items[3] = newItem;
            }
            else
            {
                window.statusBar.Items.Add(newItem);
            }
        }

        /// <summary>
        /// Same as the overload above, but the label comes from the item the caller passes instead
        /// of from the menu's SelectedItem. That is how an invoked options item gets its own label.
        /// </summary>
        private void PopulateStatusBar(HamburgerMenuIconItem menuItem)
        {
            var window = Application.Current.MainWindow as MainWindow;
            TabItem tabItem = window.homeTabControl.SelectedItem as TabItem;
            var newItem = " > " + tabItem.Header + " > " + menuItem.Label;

            if (window.statusBar.Items.Count > 3)
            {
                window.statusBar.Items[3] = newItem;
            }
            else
            {
                window.statusBar.Items.Add(newItem);
            }
        }

        #region Controls

        private void HamburgerMenuControl_OnItemInvoked(object sender, HamburgerMenuItemInvokedEventArgs e)
        {
            // The invoked item itself becomes the displayed content. Options items pass themselves
            // to the status bar, and regular items are read back from SelectedItem.
            HamburgerMenuControl.Content = e.InvokedItem;

            var menuItem = e.InvokedItem as HamburgerMenuIconItem;
            if (e.IsItemOptions)
            {
                PopulateStatusBar(menuItem);
            }
            else
            {
                PopulateStatusBar();
            }
        }

        /// <summary>
        /// A null flyout is ignored. Otherwise each call flips it between open and closed.
        /// </summary>
        private void ToggleFlyout(Flyout flyout)
        {
            if (flyout == null)
                return;

            flyout.IsOpen = !flyout.IsOpen;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Setting SelectedIndex in code only selects the second item (index 1). The content and
        /// the status path are then set here, as OnItemInvoked does after a click.
        /// </summary>
        private void nextButtonMainHome_Click(object sender, RoutedEventArgs e)
        {
            HamburgerMenuControl.SelectedIndex = 1;
            HamburgerMenuControl.Content = HamburgerMenuControl.SelectedItem;
            PopulateStatusBar();
        }

        #region Map Init Stuff

        private void map_Loaded(object sender, RoutedEventArgs e)
        {
            addPointButton.Cursor = Cursors.Hand;
            zoomButtonMinus.Cursor = Cursors.Hand;
            zoomButtonPlus.Cursor = Cursors.Hand;
            verifyLatLonBtn.Cursor = Cursors.Hand;

            // The path is built from the current working directory, so the Data folder must sit
            // under whatever directory the process was started in.
            var path = Path.Combine(Environment.CurrentDirectory, "Data", "NOAA.shp");
            atlas14Shapefile = Shapefile.OpenFile(path);
            // A fixed count, not taken from the opened shapefile.
            featCount = 16926;

            var vm = map.DataContext as MapViewModel;
            // Picks the tile layer from the saved setting: "MBTiles" when offline, "OpenStreetMap"
            // otherwise. These strings must match layer names known to the map view model, and
            // SaveSettingsMainHome_Click repeats the same choice.
            vm.MapLayers.CurrentMapLayerName = Properties.Settings.Default.OfflineMap ? "MBTiles" : "OpenStreetMap";
        }

        private void zoomButtonPlus_Click(object sender, RoutedEventArgs e)
        {
            map.ZoomLevel += 1;
        }

        private void zoomButtonMinus_Click(object sender, RoutedEventArgs e)
        {
            map.ZoomLevel -= 1;
        }

        /// <summary>
        /// Checking the toggle subscribes the click handler and unchecking removes it. As long as
        /// Checked and Unchecked alternate, there is at most one subscription, so each click places
        /// one point.
        /// </summary>
        private void addPointButton_Checked(object sender, RoutedEventArgs e)
        {
            // creates custom cursor
            map.Cursor = Cursors.Cross;
            addPointButton.Background = Brushes.LightGreen;   
            
            // on left mouse button down add point
            map.MouseLeftButtonDown += addingPoint_Handler;
        }

        private void addingPoint_Handler(Object sender, MouseButtonEventArgs e)
        {
            // Converts the click's pixel position within the map into latitude and longitude for
            // the current pan and zoom.
            Location loc = map.ViewToLocation(e.GetPosition(map));

            // make object
            var pt = new PointItem
            {
                Name = "San Diego",
                Location = new Location(loc.Latitude, loc.Longitude)
            };

            // A new one-item collection replaces the items source, so only the most recently
            // placed point is ever drawn.
            var ptList = new ObservableCollection<PointItem>();
            ptList.Add(pt);
            mapItemsControl.ItemsSource = ptList;

            // updates lat lon text boxes
            latTextBox.Text = pt.Location.Latitude.ToString();
            lonTextBox.Text = pt.Location.Longitude.ToString();

            // turns lat lon button on
            nextButtonMainLocation.IsEnabled = true;
            // Writing the two boxes above raises their TextChanged handlers, which re-enable
            // Verify once both texts are two or more characters long. Verify is switched off after
            // them because the boxes now hold the clicked coordinates exactly.
            verifyLatLonBtn.IsEnabled = false;
        }

        private void addPointButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // removes custom cursor
            map.Cursor = Cursors.SizeAll;
            addPointButton.Background = Brushes.GhostWhite;

            // After this, clicks on the map no longer place points.
            map.MouseLeftButtonDown -= addingPoint_Handler;
        }

        #endregion

        /// <summary>
        /// Places the typed point and centres the map on it. Both texts must be at least two
        /// characters long and parse as doubles in the current culture: "45.5" and "-100.25" place
        /// a point, while a lone "5" or "abc" leaves the map and Next unchanged.
        /// </summary>
        private void verifyLatLonBtn_Click(object sender, RoutedEventArgs e)
        {
            // Text that is not a number places no point.
            if (latTextBox.Text != null && latTextBox.Text.Length > 1 && lonTextBox.Text != null && lonTextBox.Text.Length > 1 &&
                double.TryParse(latTextBox.Text, out double latitude) && double.TryParse(lonTextBox.Text, out double longitude))
            {
                var loc = new Location(latitude, longitude);

                // make object
                var pt = new PointItem
                {
                    Name = "San Diego",
                    Location = loc
                };

                var ptList = new ObservableCollection<PointItem>();
                ptList.Add(pt);
                // Replaces any earlier point, as a map click does.
                mapItemsControl.ItemsSource = ptList;

                // auto center on point
                map.Center = loc;

                // turns lat lon button on
                nextButtonMainLocation.IsEnabled = true;
            }
        }

        /// <summary>
        /// Next on the project step is enabled only while neither the title box nor the interval
        /// box carries a binding validation error. The check is rerun on every text change of
        /// either box.
        /// </summary>
        private void Validate_IsEnabled()
        {
            bool err1 = Validation.GetHasError(projectInfo);
            bool err2 = Validation.GetHasError(recurrInterval);

            if (err1 || err2)
            {
                nextButtonMainHome.IsEnabled = false;
            }
            else
            {
                nextButtonMainHome.IsEnabled = true;
            }
        }

        /// <summary>
        /// Returns without doing anything when the longitude text is shorter than two characters or
        /// either coordinate fails to parse. Otherwise it records the coordinates and shows a
        /// progress dialog. It then scans the polygons on a worker thread for the first one
        /// containing the site and, on a match, stores its depths and opens the rainfall step.
        /// </summary>
        private async Task GetRainfallData()
        {
            // Coordinates that are not numbers start no lookup.
            if (lonTextBox.Text != null && lonTextBox.Text.Length > 1 &&
                double.TryParse(lonTextBox.Text, out double siteLon) && double.TryParse(latTextBox.Text, out double siteLat))
            {
                var window = (Application.Current.MainWindow as MetroWindow);

                // Written before the search starts, so proj and the statics hold these coordinates
                // even when no polygon matches.
                proj.Lat = latTextBox.Text;
                proj.Lon = lonTextBox.Text;

                lat = latTextBox.Text;
                lon = lonTextBox.Text;

                var dic = new Dictionary<string, string>
                {
                    { "Latitude", latTextBox.Text },
                    { "Longitude", lonTextBox.Text },
                    { "ProjectTitle", proj.ProjectTitle },
                    { "Interval", proj.Interval },
                };
                DataProperty = dic;

                // The dialog stays open for the whole scan. Its controller is used from the worker
                // thread for progress and, on failure, for the error title and message.
                var myProgressAsync = await window.ShowProgressAsync("PLEASE WAIT", "Searching Atlas 14 Shapefile...");

                myProgressAsync.Maximum = featCount;
                myProgressAsync.Minimum = 0;
                myProgressAsync.SetProgress(5);
                // Longitude goes in as X and latitude as Y, matching the point built for the
                // containment test below.
                sitePoint = new Coordinate(siteLon, siteLat);

                // wrapper to allow the progress bar to update
                int foundElement = 0;
                // The scan runs off the UI thread so the dialog can repaint. foundElement is read
                // only after this await completes, so the worker's write is seen by the code
                // below.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    // Wraps the site as a point feature so it can be passed to Feature.Contains.
                    Feature siteFeature = new Feature(sitePoint);
                    // Column names in the order the attribute table is read. IndexOf turns a name
                    // into an ItemArray position: "D24H" is index 3 and "D05M" index 12.
                    // Reordering this list or the table's columns shifts every depth.
                    List<string> featAttr = new List<string>() { "OBJECTID", "Shape_Leng", "Shape_Area", "D24H", "D12H", "D06H", "D03H", "D02H", "D60M", "D30M", "D15M", "D10M", "D05M" };
                    var foundFeatures = new FeatureSet();
                    // Polygons are tested in file order, and the break below makes the first one
                    // containing the site the only one used.
                    foreach (Feature f in atlas14Shapefile.Features)
                    {
                        // Reports the feature's position in the list as progress, so the 100th
                        // feature reports 99.
                        myProgressAsync.SetProgress(atlas14Shapefile.Features.IndexOf(f));
                        if (f.Contains(siteFeature))
                        {
                            // Each depth cell is converted with ToString, so a DBNull cell becomes
                            // an empty string.
                            var r = f.DataRow;
                            intensityValues = new IntensityValues
                            {
                                D05M = r.ItemArray[featAttr.IndexOf("D05M")].ToString(),
                                D10M = r.ItemArray[featAttr.IndexOf("D10M")].ToString(),
                                D15M = r.ItemArray[featAttr.IndexOf("D15M")].ToString(),
                                D30M = r.ItemArray[featAttr.IndexOf("D30M")].ToString(),
                                D60M = r.ItemArray[featAttr.IndexOf("D60M")].ToString(),
                                D02H = r.ItemArray[featAttr.IndexOf("D02H")].ToString(),
                                D03H = r.ItemArray[featAttr.IndexOf("D03H")].ToString(),
                                D06H = r.ItemArray[featAttr.IndexOf("D06H")].ToString(),
                                D12H = r.ItemArray[featAttr.IndexOf("D12H")].ToString(),
                                D24H = r.ItemArray[featAttr.IndexOf("D24H")].ToString()
                            };

                            // Cleared only once a polygon is found, so a failed lookup keeps the
                            // last one's depths; the adds below throw on duplicate keys otherwise.
                            origIntensityValues.Clear();
                            origIntensityValues.Add("D05M", intensityValues.D05M);
                            origIntensityValues.Add("D10M", intensityValues.D10M);
                            origIntensityValues.Add("D15M", intensityValues.D15M);
                            origIntensityValues.Add("D30M", intensityValues.D30M);
                            origIntensityValues.Add("D60M", intensityValues.D60M);
                            origIntensityValues.Add("D02H", intensityValues.D02H);
                            origIntensityValues.Add("D03H", intensityValues.D03H);
                            origIntensityValues.Add("D06H", intensityValues.D06H);
                            origIntensityValues.Add("D12H", intensityValues.D12H);
                            origIntensityValues.Add("D24H", intensityValues.D24H);

                            foundFeatures.AddFeature(f);

                            // Marks the match for the code after the await. The break then stops
                            // the scan, so at most one polygon supplies depths.
                            foundElement++;
                            break;
                        }
                    }
                    // On a match the bar is filled to its maximum. Without one, the dialog becomes
                    // an error message and is left open for the UI thread to deal with.
                    if (foundElement > 0)
                    {
                        myProgressAsync.SetProgress(featCount);
                    }
                    else
                    {
                        // couldn't find it, pop out and tell user
                        // something is wrong.
                        myProgressAsync.SetTitle("ERROR");
                        myProgressAsync.SetMessage("Failed to find a match. Make sure your point is within SD County.");
                    }
                });

                // Runs back on the UI thread after the await, where the menu and the main window's
                // tabs can be changed.
                if (foundElement > 0)
                {
                    // close up progress bar
                    await myProgressAsync.CloseAsync();

                    // Turning Next off stops the "Rainfall Data" menu item from repeating the
                    // lookup until a point is placed or verified again.
                    nextButtonMainLocation.IsEnabled = false;
                    // Index 2 is the rainfall step. The content is set by hand, as in
                    // nextButtonMainHome_Click.
                    HamburgerMenuControl.SelectedIndex = 2;
                    HamburgerMenuControl.Content = HamburgerMenuControl.SelectedItem;

                    // Only a successful lookup enables the four analysis tabs and makes them fully
                    // opaque, and only when the main window is a MainWindow.
                    if (window is MainWindow)
                    {
                        (window as MainWindow).interpolationTab.IsEnabled = true;
                        (window as MainWindow).interpolationTab.Opacity = 1;
                        (window as MainWindow).rationalHydroTab.IsEnabled = true;
                        (window as MainWindow).rationalHydroTab.Opacity = 1;
                        (window as MainWindow).hyetographTab.IsEnabled = true;
                        (window as MainWindow).hyetographTab.Opacity = 1;
                        (window as MainWindow).sduhTab.IsEnabled = true;
                        (window as MainWindow).sduhTab.Opacity = 1;
                    }
                }
                else
                {
                    // On failure the dialog stays open but becomes cancelable, and the Canceled
                    // handler closes it. The depths, origIntensityValues and the menu are left as
                    // they were.
                    myProgressAsync.SetCancelable(true);
                    myProgressAsync.Canceled += MyProgressAsync_Canceled;

                    return; //nothing to show (you cannot clear the point, sorry)
                }
            }
        }

        /// <summary>
        /// The lookup finishes before the status bar is refreshed, so the path names the rainfall
        /// step after a match and still the location step after a failure.
        /// </summary>
        private async void nextButtonMainLocation_Click(object sender, RoutedEventArgs e)
        {
            await GetRainfallData();
            PopulateStatusBar();
        }

        private void MyProgressAsync_Canceled(object sender, EventArgs e)
        {
            // The sender is the controller of the failed lookup's dialog, which raised Canceled.
            ProgressDialogController progMenu = (sender as ProgressDialogController);
            progMenu.CloseAsync();
        }

        private void infoPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Binds the depth panel to the values present when it loads. Because a later lookup
            // swaps in a new object, HamburgerMenuControl_ItemClick rebinds the panel after each
            // lookup.
            infoPanel.DataContext = intensityValues;
        }

        private void nextButtonMainRainfall_Click(object sender, RoutedEventArgs e)
        {
            // Switches the main window to its second tab (index 1), then rebuilds the status path
            // from that tab's header.
            var window = Application.Current.MainWindow as MainWindow;
            window.homeTabControl.SelectedIndex = 1;
            PopulateStatusBar();
        }

        #endregion

        #region TextChanges
        private void latTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Verify needs at least two characters in each box. When either box is shorter, Verify
            // and Next are both turned off. A longer text never turns Next back on, but it also
            // leaves an already enabled Next as it was, and the lookup then reads the edited text.
            if (latTextBox.Text != null && latTextBox.Text.Length > 1 && lonTextBox.Text != null && lonTextBox.Text.Length > 1)
            {
                verifyLatLonBtn.IsEnabled = true;
            }
            else
            {
                verifyLatLonBtn.IsEnabled = false;
                nextButtonMainLocation.IsEnabled = false;
            }
        }

        private void lonTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same two-character rule as the latitude handler, with the boxes checked in the other
            // order.
            if (lonTextBox.Text != null && lonTextBox.Text.Length > 1 && latTextBox.Text != null && latTextBox.Text.Length > 1)
            {
                verifyLatLonBtn.IsEnabled = true;
            }
            else
            {
                verifyLatLonBtn.IsEnabled = false;
                nextButtonMainLocation.IsEnabled = false;
            }
        }

        /// <summary>
        /// A click on the item labelled exactly "Rainfall Data" runs the lookup only while Next is
        /// enabled, that is, after a point was placed or verified and not yet looked up.
        /// </summary>
        private async void HamburgerMenuControl_ItemClick(object sender, ItemClickEventArgs e)
        {
            var label = (e.ClickedItem as HamburgerMenuItem).Label;

            if (label == "Rainfall Data" && nextButtonMainLocation.IsEnabled)
            {
                await GetRainfallData();

                // Rebinds the panel whenever some lookup, this one or an earlier one, has produced
                // values. A null D05M is taken to mean there are no values.
                if (intensityValues != null && intensityValues.D05M != null)
                {
                    infoPanel.DataContext = intensityValues;
                }
            }
        }

        private void min5TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Before any successful lookup there is no depth to compare, so the text counts as
            // edited (salmon). Exact string match: "1.50" against "1.5" counts as edited too. The
            // same holds for the nine boxes below.
            if (!origIntensityValues.TryGetValue("D05M", out string orig) || min5TextBox.Text != orig)
            {
                min5TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                // PaleGreen marks text that exactly equals the looked-up depth for this duration.
                min5TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }

        private void min10TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!origIntensityValues.TryGetValue("D10M", out string orig) || min10TextBox.Text != orig)
            {
                min10TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                min10TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }

        private void min15TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!origIntensityValues.TryGetValue("D15M", out string orig) || min15TextBox.Text != orig)
            {
                min15TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                min15TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }

        private void min30TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!origIntensityValues.TryGetValue("D30M", out string orig) || min30TextBox.Text != orig)
            {
                min30TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                min30TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }

        private void min60TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!origIntensityValues.TryGetValue("D60M", out string orig) || min60TextBox.Text != orig)
            {
                min60TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                min60TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }

        private void hour2TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!origIntensityValues.TryGetValue("D02H", out string orig) || hour2TextBox.Text != orig)
            {
                hour2TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                hour2TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }

        private void hour3TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!origIntensityValues.TryGetValue("D03H", out string orig) || hour3TextBox.Text != orig)
            {
                hour3TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                hour3TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }

        private void hour6TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!origIntensityValues.TryGetValue("D06H", out string orig) || hour6TextBox.Text != orig)
            {
                hour6TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                hour6TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }

        private void hour12TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!origIntensityValues.TryGetValue("D12H", out string orig) || hour12TextBox.Text != orig)
            {
                hour12TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                hour12TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }

        private void hour24TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!origIntensityValues.TryGetValue("D24H", out string orig) || hour24TextBox.Text != orig)
            {
                hour24TextBox.Background = new SolidColorBrush(Colors.LightSalmon);
            }
            else
            {
                hour24TextBox.Background = new SolidColorBrush(Colors.PaleGreen);
            }
        }
        #endregion

        #region GotFocus
        /// <summary>
        /// Runs on every Loaded and each time creates a new proj from the current form text, which
        /// it then binds the form to. The status path is refreshed first. GetRainfallData and
        /// ExportFile both read proj, so this must have run before either of them.
        /// </summary>
        private void projectInfo_Loaded(object sender, RoutedEventArgs e)
        {
            PopulateStatusBar();
            proj = new ProjectInfo
            {
                ProjectTitle = projectInfo.Text,
                Interval = recurrInterval.Text,
                Description = description.Text,
                Address = address.Text,
                City = city.Text,
                State = state.Text,
                Zip = zipcode.Text,
                // A reload keeps the site of the last lookup, which no box here holds.
                Lat = proj?.Lat,
                Lon = proj?.Lon
            };
            informationFormGrid.DataContext = proj;
        }

        private void ProjectInfo_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Selecting all the text on focus lets a typed value replace the old one. Every GotFocus
        /// handler below does the same for its own box.
        /// </summary>
        private void projectInfo_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void description_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void address_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void city_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void state_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void zipcode_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void latTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void lonTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void min5TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void min10TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void min15TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void min30TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void min60TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void hour2TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void hour3TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void hour6TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void hour12TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        private void hour24TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }
        #endregion

        /// <summary>
        /// Clearing first keeps repeated Loaded events from stacking copies of the three
        /// paragraphs.
        /// </summary>
        private void InstructionsExpander_Loaded(object sender, RoutedEventArgs e)
        {
            instructionsTextBlock.Document.Blocks.Clear();

            Run r1 = new Run() { Text = "Location may be entered manually or by adding the location on the map. This step is required for documentation of the project location and to activate the Rainfall Data Window, even when rainfall data will be entered manually. Enter one location per study (i.e., the program performs calculations for one location at a time)." };
            instructionsTextBlock.Document.Blocks.Add(new Paragraph(r1));

            Run r2 = new Run() { Text = "For manual location input, enter latitude and longitude in decimal degrees (do not include degree symbol or any special characters except do include '-' for west), then click 'verify' and the location will be shown on the map." };
            instructionsTextBlock.Document.Blocks.Add(new Paragraph(r2));

            Run r3 = new Run() { Text = "For map entry click, the location icon to start or stop adding a point. The location icon will appear green when enabled. With the location icon enabled, select the desired location on the map. Latitude and longitude will be updated automatically." };
            instructionsTextBlock.Document.Blocks.Add(new Paragraph(r3));
        }

        /// <summary>
        /// Same clear-then-add pattern as the instructions text, so reloads show the three
        /// paragraphs once.
        /// </summary>
        private void PrecipitationSummary_Loaded(object sender, RoutedEventArgs e)
        {
            precipitationSummary.Document.Blocks.Clear();

            Run r1 = new Run() { Text = "The program includes a built-in data set of 100-year recurrence interval precipitation data in inches. Data accessed by the program appears in green boxes." };
            precipitationSummary.Document.Blocks.Add(new Paragraph(r1));

            Run r2 = new Run() { Text = "Users may overwrite the data accessed by the program with data for other recurrence intervals in order to use the program computational tools for other recurrence intervals." };
            precipitationSummary.Document.Blocks.Add(new Paragraph(r2));

            Run r3 = new Run() { Text = "User-entered data must be the type shown above and in inches. User-entered data will appear in red boxes." };
            precipitationSummary.Document.Blocks.Add(new Paragraph(r3));
        }

        private void RecurrInterval_GotFocus(object sender, RoutedEventArgs e)
        {
            var txt = sender as TextBox;
            txt.SelectAll();
        }

        /// <summary>
        /// Each change to the title or the interval rechecks validation for the project step's Next
        /// button.
        /// </summary>
        private void ProjectInfo_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        private void RecurrInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate_IsEnabled();
        }

        private void AddressSection_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void ProjectNoteExpander_Loaded(object sender, RoutedEventArgs e)
        {
            projectNoteTextBlock.Document.Blocks.Clear();

            Run r1 = new Run() { Text = "GalraNo does not store project files. The user is responsible to save screen captures of relevant windows and to export the results calculated by the program." };
            projectNoteTextBlock.Document.Blocks.Add(new Paragraph(r1));
        }

        #region Map Settings Tab
        /// <summary>
        /// Shows the saved tile URL when the settings form loads.
        /// </summary>
        private void MapSettingsURL_Loaded(object sender, RoutedEventArgs e)
        {
            mapSettingsURL.Text = Properties.Settings.Default.MapURL;
        }

        private void MapSettingsURL_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Enables Save only for a non-empty URL that differs from the saved one. This handler
            // never turns Save off; only SaveSettingsMainHome_Click does.
            if (mapSettingsURL.Text.Length > 0 && mapSettingsURL.Text != Properties.Settings.Default.MapURL)
            {
                saveSettingsMainHome.IsEnabled = true;
            }
        }
        private void SaveSettingsMainHome_Click(object sender, RoutedEventArgs e)
        {
            // Online means radioButton2 is checked. Anything else, including an unset IsChecked,
            // which GetValueOrDefault reads as false, goes to the offline branch.
            bool isOnline = radioButton2.IsChecked.GetValueOrDefault();

            var vm = map.DataContext as MapViewModel;
            var mapLayerVM = vm.MapLayers;

            // With an empty URL the online branch saves nothing and leaves Save enabled. The layer
            // below is still set from the stored setting.
            if (isOnline)
            {
                // make sure text is not empty
                if (mapSettingsURL.Text.Length > 0)
                {
                    // Upgrade copies settings from an earlier installed version's store, so it runs
                    // before the chosen values are set and saved.
                    Properties.Settings.Default.Upgrade();
                    Properties.Settings.Default.MapURL = mapSettingsURL.Text;
                    Properties.Settings.Default.OfflineMap = false;
                    Properties.Settings.Default.Save();
                    saveSettingsMainHome.IsEnabled = false;
                }
            }
            else
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.OfflineMap = true;
                Properties.Settings.Default.Save();
                saveSettingsMainHome.IsEnabled = false;
            }
            // Runs after either branch and reads the stored value, so the map switches layers at
            // once, without a restart.
            mapLayerVM.CurrentMapLayerName = Properties.Settings.Default.OfflineMap ? "MBTiles" : "OpenStreetMap";
        }

        /// <summary>
        /// Shows sample tile URL templates as plain text. The document is cleared first so reloads
        /// do not repeat them.
        /// </summary>
        private void SettingsURLExpander_Loaded(object sender, RoutedEventArgs e)
        {
            settingsURLNoteTextBlock.Document.Blocks.Clear();

            Run r1 = new Run() { Text = "https://{c}.tile.openstreetmap.de/tiles/osmde/" + "{z}/{x}/{y}.png\nhttps://{c}.tile.openstreetmap.fr/osmfr/{z}/{x}/{y}.png\nhttps://{s}.tile.openstreetmap.org/{z}/{x}/{y}.png" };
            settingsURLNoteTextBlock.Document.Blocks.Add(new Paragraph(r1));
        }
        /// <summary>
        /// The URL box is editable only while radioButton is unchecked. The null check covers a
        /// Checked event raised before mapSettingsURL has been assigned.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (mapSettingsURL != null)
            {
                if (radioButton.IsChecked.GetValueOrDefault())
                {
                    mapSettingsURL.IsEnabled = false;
                }
                else
                {
                    mapSettingsURL.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Decides from radioButton's state, as the handler above does, not from the sender.
        /// </summary>
        private void RadioButton2_Checked(object sender, RoutedEventArgs e)
        {
            if (mapSettingsURL != null)
            {
                if (radioButton.IsChecked.GetValueOrDefault())
                {
                    mapSettingsURL.IsEnabled = false;
                }
                else
                {
                    mapSettingsURL.IsEnabled = true;
                }
            }
        }


        /// <summary>
        /// Any click on either option enables Save, even when the choice matches the stored
        /// setting.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            saveSettingsMainHome.IsEnabled = true;
        }

        private void RadioButton2_Click(object sender, RoutedEventArgs e)
        {
            saveSettingsMainHome.IsEnabled = true;
        }

        /// <summary>
        /// Sets the options from the stored setting. Setting IsChecked here raises the Checked
        /// handlers, which then set whether the URL box is enabled.
        /// </summary>
        private void SettingsFormGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (radioButton != null && radioButton2 != null)
            {
                radioButton.IsChecked = Properties.Settings.Default.OfflineMap;
                radioButton2.IsChecked = !Properties.Settings.Default.OfflineMap;
            }
        }

        #endregion

        /// <summary>
        /// Writes the header lines, a title line, a Time,Depth,Source header, and one row per
        /// IntensityValues property whose name starts with "D". Fields are joined with commas and
        /// written without quoting.
        /// </summary>
        private void ExportFile(IntensityValues iv, Dictionary<string, string> oiv, string name)
        {
            SaveFileDialog savefile = new SaveFileDialog();
            savefile.FileName = name;
            savefile.DefaultExt = ".csv";
            savefile.Filter = "CSV Documents (.csv)|*.csv";

            // ShowDialog returns a nullable bool, so only an explicit true writes the file.
            // Cancelling writes nothing.
            if (savefile.ShowDialog() == true)
            {
                // Opened before the table is built; disposed when this block ends, on every path.
                using TextWriter tw = new StreamWriter(savefile.FileName);
                
                DataTable table = new DataTable();
                table.Columns.Add("Time", typeof(string));
                table.Columns.Add("Depth", typeof(string));
                table.Columns.Add("Source", typeof(string));

                // Rows follow the property order that reflection returns, unsorted. Any property
                // whose name starts with "D" becomes a row.
                foreach (PropertyInfo prop in iv.GetType().GetProperties())
                {
                    if (prop.Name.StartsWith("D"))
                    {
                        string tempName = prop.Name;
                        // A null property is exported with an empty depth.
                        string tempValue = prop.GetValue(iv) != null ? prop.GetValue(iv).ToString() : "";
                        string tempSource = "NOAA Atlas 14 100YR Recurrence Interval Data";

                        // A row is marked "User Provided" only when a looked-up value exists and
                        // differs as a string: looked-up "1.5" against a current "1.50" counts as
                        // user provided. Without a looked-up value the default source stays.
                        if (oiv.ContainsKey(tempName))
                        {
                            if (tempValue != oiv[tempName])
                            {
                                tempSource = "User Provided";
                            }
                        }

                        table.Rows.Add(tempName, tempValue, tempSource);
                    }
                }

                // The header comes from proj. Its Lat and Lon are those of the last lookup whose
                // coordinates parsed, even one that found no polygon.
                tw.WriteLine("Study/Project Title Information, " + proj.ProjectTitle);
                tw.WriteLine("Study Recurrence Interval, " + proj.Interval);
                tw.WriteLine("Latitude, " + proj.Lat);
                tw.WriteLine("Longitude, " + proj.Lon);
                tw.WriteLine("");
                tw.WriteLine("Rainfall Depth Values (inches)");
                // Writes the column names with a comma between each pair and none after the last.
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    tw.Write(table.Columns[i].ColumnName);

                    if (i < table.Columns.Count - 1)
                    {
                        tw.Write(",");
                    }
                }
                tw.WriteLine();

                foreach (DataRow row in table.Rows)
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        tw.Write(row[i].ToString());
                        if (i < table.Columns.Count - 1)
                        {
                            tw.Write(",");
                        }
                    }
                    tw.WriteLine();
                }

                // close the stream
                tw.Close();
            }
        }

        private void exportButtonRainfallData_Click(object sender, RoutedEventArgs e)
        {
            // intensityValues is null before any lookup, and there is nothing to export.
            if (intensityValues != null)
            {
                // Passes the found depths so ExportFile can label each row as looked up or user
                // provided. The dialog suggests PrecipValues, and the .csv extension comes from
                // DefaultExt.
                ExportFile(intensityValues, origIntensityValues, "PrecipValues");
            }
        }
    }
}
