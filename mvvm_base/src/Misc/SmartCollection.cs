/*
 * Every change and property notification passes through Raise, which drops it while suspended and
 * otherwise runs it on the given dispatcher's thread. Suspending, changing and then resuming
 * yields one set of Count, Item[] and Reset notices instead of one notice per change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Threading;

namespace mvvm_base.Misc {
    /// <summary>
    /// Observable collection that raises its notifications through the dispatcher it was given
    /// (directly while it has none), raises none while suspended, and announces one reset when
    /// resumed, when forced and after AddRange.
    /// </summary>
    public class SmartCollection<T> : ObservableCollection<T> {
        private Dispatcher dispatcher;
        private bool suspended;

        public void SetDispatcher(Dispatcher dispatcher) {
            this.dispatcher = dispatcher;
        }

        public void SuspendCollectionChangeNotification() {
            suspended = true;
        }

        public void ResumeCollectionChangeNotification() {
            // Changes made while suspended went unannounced, so the Reset makes listeners reread
            // everything.
            suspended = false;
            ForceCollectionChangeNotification();
        }

        public void ForceCollectionChangeNotification() {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void AddRange(IEnumerable<T> items) {
            // Adding to Items skips InsertItem, so no per-item event fires and the whole range
            // costs one Reset.
            foreach(T item in items)
                Items.Add(item);
            ForceCollectionChangeNotification();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
            Raise(() => base.OnCollectionChanged(e));
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e) {
            Raise(() => base.OnPropertyChanged(e));
        }

        private void Raise(Action raise) {
            if(suspended)
                return;
            // With no dispatcher, or when already on its thread, handlers run inline; otherwise
            // Invoke blocks the caller until the dispatcher thread has run them.
            if(dispatcher == null || dispatcher.CheckAccess())
                raise();
            else
                dispatcher.Invoke(DispatcherPriority.Normal, raise);
        }
    }
}
