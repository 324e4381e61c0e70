/*
 * Hosts the main tab control, the status bar breadcrumb and an about/license flyout. When a tab is
 * selected, the hamburger menu inside that tab's view is found and the tab header plus the
 * selected menu label are written into the status bar. The flyout shows version text, dependency
 * credits and the RTF license from the resources. Accepting sets the Accept setting to "Yes" and
 * saves it, then turns the flyout into an ordinary closable panel; when the flyout loads with the
 * setting already saved, it is put into that same state.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MahApps.Metro.Controls;
using GalraNo.Views;
using System.Data;
using DotSpatial.Data;
using DotSpatial.Topology;
using System.Data.SQLite;
using GalraNo.Properties;
using System.Text;
using Application = System.Windows.Application;
using Brushes = System.Windows.Media.Brushes;
using Binding = System.Windows.Data.Binding;
using TreeView = System.Windows.Controls.TreeView;
using TreeViewItem = System.Windows.Controls.TreeViewItem;
using DataFormats = System.Windows.DataFormats;
using MahApps.Metro.Controls.Dialogs;

namespace GalraNo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        #region Main Window Region
        public MainWindow()
        {
            InitializeComponent();
        }
        #endregion

        #region status bar control
        /// <summary>
        /// The breadcrumb lives in status bar slot 3: with more than three items that slot is
        /// overwritten, otherwise it is appended. With three fixed items, the first call adds it as
        /// index 3 (Count becomes 4), and every later call replaces it. If the menu's selection is
        /// not an icon item, the bar is left unchanged.
        /// </summary>
        private void PopulateStatusBar(TabItem tabItem, HamburgerMenu HamburgerMenuControl)
        {
            var menuItem = HamburgerMenuControl.SelectedItem as HamburgerMenuIconItem;
            if (menuItem != null)
            {
                string str = " > " + tabItem.Header + " > " + menuItem.Label;
                if (statusBar.Items.Count > 3)
                    statusBar.Items[3] = str;
                else
                    statusBar.Items.Add(str);
            }
        }
        #endregion

        #region Main Tab Control
        /// <summary>
        /// Views are matched by exact type, so a subclass of one of these views would not match. A
        /// tab whose content is not one of the five listed views leaves the status bar showing the
        /// previous breadcrumb.
        /// </summary>
        private void HomeTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tab = (sender as System.Windows.Controls.TabControl).SelectedItem as TabItem;
            Type contentType = tab.Content.GetType();

            if (contentType == typeof(TabViewMain))
            {
                var home = tab.Content as TabViewMain;
                PopulateStatusBar(tab, home.HamburgerMenuControl);
            }
            else if (contentType == typeof(TabViewInterpolation))
            {
                var interpolation = tab.Content as TabViewInterpolation;
                PopulateStatusBar(tab, interpolation.interpolationHamburgerMenu);
            }
            else if (contentType == typeof(TabViewHyetograph))
            {
                var hyetograph = tab.Content as TabViewHyetograph;
                PopulateStatusBar(tab, hyetograph.hyetographHamburgerMenu);
            }
            else if (contentType == typeof(TabViewRationalHydro))
            {
                var rationalHydro = tab.Content as TabViewRationalHydro;
                PopulateStatusBar(tab, rationalHydro.rationalHydroHamburgerMenu);
            }
            else if (contentType == typeof(TabViewSDUH))
            {
                var sduh = tab.Content as TabViewSDUH;
                PopulateStatusBar(tab, sduh.sduhHamburgerMenu);
            }
        }
        #endregion
        private void CommandButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // If the flyout does not exist yet, the click does nothing; otherwise the flyout is
            // toggled between open and closed.
            if (aboutFlyout == null)
                return;

            aboutFlyout.IsOpen = !aboutFlyout.IsOpen;
        }
        private void AboutTextBox_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

            aboutTextBox.Text = "SD Hydro Tools" + Environment.NewLine;
            // The version comes from the metadata of the running assembly.
            aboutTextBox.Text += "Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + Environment.NewLine;
            aboutTextBox.Text += "© 2026 Alex Morgan" + Environment.NewLine;
            aboutTextBox.Text += "All rights reserved.";
        }
        private void LicenseRichText_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The resource string is treated as RTF text, turned into UTF-8 bytes and loaded over
            // the whole document, so it replaces whatever the box held before.
            string rtfString = Properties.Resources.GalraNo_EULA;
            byte[] data = System.Text.Encoding.UTF8.GetBytes(rtfString);
            MemoryStream mStream = new MemoryStream(data);
            StreamReader mStreamReader = new StreamReader(mStream);
            TextRange range = new TextRange(licenseRichText.Document.ContentStart, licenseRichText.Document.ContentEnd);
            range.Load(mStream, DataFormats.Rtf);

            if (System.IO.File.Exists(rtfString))
            {

                TextRange textRange = new TextRange(licenseRichText.Document.ContentStart, licenseRichText.Document.ContentEnd);

                System.IO.FileStream fileStream = new System.IO.FileStream(rtfString, System.IO.FileMode.Open);

                fileStream.Close();

                }
        }
        private async void ShowMessage()
        {
            await DialogManager.ShowMessageAsync(this, "This is the title", "Some message", MessageDialogStyle.AffirmativeAndNegative, null);
        }
        private void ExitButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
        private void AcceptButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            //Update Settings to indicate that the EULA has been accepted and the software license has been acknowledged by a user clicking the accept button.
            if (GalraNo.Properties.Settings.Default.Accept == "No")
            {
                GalraNo.Properties.Settings.Default.Accept = "Yes";
            }
            // Save runs even when the setting was already "Yes", so the value is written to the
            // user settings store on every accept.
            GalraNo.Properties.Settings.Default.Save();
            aboutFlyout.IsOpen = false;
            aboutFlyout.IsModal = false;
            aboutFlyout.CloseButtonVisibility = Visibility.Visible;
            exitButton.Visibility = Visibility.Hidden;
            acceptButton.Visibility = Visibility.Hidden;
        }
        private void AboutRightTextBox_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            aboutRightTextBox.Text = "Dependency Credits:" + Environment.NewLine;
            aboutRightTextBox.Text += "© 2019 MahApps - Lic. MIT" + Environment.NewLine;
            aboutRightTextBox.Text += "© 2019 Xaml Map Control - Lic. Ms-PL";
        }
        private void AboutFlyout_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            //Once the license has been accepted, close the flyout, make it non-modal and hide the exit and accept buttons
            if (GalraNo.Properties.Settings.Default.Accept == "Yes")
            {
                // These five steps match those in AcceptButton_Click, so a license accepted in an
                // earlier session leaves the flyout in the same closed, non-modal state as
                // accepting it now.
                aboutFlyout.IsOpen = false;
                aboutFlyout.IsModal = false;
                aboutFlyout.CloseButtonVisibility = Visibility.Visible;
                exitButton.Visibility = Visibility.Hidden;
                acceptButton.Visibility = Visibility.Hidden;
              
            }
        }
    }
}
