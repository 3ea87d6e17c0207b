/*
 * List adapter for popups. It inflates the given layout through ClientTheme only when no recycled
 * view is passed in, then raises BindingAdaptorItem with the item, its position and the view so
 * the caller can fill the row. Items are read straight from the supplied list reference, so later
 * changes to that list show up after a refresh.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;

namespace Melvovan.Droid.Helpers
{
    public class PopupListAdaptor<T> : BaseAdapter<T>
    {
        public PopupListAdaptor(List<T> dataSource, int layoutResourceId) : base()
        {
            this.ItemsDataSource = dataSource;
            this.ItemsLayoutResourceId = layoutResourceId;
        }

        public List<T> ItemsDataSource { get; private set; }
        public int ItemsLayoutResourceId { get; private set; }

        public override T this[int position] => ItemsDataSource[position];

        public override int Count => ItemsDataSource.Count;

        public override long GetItemId(int position)
        {
            // Every item reports id 0, so ids cannot tell rows apart.
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = ClientTheme.InflateThemedContent(parent.Context, ItemsLayoutResourceId, parent, false);
            }

            this.BindingAdaptorItem?.Invoke(this, ItemsDataSource[position], position,  convertView);

            return convertView;
        }

        public delegate void BindingAdaptorItemDelegate(object sender, T dataItem, int position, View view);
        public event BindingAdaptorItemDelegate BindingAdaptorItem;
    }
}
