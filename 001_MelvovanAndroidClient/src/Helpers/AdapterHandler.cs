/*
 * Declares callback signatures that let the caller create a recycler view holder and bind it to a
 * data item.
 */
using Android.Content;
using Android.Support.V7.Widget;

namespace Melvovan.AndroidClient.Helpers
{
    public delegate void CreatingRecyclerViewHolderDelegate(object sender, Android.Views.View itemView, RecyclerViewHolder viewHolder);

    public delegate void BindingRecyclerViewHolderDelegate<T>(object sender, T dataItem, RecyclerViewHolder viewHolder);
}
