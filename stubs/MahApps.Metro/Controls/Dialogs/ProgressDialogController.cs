// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System;
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>
    /// Drives an open progress dialog. Every member may be used from any thread: the work is
    /// carried out on the dialog's own thread. The bar moves like an indeterminate one until
    /// the first SetProgress.
    /// </summary>
    public class ProgressDialogController
    {
        private readonly MetroDialogWindow dialog;
        private readonly System.Windows.Controls.Button cancelButton;

        internal ProgressDialogController(MetroDialogWindow dialog, bool isCancelable)
        {
            this.dialog = dialog;
            dialog.ProgressBar.Visibility = Visibility.Visible;
            dialog.ProgressBar.IsIndeterminate = true;
            cancelButton = dialog.AddButton("Cancel", OnCancelClicked);
            cancelButton.Visibility = isCancelable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Raised on the dialog's thread when the user presses Cancel.</summary>
        public event EventHandler Canceled;

        public double Minimum
        {
            get { return UiThread.Get(dialog.Dispatcher, () => dialog.ProgressBar.Minimum); }
            set { UiThread.Run(dialog.Dispatcher, () => dialog.ProgressBar.Minimum = value); }
        }

        public double Maximum
        {
            get { return UiThread.Get(dialog.Dispatcher, () => dialog.ProgressBar.Maximum); }
            set { UiThread.Run(dialog.Dispatcher, () => dialog.ProgressBar.Maximum = value); }
        }

        public void SetProgress(double value)
        {
            UiThread.Run(dialog.Dispatcher, () =>
            {
                dialog.ProgressBar.IsIndeterminate = false;
                dialog.ProgressBar.Value = value;
            });
        }

        public void SetTitle(string title)
        {
            UiThread.Run(dialog.Dispatcher, () => dialog.SetTitle(title));
        }

        public void SetMessage(string message)
        {
            UiThread.Run(dialog.Dispatcher, () => dialog.SetMessage(message));
        }

        public void SetCancelable(bool value)
        {
            UiThread.Run(dialog.Dispatcher, () =>
                cancelButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>Closes the dialog; the task completes once it has closed.</summary>
        public Task CloseAsync()
        {
            return UiThread.RunAsync(dialog.Dispatcher, dialog.CloseOnce);
        }

        private void OnCancelClicked()
        {
            EventHandler handler = Canceled;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
