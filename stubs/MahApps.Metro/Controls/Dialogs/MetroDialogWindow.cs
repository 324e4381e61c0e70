// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>
    /// The small window behind both dialogs: a title, a message, an optional progress bar and a
    /// row of buttons. It is shown without blocking the caller; while it is open its owner
    /// MetroWindow is covered by the owner's dialog overlay.
    /// </summary>
    internal sealed class MetroDialogWindow : Window
    {
        private readonly MetroWindow owner;
        private readonly TextBlock titleText;
        private readonly TextBlock messageText;
        private readonly StackPanel buttonPanel;

        public MetroDialogWindow(MetroWindow owner, string title, string message)
        {
            this.owner = owner;

            Title = title ?? string.Empty;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            SizeToContent = SizeToContent.Height;
            Width = 460;
            if (PresentationSource.FromVisual(owner) != null)
            {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            titleText = new TextBlock
            {
                Text = title ?? string.Empty,
                FontSize = 20,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 10)
            };
            messageText = new TextBlock
            {
                Text = message ?? string.Empty,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 10)
            };
            ProgressBar = new ProgressBar
            {
                Height = 8,
                Margin = new Thickness(0, 0, 0, 10),
                Visibility = Visibility.Collapsed
            };
            buttonPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right
            };

            StackPanel layout = new StackPanel { Margin = new Thickness(20) };
            layout.Children.Add(titleText);
            layout.Children.Add(messageText);
            layout.Children.Add(ProgressBar);
            layout.Children.Add(buttonPanel);
            Content = new Border
            {
                BorderBrush = SystemColors.HighlightBrush,
                BorderThickness = new Thickness(2),
                Child = layout
            };

            Closed += OnClosed;
        }

        /// <summary>Hidden unless a caller shows it.</summary>
        public ProgressBar ProgressBar { get; private set; }

        /// <summary>True once the window has closed, whoever closed it.</summary>
        public bool IsClosed { get; private set; }

        public void SetTitle(string title)
        {
            Title = title ?? string.Empty;
            titleText.Text = Title;
        }

        public void SetMessage(string message)
        {
            messageText.Text = message ?? string.Empty;
        }

        /// <summary>Adds a button to the right end of the button row.</summary>
        public Button AddButton(string text, Action onClick)
        {
            Button button = new Button
            {
                Content = text,
                MinWidth = 80,
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(8, 2, 8, 2)
            };
            button.Click += (sender, e) => onClick();
            buttonPanel.Children.Add(button);
            return button;
        }

        /// <summary>Shows the window and covers the owner until it closes.</summary>
        public void ShowOverOwner()
        {
            Show();
            owner.DialogOpened();
        }

        /// <summary>Closes the window unless it has closed already.</summary>
        public void CloseOnce()
        {
            if (!IsClosed)
            {
                Close();
            }
        }

        private void OnClosed(object sender, EventArgs e)
        {
            IsClosed = true;
            owner.DialogClosed();
        }
    }
}
