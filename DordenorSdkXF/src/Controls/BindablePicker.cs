/*
 * Extends the picker with an ItemsSource that fills Items with each element's ToString text, and a
 * SelectedItem that moves SelectedIndex to the matching element. Assigning a collection that
 * raises CollectionChanged also keeps Items in step with later additions and removals.
 */
using Dordenor.Sdk.Portable.Extensions;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
	public class BindablePicker : Picker
	{
		private NotifyCollectionChangedEventHandler itemsSourceCollectionChanged;

		public BindablePicker()
		{
			SelectedIndexChanged += OnSelectedIndexChangedInternal;
		}

		private void OnSelectedIndexChangedInternal(object sender, EventArgs e)
		{
			if (ItemsSource == null || SelectedIndex < 0)
			{
				return;
			}

			SelectedItem = ItemsSource.Cast<object>().ElementAtOrDefault(SelectedIndex);
		}
		public static readonly BindableProperty ItemsSourceProperty =
			BindableProperty.Create(nameof(ItemsSource),
									typeof(IEnumerable),
									typeof(BindablePicker),
									null,
									BindingMode.OneWay,
									null,
									OnItemsSourcePropertyChanged);

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set
			{
				if (Equals(ItemsSource, value))
				{
					return;
				}

				SetValue(ItemsSourceProperty, value);
				OnPropertyChanged(nameof(ItemsSource));
			}
		}
		private static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var picker = (BindablePicker)bindable;

			if (oldValue is INotifyCollectionChanged oldCollection && picker.itemsSourceCollectionChanged != null)
			{
				oldCollection.CollectionChanged -= picker.itemsSourceCollectionChanged;
				picker.itemsSourceCollectionChanged = null;
			}

			// A null source is ignored, and the current Items stay as they are.
			if (newValue is null)
			{
				return;
			}

			if (newValue is INotifyCollectionChanged observableCollection)
			{
				// Added items are appended as text at the end of Items. Removed items are matched
				// by their text, so the first entry with equal text is removed; for example, one
				// of two "A" entries.
				picker.itemsSourceCollectionChanged = (sender, args) => {
					if (args.Action == NotifyCollectionChangedAction.Reset)
					{
						picker.Items.Clear();
					}

					if (args.NewItems != null)
					{
						foreach (var newTableViewItem in args.NewItems)
						{
							picker.Items.Add((newTableViewItem ?? "").ToString());
						}
					}

					if (args.OldItems != null)
					{
						foreach (var oldTableViewItem in args.OldItems)
						{
							picker.Items.Remove((oldTableViewItem ?? "").ToString());
						}
					}
				};
				observableCollection.CollectionChanged += picker.itemsSourceCollectionChanged;
			}

			picker.Items.Clear();

			if (newValue is IEnumerable newTableViewItemsSource)
			{
				foreach (var newTableViewItem in newTableViewItemsSource)
				{
					picker.Items.Add((newTableViewItem ?? "").ToString());
				}
			}

			// After every reload from a new source SelectedIndex moves to the selected item, or to 0
			// when the source doesn't hold it.
			picker.SelectedIndex = Math.Max(0, picker.ItemsSource.IndexOf(picker.SelectedItem));
		}

		public static readonly BindableProperty SelectedItemProperty =
			BindableProperty.Create(nameof(SelectedItem),
									typeof(object),
									typeof(BindablePicker),
									null,
									BindingMode.TwoWay,
									null,
									OnSelectedItemPropertyChanged);

		public object SelectedItem
		{
			get
			{
				return GetValue(SelectedItemProperty);
			}
			set
			{
				if (Equals(SelectedItem, value))
				{
					return;
				}

				SetValue(SelectedItemProperty, value);
				OnPropertyChanged(nameof(SelectedItem));
			}
		}
		private static void OnSelectedItemPropertyChanged(BindableObject bindable, object value, object newValue)
		{
			var picker = (BindablePicker)bindable;
			// Nothing happens until ItemsSource is set. The index comes from the IndexOf extension
			// over ItemsSource.
			if (picker.ItemsSource != null)
			{ picker.SelectedIndex = picker.ItemsSource.IndexOf(picker.SelectedItem); }
		}
	}
}
