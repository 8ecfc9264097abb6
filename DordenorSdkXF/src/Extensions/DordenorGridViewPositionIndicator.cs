/*
 * Lets a layout show one dot per item of a DordenorGridView. Setting the attached property on a
 * Layout<View> turns on middle-item tracking in the grid, subscribes to its items-ready and
 * middle-index streams, and fills the layout's BindableLayout items source with
 * PositionIndicatorModel entries. Each middle-index update first rebuilds that list if the item
 * count changed, then marks the entry whose Index matches as selected. Each subscription disposes
 * itself when its stream completes.
 */
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.XF.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Extensions {
    public static class DordenorGridViewPositionIndicator {
        /// <summary>
        /// All the wiring happens in the changed callback, so the indicator is set up only when a
        /// grid is assigned.
        /// </summary>
        public static readonly BindableProperty DordenorGridViewProperty = BindableProperty.CreateAttached("DordenorGridView", typeof(DordenorGridView), typeof(Layout<View>), null, BindingMode.OneWay, null, PropertyChanged);

        public static DordenorGridView GetDordenorGridView(BindableObject view) {
            return (DordenorGridView)view.GetValue(DordenorGridViewProperty);
        }

        public static void SetDordenorGridView(BindableObject view, DordenorGridView value) {
            view.SetValue(DordenorGridViewProperty, value);
        }

        /* Private */

        private static readonly BindableProperty SubscriptionsProperty = BindableProperty.CreateAttached("Subscriptions", typeof(IDisposable[]), typeof(Layout<View>), null);

        private static void PropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            if (bindable.GetValue(SubscriptionsProperty) is IDisposable[] oldSubscriptions) {
                foreach (var oldSubscription in oldSubscriptions) {
                    unsubscribe(oldSubscription);
                }
                bindable.ClearValue(SubscriptionsProperty);
            }
            var layout = bindable as Layout<View>;
            var dordenorGridView = newValue as DordenorGridView;
            // Nothing new is wired when the target is not a Layout<View> or the grid is set to
            // null.
            if (layout == null || dordenorGridView == null) {
                return;
            }

            dordenorGridView.CalculateMiddleItem = true;
            var layoutRef = new WeakReference<Layout<View>>(layout);
            IDisposable subscription1 = null, subscription2 = null;
            subscription1 = dordenorGridView.OnItemsSourceReady.Subscribe(_ => {
                buildIndicator();
            }, onCompleted: () => {
                unsubscribe(subscription1);
            });

            subscription2 = dordenorGridView.OnMiddleIndexUpdated.Subscribe(onMiddleIndexUpdated, onCompleted: () => {
                unsubscribe(subscription2);
            });
            layout.SetValue(SubscriptionsProperty, new[] { subscription1, subscription2 });
            // This runs once at attach time, so the dots appear with the first entry selected if
            // the grid already has items.
            onMiddleIndexUpdated(0);

            /* Local */

            void onMiddleIndexUpdated(int selectedItemIndex) {
                if (dordenorGridView?.ItemsSource == null) {
                    return;
                }
                buildIndicator();

                if (layoutRef.TryGetTarget(out var target) && BindableLayout.GetItemsSource(target) is IEnumerable<PositionIndicatorModel> indicatorCollection) {
                    foreach (PositionIndicatorModel item in indicatorCollection) {
                        item.IsSelected = selectedItemIndex == item.Index;
                    }
                }
            }

            void buildIndicator(int selectedItemIndex = 0) {
                if (dordenorGridView?.ItemsSource == null) {
                    return;
                }
                if (!layoutRef.TryGetTarget(out var target)) {
                    unsubscribe(subscription1);
                    unsubscribe(subscription2);
                    return;
                }
                // With fewer than two items the dots are removed; for example, a one-item grid
                // shows none.
                if (dordenorGridView.ItemsSource.Count < 2) {
                    BindableLayout.SetItemsSource(target, null);
                    return;
                }

                // The list is rebuilt only when its size differs from the grid's item count. With
                // 5 items and 5 existing dots, the same models are kept and only their IsSelected
                // changes.
                if (!(BindableLayout.GetItemsSource(target) is IEnumerable<PositionIndicatorModel>
                          indicatorCollection) ||
                    indicatorCollection.Count() != dordenorGridView.ItemsSource.Count) {
                    List<PositionIndicatorModel> items = new List<PositionIndicatorModel>();

                    foreach (var _ in dordenorGridView.ItemsSource) {
                        // Index takes the count before the add, giving 0, 1, 2 and so on.
                        items.Add(new PositionIndicatorModel { Index = items.Count, IsSelected = selectedItemIndex == items.Count });
                    }

                    BindableLayout.SetItemsSource(target, items);
                }
            }
        }

        /* Utils */

        internal static void unsubscribe(IDisposable subscription) {
            var disposable = subscription;
            disposable?.Dispose();
            subscription = null;
        }
    }
}
