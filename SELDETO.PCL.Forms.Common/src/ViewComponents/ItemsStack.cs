/*
 * Shows each element of the bound Items sequence as a ContentControl inside one StackLayout,
 * inflating ItemTemplate for it and, when ItemTapCommand is set, adding a tap gesture that runs
 * the command with the item. Setting Items rebuilds every child and moves the CollectionChanged
 * subscription from the old collection to the new one. After that, Add and Remove notifications
 * update the stack one item at a time, and any other notification rebuilds it. ItemTemplate and
 * ItemTapCommand are read only when a child is created, so changing them later affects only
 * children added afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.ViewComponents {
    using System.Diagnostics.CodeAnalysis;

    [Obsolete("Replace with BindableLayout.++ when Xamarin.Forms 3.5 is out.")]
    [SuppressMessage("ReSharper", "PossibleMultipleEnumeration", Justification = "Legacy code")]
    [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Legacy code")]
    [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Legacy code")]
    [SuppressMessage("CodeQuality",
        "IDE0051:Remove unused private members", Justification = "Required for XAML bindings.")]
    public class ItemsStack : ContentView {
        /// <summary>
        /// The change callback copies the value to the inner stack; the default is vertical.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(ItemsStack),
                StackOrientation.Vertical, BindingMode.OneWay, propertyChanged: OnOrientationChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsStack), null,
                BindingMode.OneWay);

        /// <summary>
        /// A bound collection must be assignable to IEnumerable&lt;object&gt;; every new value
        /// triggers a full rebuild.
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IEnumerable<object>), typeof(ItemsStack), null,
                BindingMode.OneWay, propertyChanged: OnItemsChanged);

        public static readonly BindableProperty ItemTapCommandProperty =
            BindableProperty.Create(nameof(ItemTapCommand), typeof(ICommand), typeof(ItemsStack), null,
                BindingMode.OneWay);
        /// <summary>
        /// This is the single container for all item views; it is created once and reused across
        /// rebuilds.
        /// </summary>
        internal StackLayout ContentStack { get; }

        public ItemsStack() {
            // Spacing 0 makes items sit flush, so any gap has to come from the template.
            this.ContentStack = new StackLayout {
                Spacing = 0,
            };
            this.Content = this.ContentStack;
        }

        private static void OnOrientationChanged(BindableObject bindable, object oldvalue, object newvalue) {
            ItemsStack sw = (ItemsStack)bindable;
            sw.ContentStack.Orientation = (StackOrientation)newvalue;
        }

        public StackOrientation Orientation {
            get => (StackOrientation)this.GetValue(OrientationProperty);

            set => this.SetValue(OrientationProperty, value);
        }

        public DataTemplate ItemTemplate {
            get => (DataTemplate)this.GetValue(ItemTemplateProperty);

            set => this.SetValue(ItemTemplateProperty, value);
        }

        private static void OnItemsChanged(BindableObject bindable, object oldvalue, object newvalue) {
            ItemsStack sw = (ItemsStack)bindable;
            sw.OnItemsChanged((IEnumerable<object>)oldvalue, (IEnumerable<object>)newvalue);
        }

        private void OnItemsChanged(IEnumerable<object> oldValue, IEnumerable<object> newValue) {
            // Unsubscribing from the old collection first stops a replaced collection from still
            // changing this view; the type test skips null and non-observable values.
            if (oldValue is INotifyCollectionChanged oldc) {
                oldc.CollectionChanged -= this.OnItemsCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newc) {
                newc.CollectionChanged += this.OnItemsCollectionChanged;
            }
            this.CreateContent();
        }

        public IEnumerable<object> Items {
            get => (IEnumerable<object>)this.GetValue(ItemsProperty);

            set => this.SetValue(ItemsProperty, value);
        }

        public ICommand ItemTapCommand {
            get => (ICommand)this.GetValue(ItemTapCommandProperty);

            set => this.SetValue(ItemTapCommandProperty, value);
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Each new item is placed at its index in the collection, in the order it appears in
            // the event; when the event gives no index it is appended.
            if (e.Action == NotifyCollectionChangedAction.Add) {
                int index = e.NewStartingIndex;
                foreach (var newItem in e.NewItems) {
                    this.AddItem(newItem);
                    int last = this.ContentStack.Children.Count - 1;
                    if (index >= 0 && index < last) {
                        var added = this.ContentStack.Children[last];
                        this.ContentStack.Children.RemoveAt(last);
                        this.ContentStack.Children.Insert(index, added);
                    }
                    if (index >= 0) {
                        index++;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove) {
                foreach (var oldItem in e.OldItems) {
                    // Children are matched by reference on BindingContext, so if an item appears
                    // twice, the first matching child is the one removed.
                    var cpart = this.ContentStack.Children.FirstOrDefault(v => v.BindingContext == oldItem);
                    this.ContentStack.Children.Remove(cpart);
                    DisposeChildView((ContentControl)cpart);
                }
            }
            else {
                // Replace, Move and Reset all fall back to a full rebuild from Items.
                this.CreateContent();
            }
        }

        private void CreateContent() {
            // Content is detached while the children are rebuilt and reattached at the end; when
            // Items is null the method returns early and the view stays empty.
            this.Content = null;
            // The old children are copied to a list before Clear so they can still be disposed
            // afterwards.
            var previousContainers = this.ContentStack.Children.OfType<ContentControl>().ToList();
            this.ContentStack.Children.Clear();
            foreach (var pc in previousContainers) {
                DisposeChildView(pc);
            }
            // ToList takes a snapshot, so the sequence is enumerated only once.
            var items = this.Items?.ToList();
            if (items == null) {
                return;
            }
            foreach (var item in items) {
                this.AddItem(item);
            }
            this.Content = this.ContentStack;
        }

        /// <summary>
        /// Clearing the template runs ContentControl's callback with null, which already empties
        /// Content; BindingContext is then cleared so the child no longer refers to the item.
        /// </summary>
        private static void DisposeChildView(ContentControl view) {
            view.ContentTemplate = null;
            view.Content = null;
            view.BindingContext = null;
        }

        private void AddItem(object item) {
            // BindingContext is set before ContentTemplate because setting the template inflates
            // the view at once, and a DataTemplateSelector picks its template from the binding
            // context.
            var content = new ContentControl { BindingContext = item, ContentTemplate = this.ItemTemplate };
            if (this.ItemTapCommand != null) {
                TapGestureRecognizer gr = new TapGestureRecognizer {
                    Command = this.ItemTapCommand,
                    CommandParameter = item
                };
                content.GestureRecognizers.Add(gr);
            }

            this.ContentStack.Children.Add(content);
        }

        /// <summary>
        /// Holds one item's view and rebuilds its Content each time ContentTemplate changes.
        /// </summary>
        public class ContentControl : ContentView {
            public static readonly BindableProperty ContentTemplateProperty =
                BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(ContentControl), null,
                    BindingMode.OneWay, propertyChanged: OnContentTemplateChanged);

            public DataTemplate ContentTemplate {
                get => (DataTemplate)this.GetValue(ContentTemplateProperty);

                set => this.SetValue(ContentTemplateProperty, value);
            }

            private static void OnContentTemplateChanged(BindableObject bindable, object oldvalue, object newvalue) {
                ContentControl sw = (ContentControl)bindable;

                var dt = sw.ContentTemplate;

                // A selector is resolved against BindingContext only when the template is set; a
                // later change of binding context does not select again.
                if (dt != null) {
                    try {
                        if (dt is DataTemplateSelector selector) {
                            dt = selector.SelectTemplate(sw.BindingContext, sw);
                        }

                        // The as cast yields null when the template creates something that is not
                        // a View, which leaves the control empty.
                        var view = dt.CreateContent() as View;

                        sw.Content = view;
                    }
                    catch (Exception ex) {
                        // Any failure while selecting or inflating is shown as a label with the
                        // exception text instead of being thrown to the caller.
                        sw.Content = new Label { Text = ex.ToString() };
                    }
                }
                else {
                    sw.Content = null;
                }
            }
        }
    }
}
