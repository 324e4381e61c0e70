// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System;

namespace MahApps.Metro.Controls
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public delegate void HamburgerMenuItemInvokedEventHandler(object sender, HamburgerMenuItemInvokedEventArgs e);

    /// <summary>Tells which item of a menu was clicked.</summary>
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(object clickedItem)
        {
            ClickedItem = clickedItem;
        }

        public object ClickedItem { get; private set; }
    }

    /// <summary>Tells which hamburger menu item was invoked and from which of its two lists.</summary>
    public class HamburgerMenuItemInvokedEventArgs : EventArgs
    {
        public HamburgerMenuItemInvokedEventArgs(object invokedItem, bool isItemOptions)
        {
            InvokedItem = invokedItem;
            IsItemOptions = isItemOptions;
        }

        public object InvokedItem { get; private set; }

        /// <summary>True when the item comes from the options list at the bottom of the pane.</summary>
        public bool IsItemOptions { get; private set; }
    }
}
