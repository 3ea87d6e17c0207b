using System.Collections.Generic;
using Android.Views;
using Android.Widget;

namespace Melvovan.AndroidClient.Helpers
{
    /// <summary>
    /// Adapts a List&lt;T&gt; to list-style Android widgets. It inflates one layout per row and
    /// hands all data binding to BindingAdaptorItem subscribers. Without subscribers, rows show the
    /// inflated layout unfilled.
    /// </summary>
    public class PopupListAdaptor<T> : BaseAdapter<T>
    {
        public PopupListAdaptor(List<T> dataSource, int layoutResourceId)
        {
            this.ItemsDataSource = dataSource;
            this.ItemsLayoutResourceId = layoutResourceId;
        }

        public List<T> ItemsDataSource { get; private set; }
        public int ItemsLayoutResourceId { get; private set; }
        public event BindingAdaptorItemDelegate BindingAdaptorItem;

        public override T this[int position] => this.ItemsDataSource[position];

        public override int Count => this.ItemsDataSource.Count;

        public override long GetItemId(int position)
        {
            return 0;
        }

        /// <summary>
        /// Reuses convertView when the widget passes one. Otherwise it inflates a new row without
        /// attaching it, because the parent list adds the row itself.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Get the current item view for binding.

            if (convertView == null)
            {
                convertView = LayoutInflater.FromContext(parent.Context).Inflate(this.ItemsLayoutResourceId, parent, false);
            }

            this.BindingAdaptorItem?.Invoke(this, this.ItemsDataSource[position], position, convertView);

            return convertView;
        }

        public delegate void BindingAdaptorItemDelegate(object sender, T dataItem, int position, View view);
    }
}
