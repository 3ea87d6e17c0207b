/*
 * An EditText that can show a dropdown of entries with a code and a description, anchored to
 * itself and opened by tapping its end-side drawable. Setting the data source builds a
 * ListPopupWindow and places an icon. Each tap is hit-tested against the start and end drawables.
 * Picking an entry writes its description into Text and its code into Value, then raises the
 * selection event. The popup field is shared state: it is rebuilt on each end-icon tap while a
 * data source exists, and it is nulled when the popup is dismissed.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Helpers;
using Melvovan.Shared.Models;
using System;
using System.Collections.Generic;

namespace Melvovan.Droid
{
    /// <summary>
    /// This class would be seen in *.axml files
    /// </summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    public class AdvancedEditText : EditText
    {
        /// <summary>
        /// Null until a data source is set, and null again after each dismissal. SetPopupListIcon
        /// only draws the icon while this is non-null.
        /// </summary>
        private ListPopupWindow popupList;
        private List<ListOfValuesEntry> popupListDataSource;
        private Drawable popupListIcon;
        /// <summary>
        /// Its integer value is used as an index into the four relative compound drawables (start,
        /// top, end, bottom).
        /// </summary>
        private IconPositionConstants popupListIconLocation = IconPositionConstants.End;
        /// <summary>
        /// Starts as an empty string, so the first non-empty code assigned raises ValueChanged.
        /// </summary>
        private string value = "";

        public AdvancedEditText(Context context) : base(context) { }

        public AdvancedEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public List<ListOfValuesEntry> PopupListAdaptor
        {
            get => popupListDataSource;
            // Replaces the list, rebuilds the popup, and then re-applies the icon at the current
            // location, which needs the popup to exist.
            set => SetDataSource(value);
        }

        public IconPositionConstants PopupListIconLocation
        {
            get => popupListIconLocation;
            // The old slot is cleared before the new location is stored, so the icon moves rather
            // than being duplicated.
            set => SetPopupListIcon(value);
        }

        public Drawable PopupListIcon
        {
            get => popupListIcon;
            set
            {
                popupListIcon = value;
                SetPopupListIcon(PopupListIconLocation);
            }
        }

        public string Value
        {
            get => this.value;
            set
            {
                // Assigning an equal string raises nothing, but null and "" count as different.
                if (this.value != value)
                {
                    string olvValue = this.value;
                    this.value = value;
                    OnValueChanged(this.value, olvValue);
                }
            }
        }

        public int SelectedPopupListIndex
        {
            get
            {
                // Matches on the description in Text, not on Value. For example, descriptions
                // ["A","B"] with Text "B" give 1. It returns -1 when nothing matches or the list
                // is null or empty.
                if ((popupList != null || Text != null) && popupListDataSource != null && popupListDataSource.Count > 0)
                {
                    return popupListDataSource.FindIndex(item => item.LIST_DESC == Text);
                }

                return -1;
            }
        }

        public delegate void IconClickDelegate(object sender, IconPositionConstants iconLocation);

        public delegate void PopupListItemSelectedDelegate(object sender, int position, string itemKey);

        public delegate void ValueChangedDelegate(object sender, string newValue, string oldValue);

        public event IconClickDelegate IconClick;

        public event PopupListItemSelectedDelegate PopupListItemSelected;

        public event ValueChangedDelegate ValueChanged;

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Focus is requested on every touch, before the action type is examined.
            this.RequestFocus();

            if (e.Action == MotionEventActions.Up)
            {
                // Only the finger lift is handled, so a tap opens the list at most once.
                IconPositionConstants hit = HitTest(e.GetX(), e.GetY());

                if (hit != IconPositionConstants.None)
                {
                    if (hit == IconPositionConstants.End)
                    {
                        // Dismissal nulls the popup, so a fresh window is built for each opening.
                        ReCreatePopupList();

                        //Show popup list.
                        if (popupList != null && Enabled)
                        {
                            // Preselects the row whose description equals the current text. The
                            // value is -1 when there is no match.
                            popupList.SetSelection(SelectedPopupListIndex);
                            popupList.Show();

                            // Themed after Show because the window's ListView exists only once it
                            // is showing.
                            Melvovan.Droid.Helpers.ClientTheme.ApplyTheme(popupList.ListView);
                        }
                    }

                    // Raised for both start and end hits, even when the control is disabled or no
                    // popup was shown.
                    IconClick?.Invoke(this, hit);
                }
            }

            // Base handling still runs after an icon hit, so cursor and keyboard behaviour
            // continue.
            return base.OnTouchEvent(e);
        }

        private void SetDataSource(List<ListOfValuesEntry> dataSource)
        {
            popupListDataSource = dataSource;

            ReCreatePopupList();

            SetPopupListIcon(popupListIconLocation);
        }

        private void ReCreatePopupList()
        {
            if (popupListDataSource != null)
            {
                //Create adaptor of data source.
                var adapter = new PopupListAdaptor<ListOfValuesEntry>(popupListDataSource, Resource.Layout.popuplist_advancedspinner);
                adapter.BindingAdaptorItem += Adapter_BindingAdaptorItem;

                //Create popup list.
                popupList = new ListPopupWindow(Context);
                popupList.SetAdapter(adapter);
                popupList.AnchorView = this;
                popupList.Modal = true;

                //Events
                popupList.ItemClick += PopupList_ItemClick;
                popupList.ItemSelected += PopupList_ItemSelected;
                popupList.DismissEvent += PopupList_DismissEvent;
            }
        }

        private void SetPopupListIcon(IconPositionConstants iconLocation)
        {
            //Retrieve current icons.
            Drawable[] TextViewIcons = this.GetCompoundDrawablesRelative();

            //Remove previous icon.
            if (popupListIconLocation != IconPositionConstants.None)
            {
                // The array holds the current drawables, so the other slots keep whatever they
                // had.
                TextViewIcons[(int)popupListIconLocation] = null;
            }

            popupListIconLocation = iconLocation;

            //Set new icon.
            if (popupListIconLocation != IconPositionConstants.None && popupList != null)
            {
                // Falls back to a built-in drop-down arrow when no custom icon was given.
                TextViewIcons[(int)popupListIconLocation] = popupListIcon ?? Context.GetDrawable(Resource.Drawable.ic_arrow_drop_down_black_24dp);
            }

            // Intrinsic bounds are applied here, which is what gives Icon.Bounds.Width() in
            // HitTest a real size.
            this.SetCompoundDrawablesRelativeWithIntrinsicBounds(TextViewIcons[0], TextViewIcons[1], TextViewIcons[2], TextViewIcons[3]);
        }

        private void OnValueChanged(string newValue, string oldValue)
        {
            ValueChanged?.Invoke(this, newValue, oldValue);
        }

        private IconPositionConstants HitTest(float x, float y)
        {
            //Friendly casting.
            var dx = (int)x;
            // Touch coordinates are relative to the view's own top-left corner.
            var dy = (int)y;

            //Retrieve current icons.
            Drawable[] TextViewIcons = this.GetCompoundDrawablesRelative();

            //Locate icons hit.
            for (int IconIndex = 0; IconIndex < TextViewIcons.Length; IconIndex = IconIndex + 1)
            {
                //Retrieve icon.
                Drawable Icon = TextViewIcons[IconIndex];

                if (Icon != null)
                {
                    switch (IconIndex)
                    {
                        //Drawables Left.
                        case 0:

                            //Hit test.
                            var LeftMinHit = (this.LayoutDirection == LayoutDirection.Rtl) ? (Right - Left) - Icon.Bounds.Width() : 0;
                            // Example with view width 300 and icon width 48: the start zone is
                            // 0..48 in left-to-right layouts and 252..300 in right-to-left ones.
                            // Padding is not included.
                            var LeftMaxHit = (this.LayoutDirection == LayoutDirection.Rtl) ? (Right - Left) : Icon.Bounds.Width();

                            if (dx >= LeftMinHit && dx <= LeftMaxHit && dy >= 0 && dy <= Height)
                            {
                                return IconPositionConstants.Start;
                            }

                            break;

                        //Drawables Right.
                        case 2:

                            //Hit test.
                            var RightMinHit = (this.LayoutDirection == LayoutDirection.Rtl) ? 0 : (Right - Left) - Icon.Bounds.Width();
                            // With the same numbers, the end zone is 252..300 left-to-right and
                            // 0..48 right-to-left. Top and bottom drawables at indices 1 and 3 are
                            // never tested.
                            var RightMaxHit = (this.LayoutDirection == LayoutDirection.Rtl) ? Icon.Bounds.Width() : (Right - Left);

                            if (dx >= RightMinHit && dx <= RightMaxHit && dy >= 0 && dy <= Height)
                            {
                                return IconPositionConstants.End;
                            }

                            break;
                    }
                }
            }

            return IconPositionConstants.None;
        }

        private void Adapter_BindingAdaptorItem(object sender, ListOfValuesEntry dataItem, int position, View view)
        {
            // The row layout is assumed to be a LinearLayout; any other root type makes this cast
            // throw.
            var itemLayout = (LinearLayout)view;

            var tvDescription = itemLayout.FindViewById<TextView>(Resource.Id.listOfValuesItem_textView_description);
            var tvAdditionalDescription = itemLayout.FindViewById<TextView>(Resource.Id.listOfValuesItem_textView_additionalDescription);

            // An entry whose code and description are both blank is shown as a "new" row with an
            // add icon.
            if (string.IsNullOrWhiteSpace(dataItem.LIST_CODE) && string.IsNullOrWhiteSpace(dataItem.LIST_DESC))
            {
                tvDescription.Text = Context.GetString(Resource.String.advancedEditText_text_new);
                tvDescription.SetCompoundDrawablesRelativeWithIntrinsicBounds(Context.GetDrawable(Resource.Drawable.ic_add_black_24dp), null, null, null);
            }
            else
            {
                tvDescription.Text = dataItem.LIST_DESC;
                // Cleared so that a row view reused after showing a "new" entry does not keep the
                // add icon.
                tvDescription.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, null, null);
            }

            tvAdditionalDescription.Text = dataItem.LIST_ADDITIONAL_DESC;
        }

        private void PopupList_DismissEvent(object sender, EventArgs e)
        {
            // After this runs, the next end-icon tap rebuilds the window.
            popupList = null;
        }

        private void PopupList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            popupList.Dismiss();

            // Clicks are routed through the selection handler with synthesized arguments, so both
            // paths update the control identically.
            PopupList_ItemSelected(this, new AdapterView.ItemSelectedEventArgs(e.Parent, e.View, e.Position, e.Id));
        }

        private void PopupList_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Text is set before Value, so ValueChanged handlers already see the new description.
            this.Text = popupListDataSource[e.Position].LIST_DESC;
            this.Value = popupListDataSource[e.Position].LIST_CODE;

            // Raised on every selection, even when the code is unchanged and ValueChanged stayed
            // silent.
            PopupListItemSelected?.Invoke(this, e.Position, popupListDataSource[e.Position].LIST_CODE);
        }
    }
}
