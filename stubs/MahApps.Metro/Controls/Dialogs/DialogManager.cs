// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System.Threading.Tasks;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>
    /// Opens dialogs over a MetroWindow. The returned tasks let the caller await the user
    /// (message dialog) or get hold of the dialog to drive it (progress dialog).
    /// </summary>
    public static class DialogManager
    {
        /// <summary>
        /// Shows a title and a message with OK (and Cancel, for AffirmativeAndNegative). The task
        /// ends with Affirmative for OK and Negative for Cancel or any other way of closing.
        /// </summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            TaskCompletionSource<MessageDialogResult> result = new TaskCompletionSource<MessageDialogResult>();
            UiThread.Run(window.Dispatcher, () =>
            {
                MetroDialogWindow dialog = new MetroDialogWindow(window, title, message);
                dialog.Closed += (sender, e) => result.TrySetResult(MessageDialogResult.Negative);

                System.Windows.Controls.Button ok = dialog.AddButton("OK", () =>
                {
                    result.TrySetResult(MessageDialogResult.Affirmative);
                    dialog.CloseOnce();
                });
                ok.IsDefault = true;

                if (style == MessageDialogStyle.AffirmativeAndNegative)
                {
                    System.Windows.Controls.Button cancel = dialog.AddButton("Cancel", () =>
                    {
                        result.TrySetResult(MessageDialogResult.Negative);
                        dialog.CloseOnce();
                    });
                    cancel.IsCancel = true;
                }

                dialog.ShowOverOwner();
            });
            return result.Task;
        }

        /// <summary>
        /// Shows a title, a message and a progress bar, with a Cancel button while cancelable.
        /// The dialog stays open until the returned controller closes it.
        /// </summary>
        public static Task<ProgressDialogController> ShowProgressAsync(this MetroWindow window, string title, string message,
            bool isCancelable = false, MetroDialogSettings settings = null)
        {
            ProgressDialogController controller = UiThread.Get(window.Dispatcher, () =>
            {
                MetroDialogWindow dialog = new MetroDialogWindow(window, title, message);
                ProgressDialogController created = new ProgressDialogController(dialog, isCancelable);
                dialog.ShowOverOwner();
                return created;
            });
            return Task.FromResult(controller);
        }
    }
}
