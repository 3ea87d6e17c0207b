using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;

namespace Melvovan.Droid.Helpers
{
    /// <summary>
    /// View holder.
    /// How to bind
    /// viewHolder.ReferencedViews[“MY_KEY”] = ClientTheme.GetThemedContent(viewHolder.ItemView, Resource.Id.demoParticipantName);
    /// Resource.Id.demoParticipantName should be replaced with correct resource id, based on the layout
    /// "MY_KEY" -> unique key to index the UI element
    /// 
    /// 
    /// How to bind data to UI
    /// 
    /// TextView participantDemographicName = (TextView)viewHolder.ReferencedViews["MY_KEY"]; 
    /// participantDemographicName.Text = "Text I want to bind to the UI";
    /// 
    /// MY_KEY -> should match the key in initial binding process
    /// </summary>
    public class RecyclerViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Click handlers are attached once, when the holder is created, and report the holder
        /// itself so its current AdapterPosition can be read.
        /// </summary>
        public RecyclerViewHolder(View itemView, Action<RecyclerViewHolder> clickListener, Action<RecyclerViewHolder> longClickListener) : base(itemView)
        {
            this.ReferencedViews = new Dictionary<string, View>();

            if (clickListener != null)
            {
                itemView.Click += (o, e) => clickListener(this);
            }

            if (longClickListener != null)
            {
                itemView.LongClick += (o, e) => longClickListener(this);
            }
        }

        /// <summary>
        /// Each bound view is looked up once under a string key and then reused for every item
        /// bound to this holder.
        /// </summary>
        public Dictionary<string, View> ReferencedViews { get; private set; }
    }
}
