/*
 * Callback type receiving the sender, an item View and its view holder.
 */
using Android.Views;
namespace Melvovan.Droid.Helpers
{
    public delegate void CreatingRecyclerViewHolderDelegate(object sender, View itemView, RecyclerViewHolder viewHolder);
}
