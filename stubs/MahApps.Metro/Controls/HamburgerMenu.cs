// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A pane of menu items on the left (main items at the top, options items at the bottom)
    /// next to a content area. SelectedIndex and SelectedItem are kept in step by the control
    /// itself, whether or not its template has been applied. A mouse click on an item raises
    /// ItemClick and then ItemInvoked; a click on a main item first makes it the SelectedItem.
    /// </summary>
    [TemplatePart(Name = ItemsListPartName, Type = typeof(ListBox))]
    [TemplatePart(Name = OptionsListPartName, Type = typeof(ListBox))]
    public class HamburgerMenu : ContentControl
    {
        private const string ItemsListPartName = "PART_ItemsList";
        private const string OptionsListPartName = "PART_OptionsList";

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(HamburgerMenu),
                new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty OptionsItemsSourceProperty =
            DependencyProperty.Register(nameof(OptionsItemsSource), typeof(IEnumerable), typeof(HamburgerMenu),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(HamburgerMenu),
                new PropertyMetadata(null));

        public static readonly DependencyProperty OptionsItemTemplateProperty =
            DependencyProperty.Register(nameof(OptionsItemTemplate), typeof(DataTemplate), typeof(HamburgerMenu),
                new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(HamburgerMenu),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(HamburgerMenu),
                new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedIndexChanged));

        public static readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.Register(nameof(DisplayMode), typeof(SplitViewDisplayMode), typeof(HamburgerMenu),
                new PropertyMetadata(SplitViewDisplayMode.CompactOverlay));

        public static readonly DependencyProperty IsPaneOpenProperty =
            DependencyProperty.Register(nameof(IsPaneOpen), typeof(bool), typeof(HamburgerMenu),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private ListBox itemsList;
        private ListBox optionsList;
        private ListBox pressedList;
        private object pressedItem;

        // Set while this class itself writes SelectedItem and SelectedIndex, so that the change
        // callbacks of one do not write back the other.
        private bool syncingSelection;

        static HamburgerMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HamburgerMenu), new FrameworkPropertyMetadata(typeof(HamburgerMenu)));
        }

        public event ItemClickEventHandler ItemClick;

        public event HamburgerMenuItemInvokedEventHandler ItemInvoked;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public IEnumerable OptionsItemsSource
        {
            get { return (IEnumerable)GetValue(OptionsItemsSourceProperty); }
            set { SetValue(OptionsItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public DataTemplate OptionsItemTemplate
        {
            get { return (DataTemplate)GetValue(OptionsItemTemplateProperty); }
            set { SetValue(OptionsItemTemplateProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public SplitViewDisplayMode DisplayMode
        {
            get { return (SplitViewDisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        public bool IsPaneOpen
        {
            get { return (bool)GetValue(IsPaneOpenProperty); }
            set { SetValue(IsPaneOpenProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            DetachList(itemsList);
            DetachList(optionsList);
            base.OnApplyTemplate();
            itemsList = GetTemplateChild(ItemsListPartName) as ListBox;
            optionsList = GetTemplateChild(OptionsListPartName) as ListBox;
            AttachList(itemsList);
            AttachList(optionsList);
            UpdateListSelection();
        }

        #region Selection

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HamburgerMenu menu = (HamburgerMenu)d;
            INotifyCollectionChanged oldCollection = e.OldValue as INotifyCollectionChanged;
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= menu.ItemsSource_CollectionChanged;
            }
            INotifyCollectionChanged newCollection = e.NewValue as INotifyCollectionChanged;
            if (newCollection != null)
            {
                newCollection.CollectionChanged += menu.ItemsSource_CollectionChanged;
            }
            menu.SyncWithItems();
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SyncWithItems();
        }

        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HamburgerMenu menu = (HamburgerMenu)d;
            if (!menu.syncingSelection)
            {
                menu.SetSelection(menu.ItemAt(menu.SelectedIndex), menu.SelectedIndex);
            }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HamburgerMenu menu = (HamburgerMenu)d;
            if (!menu.syncingSelection)
            {
                menu.SetSelection(menu.SelectedItem, menu.IndexOf(menu.SelectedItem));
            }
        }

        /// <summary>
        /// After the items changed: a selected item still present keeps the selection (its index
        /// is updated); otherwise the selected index picks the item, which is how an index given
        /// before the items arrived takes effect.
        /// </summary>
        private void SyncWithItems()
        {
            object item = SelectedItem;
            int index = item == null ? -1 : IndexOf(item);
            if (index >= 0)
            {
                SetSelection(item, index);
            }
            else
            {
                SetSelection(ItemAt(SelectedIndex), SelectedIndex);
            }
        }

        private void SetSelection(object item, int index)
        {
            syncingSelection = true;
            try
            {
                SetCurrentValue(SelectedItemProperty, item);
                SetCurrentValue(SelectedIndexProperty, index);
            }
            finally
            {
                syncingSelection = false;
            }
            UpdateListSelection();
        }

        /// <summary>The item at index in ItemsSource, or null when there is none.</summary>
        private object ItemAt(int index)
        {
            IList list = ItemsSource as IList;
            return list != null && index >= 0 && index < list.Count ? list[index] : null;
        }

        /// <summary>The index of item in ItemsSource, or -1 when it is not there.</summary>
        private int IndexOf(object item)
        {
            IList list = ItemsSource as IList;
            return list != null && item != null ? list.IndexOf(item) : -1;
        }

        /// <summary>Highlights SelectedItem in the main list and clears the options list.</summary>
        private void UpdateListSelection()
        {
            if (itemsList != null)
            {
                object item = SelectedItem;
                itemsList.SelectedIndex = item == null ? -1 : itemsList.Items.IndexOf(item);
            }
            if (optionsList != null)
            {
                optionsList.SelectedIndex = -1;
            }
        }

        #endregion

        #region Clicks

        private void AttachList(ListBox list)
        {
            if (list != null)
            {
                list.PreviewMouseLeftButtonDown += List_PreviewMouseLeftButtonDown;
                list.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(List_MouseLeftButtonUp), true);
            }
        }

        private void DetachList(ListBox list)
        {
            if (list != null)
            {
                list.PreviewMouseLeftButtonDown -= List_PreviewMouseLeftButtonDown;
                list.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(List_MouseLeftButtonUp));
            }
        }

        private void List_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            pressedList = (ListBox)sender;
            pressedItem = ItemUnderMouse(pressedList, e);
        }

        private void List_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListBox list = (ListBox)sender;
            object item = ItemUnderMouse(list, e);
            bool clicked = item != null && list == pressedList && Equals(item, pressedItem);
            pressedList = null;
            pressedItem = null;
            if (clicked)
            {
                OnItemClicked(item, list == optionsList);
            }
        }

        /// <summary>The data item whose container lies under the mouse, or null.</summary>
        private static object ItemUnderMouse(ListBox list, MouseEventArgs e)
        {
            // Hit testing at the mouse position works even while the list has captured the mouse.
            DependencyObject hit = list.InputHitTest(e.GetPosition(list)) as DependencyObject;
            if (hit == null)
            {
                return null;
            }
            DependencyObject container = ItemsControl.ContainerFromElement(list, hit);
            if (container == null)
            {
                return null;
            }
            object item = list.ItemContainerGenerator.ItemFromContainer(container);
            return item == DependencyProperty.UnsetValue ? null : item;
        }

        private void OnItemClicked(object item, bool isOptionsItem)
        {
            if (!isOptionsItem)
            {
                SetCurrentValue(SelectedItemProperty, item);
                UpdateListSelection();
            }
            // This stub raises ItemClick for clicks in either list, while MahApps raises ItemClick
            // only for main items and raises OptionsItemClick for items of the options list.
            ItemClickEventHandler click = ItemClick;
            if (click != null)
            {
                click(this, new ItemClickEventArgs(item));
            }
            HamburgerMenuItemInvokedEventHandler invoked = ItemInvoked;
            if (invoked != null)
            {
                invoked(this, new HamburgerMenuItemInvokedEventArgs(item, isOptionsItem));
            }
        }

        #endregion
    }
}
