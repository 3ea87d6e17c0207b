/*
 * An EditText that can show a drop-down list of ListOfValuesEntry items, opened by tapping the
 * compound icon at the end edge, and that keeps a code Value apart from the displayed Text.
 * Assigning PopupListAdaptor stores the entries, builds a fresh ListPopupWindow and records the
 * icon location. A touch release is hit-tested against the relative compound drawables. An End hit
 * rebuilds the list and shows it, preselected at the entry whose description equals Text. Picking
 * a row writes the description into Text and the code into Value, then raises
 * PopupListItemSelected; dismissing the popup clears popupList, so each opening works on a newly
 * built window.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.SelfService;

namespace Melvovan.AndroidClient
{
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AdvancedEditText : EditText
    {
        /// <summary>
        /// Raised for a tap on either the Start or the End compound icon, after any popup for an
        /// End tap has been shown.
        /// </summary>
        public delegate void IconClickDelegate(object sender, IconPositionConstants iconLocation);
        /// <summary>
        /// Carries the row position within PopupListAdaptor and that entry's ListCode as itemKey.
        /// </summary>
        public delegate void PopupListItemSelectedDelegate(object sender, int position, string itemKey);
        /// <summary>
        /// Raised by the Value setter with the new code first and the previous one second.
        /// </summary>
        public delegate void ValueChangedDelegate(object sender, string newValue, string oldValue);
        public event IconClickDelegate IconClick;
        public event PopupListItemSelectedDelegate PopupListItemSelected;
        public event ValueChangedDelegate ValueChanged;

        #region "Properties"
        /// <summary>
        /// Rebuilt by ReCreatePopupList and reset to null on every dismissal, so it stays null
        /// after a list closes until ReCreatePopupList runs again.
        /// </summary>
        ListPopupWindow popupList;
        List<ListOfValuesEntry> popupListDataSource;
        Drawable popupListIcon;
        /// <summary>
        /// Cast to int and used as an index into the start, top, end, bottom array from
        /// GetCompoundDrawablesRelative; None means no slot.
        /// </summary>
        IconPositionConstants popupListIconLocation = IconPositionConstants.End;
        /// <summary>
        /// Starts empty, so assigning an empty string raises no ValueChanged, while assigning null
        /// does.
        /// </summary>
        String value = "";

        #endregion
        public AdvancedEditText(Context context) : base(context)
        {
            SetCompundDrawablesStateList();
        }

        /// <summary>
        /// Tint is applied right after base construction; with attrs, compound drawables declared
        /// in layout XML already exist and are tinted as well.
        /// </summary>
        public AdvancedEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetCompundDrawablesStateList();
        }

        public List<ListOfValuesEntry> PopupListAdaptor
        {
            get { return popupListDataSource; }
            // Setting the list also rebuilds the popup and reapplies the current icon location.
            set { SetDataSource(value); }
        }

        public IconPositionConstants PopupListIconLocation
        {
            get { return popupListIconLocation; }
            set { SetPopupListIcon(value); }
        }

        public Drawable PopupListIcon
        {
            get { return popupListIcon; }
            set
            {
                popupListIcon = value;
                SetPopupListIcon(this.PopupListIconLocation);
            }
        }

        public String Value
        {
            get { return this.value; }
            set
            {
                // C# string inequality compares by value, so reassigning equal text raises
                // nothing.
                if (this.value != value)
                {
                    var oldValue = this.value;
                    this.value = value;
                    this.OnValueChanged(this.value, oldValue);
                }
            }
        }

        public int SelectedPopupListIndex
        {
            get
            {
                // When no entry's description matches Text exactly, the result is -1.
                if ((popupList != null || Text != null) && popupListDataSource != null && popupListDataSource.Count > 0)
                {
                    // The match is exact and case-sensitive, and the first match wins: with
                    // descriptions A, B, B and Text B the result is 1.
                    return popupListDataSource.FindIndex(item => (item.ListDescription == this.Text));
                }
                return -1;
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Focus is requested on every touch event, not only on release.
            this.RequestFocus();
            if (e.Action == MotionEventActions.Up)
            {

                // Event coordinates are relative to this view, which matches the zero-to-width
                // ranges that HitTest checks.
                IconPositionConstants iconPositionLocation = HitTest(e.GetX(), e.GetY());
                if (iconPositionLocation != IconPositionConstants.None)
                {
                    if (iconPositionLocation == IconPositionConstants.End)
                    {
                        // Rebuilding here restores a list dropped by an earlier dismissal; nothing
                        // is shown when no data source was set or the view is disabled.
                        ReCreatePopupList();
                        if (popupList != null && this.Enabled)
                        {
                            popupList.SetSelection(this.SelectedPopupListIndex);
                            popupList.Show();
                        }
                    }
                    // Fires for Start taps too, and for End taps even when no popup could be
                    // shown.
                    IconClick?.Invoke(this, iconPositionLocation);
                }
            }
            // The touch still reaches the base EditText, so normal text-editing touch handling
            // runs.
            return base.OnTouchEvent(e);
        }

        private void SetCompundDrawablesStateList()
        {
            var compundDrawablesStateList = new List<int[]>();
            var compundDrawablesStateListColors = new List<int>();

            // ColorStateList uses the first state set that matches, so enabled-and-focused must
            // precede plain enabled; the negated attribute in the last set means not enabled.
            compundDrawablesStateList.Add(new[] { global::Android.Resource.Attribute.StateEnabled, global::Android.Resource.Attribute.StateFocused });
            compundDrawablesStateListColors.Add(Graphics.DefaultAccentColor.ToArgb());

            compundDrawablesStateList.Add(new[] { global::Android.Resource.Attribute.StateEnabled });
            compundDrawablesStateListColors.Add(Graphics.ControlNormalColor.ToArgb());

            compundDrawablesStateList.Add(new[] { -global::Android.Resource.Attribute.StateEnabled });
            compundDrawablesStateListColors.Add(Graphics.ControlDisabledColor.ToArgb());

            this.CompoundDrawableTintList = new ColorStateList(compundDrawablesStateList.ToArray(), compundDrawablesStateListColors.ToArray());


            Drawable[] absoluteCompoundDrawables = this.GetCompoundDrawables();
            Drawable[] realtiveCompoundDrawables = this.GetCompoundDrawablesRelative();
            // Android returns four slots in both arrays, so the absolute length also indexes the
            // relative array; empty slots are skipped.
            for (int i = 0; i < absoluteCompoundDrawables.Length; i++)
            {
                if (absoluteCompoundDrawables[i] != null)
                    Graphics.SetDrawableTintList(absoluteCompoundDrawables[i], this.CompoundDrawableTintList);

                if (realtiveCompoundDrawables[i] != null)
                    Graphics.SetDrawableTintList(realtiveCompoundDrawables[i], this.CompoundDrawableTintList);
            }
        }

        private void SetDataSource(List<ListOfValuesEntry> dataSource)
        {
            popupListDataSource = dataSource;
            ReCreatePopupList();
            SetPopupListIcon(this.popupListIconLocation);
        }

        private void ReCreatePopupList()
        {
            // With a null data source nothing is rebuilt and any existing popupList is kept.
            if (popupListDataSource != null)
            {
                PopupListAdaptor<ListOfValuesEntry> adapter = new PopupListAdaptor<ListOfValuesEntry>(popupListDataSource, Resource.Layout.SimpleListItemLayout);
                adapter.BindingAdaptorItem += Adapter_BindingAdaptorItem;

                // Each call makes a new window with its own adapter and handlers, so no window
                // gets its handlers attached twice.
                popupList = new ListPopupWindow(this.Context);
                popupList.SetAdapter(adapter);
                popupList.AnchorView = this;
                popupList.Modal = true;
                popupList.ItemClick += PopupList_ItemClick;
                popupList.ItemSelected += PopupList_ItemSelected;
                popupList.DismissEvent += PopupList_DismissEvent;
            }
        }

        private void SetPopupListIcon(IconPositionConstants iconLocation)
        {
            var popupListCompoundDrawable = this.GetCompoundDrawablesRelative();

            //Remove Existing Icon
            if (this.popupListIconLocation != IconPositionConstants.None)
            {
                // The enum value cast to int selects the slot in the local array returned by
                // GetCompoundDrawablesRelative.
                popupListCompoundDrawable[(int)this.popupListIconLocation] = null;
            }

            this.popupListIconLocation = iconLocation;

            //Add New Icon
            if (this.popupListIconLocation != IconPositionConstants.None && popupList != null)
            {
                popupListCompoundDrawable[(int)this.popupListIconLocation] = (popupListIcon == null) ? this.Context.GetDrawable(Resource.Drawable.IconArrowDown) : popupListIcon;
            }
        }

        /// <summary>
        /// Checks slots in array order, so Start is tested before End; top and bottom drawables
        /// never match.
        /// </summary>
        private IconPositionConstants HitTest(float x, float y)
        {
            var _x = (int)x;
            var _y = (int)y;
            Drawable[] drawables = GetCompoundDrawablesRelative();
            for (int i = 0; i < drawables.Length; i++)
            {
                Drawable dr = drawables[i];
                if (dr != null)
                {
                    switch (i)
                    {
                        case (int)IconPositionConstants.Start:
                            // In RTL the Start icon sits at the right edge: with width (Right
                            // minus Left) 300 and icon width 48, the zone is 252 to 300 in RTL and
                            // 0 to 48 otherwise.
                            int minX1 = (this.LayoutDirection == LayoutDirection.Rtl) ? this.Right - this.Left - dr.Bounds.Width() : 0, maxX1 = (this.LayoutDirection == LayoutDirection.Rtl) ? this.Right - this.Left : dr.Bounds.Width();
                            if (_x >= minX1 && _x <= maxX1 && _y >= 0 && _y <= this.Height)
                                return IconPositionConstants.Start;
                            break;
                        case (int)IconPositionConstants.End:
                            // End mirrors Start: for width 300 and icon 48 it covers 252 to 300
                            // left-to-right and 0 to 48 in RTL, over the full height.
                            int minX2 = (this.LayoutDirection == LayoutDirection.Rtl) ? 0 : this.Right - this.Left - dr.Bounds.Width(), maxX2 = (this.LayoutDirection == LayoutDirection.Rtl) ? dr.Bounds.Width() : this.Right - this.Left;
                            if (_x >= minX2 && _x <= maxX2 && _y >= 0 && _y <= this.Height)
                                return IconPositionConstants.End;
                            break;


                    }
                }
            }
            return IconPositionConstants.None;
        }

        #region "Events"

        private void OnValueChanged(string newValue, string oldValue)
        {
            ValueChanged?.Invoke(this, newValue, oldValue);
        }

        private void Adapter_BindingAdaptorItem(object sender, Melvovan.Models.SelfService.ListOfValuesEntry dataItem, int position, View view)
        {
            // Row views are cast to LinearLayout before the two text views are looked up inside
            // them.
            View itemView = view as LinearLayout;

            TextView uiList_Description = itemView.FindViewById<TextView>(Resource.Id.uiList_Description);
            TextView uiList_AdditionalDescription = itemView.FindViewById<TextView>(Resource.Id.uiList_AdditionalDescription);

            // An entry with neither code nor description is shown as the localized none row with a
            // remove icon.
            if (String.IsNullOrWhiteSpace(dataItem.ListCode) && String.IsNullOrWhiteSpace(dataItem.ListDescription))
            {
                uiList_Description.Text = Context.GetString(Resource.String.ViewsNone);
                uiList_Description.SetCompoundDrawablesRelativeWithIntrinsicBounds(Context.GetDrawable(Resource.Drawable.icon_item_remove_white_small), null, null, null);
            }
            else
            {
                uiList_Description.Text = dataItem.ListDescription;
                // Clearing the drawables keeps ordinary rows without the remove icon.
                uiList_Description.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, null, null);
            }

            uiList_AdditionalDescription.Text = dataItem.ListAdditionalDescription;
        }
        void PopupList_DismissEvent(object sender, EventArgs e)
        {
            // Dropping the reference means the next End tap works from a rebuilt window.
            this.popupList = null;
        }

        private void PopupList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Closing first and then reusing the selection handler gives clicks the same effect on
            // Text, Value and events as keyboard selection.
            this.popupList.Dismiss();
            PopupList_ItemSelected(this, new AdapterView.ItemSelectedEventArgs(e.Parent, e.View, e.Position, e.Id));

        }

        private void PopupList_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Text is set before Value, so ValueChanged handlers already see the new description;
            // PopupListItemSelected fires last, even when Value did not change.
            this.Text = popupListDataSource[e.Position].ListDescription;
            this.Value = popupListDataSource[e.Position].ListCode;
            PopupListItemSelected?.Invoke(this, e.Position, popupListDataSource[e.Position].ListCode);
        }
        #endregion
    }
}
