/*
 * Generic callback receiving a sender, typed data item and view holder.
 */
using System;
namespace Melvovan.Droid.Helpers
{
    public delegate void BindingRecyclerViewHolderDelegate<T>(Object sender, T dataItem, RecyclerViewHolder viewHolder);
}
