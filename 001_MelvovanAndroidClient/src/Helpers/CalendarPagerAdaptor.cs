/*
 * Drives a three-page ViewPager calendar that shows either a month as a 6x7 grid of days or a year
 * as a 5x3 grid of months, in a Hijri (ar-SA), localized Arabic Gregorian (ar-AE) or en-US
 * culture. Pages 0, 1 and 2 show the periods starting at previous, current and next. Once a swipe
 * settles on an outer page, MovePrevious or MoveNext shifts the three periods through
 * AdjustDateSegments, NotifyDataSetChanged rebuilds every page, and the pager jumps without
 * animation to the page index cast from the returned boundary. InitializeDate must run before any
 * date arithmetic because it sets the shared culture, minimum and maximum that GetTheBegining and
 * the clamping Add*Safe helpers read. Each bound cell keeps its date as a "yyyy/MM/dd" string in
 * its Tag and in a per-page dictionary, which Cell_Click uses to restyle the previously selected
 * cell.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.View;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
using static Android.Widget.GridLayout;

namespace Melvovan.AndroidClient.Helpers
{
    public class CalendarPagerAdaptor : PagerAdapter
    {
        /// <summary>
        /// The pager this adapter attaches itself to in the constructor; its Context inflates
        /// layouts and its events drive page shifting.
        /// </summary>
        private ViewPager uiCalendarCurrentViewPager;
        /// <summary>
        /// Pages by position 0 to 2; a slot is null while the pager has destroyed that page, and
        /// RebindAllViews skips null slots.
        /// </summary>
        private List<Android.Views.ViewGroup> views = new List<Android.Views.ViewGroup>();
        /// <summary>
        /// Chosen by InitializeDate from currentCalendarType and the device language; every date
        /// format, parse and calendar calculation here goes through it.
        /// </summary>
        private CultureInfo culture;
        /// <summary>
        /// Culture used when currentCalendarType is Hijri; when Hijri dates are enabled its
        /// calendar also supplies minimum and maximum.
        /// </summary>
        private CultureInfo ksaCulture = new CultureInfo("ar-SA");
        /// <summary>
        /// The constructor casts this culture's Calendar to GregorianCalendar and switches it to
        /// localized names; it supplies minimum and maximum when Hijri dates are disabled.
        /// </summary>
        private CultureInfo jordanCulture = new CultureInfo("ar-AE");
        private CultureInfo usCulture = new CultureInfo("en-US");
        /// <summary>
        /// Start dates of the periods bound to pages 0, 1 and 2: first days of months in month
        /// view, first days of years in year view.
        /// </summary>
        private DateTime previous;
        private DateTime current;
        private DateTime next;
        /// <summary>
        /// Supported range of the active calendar with the time dropped; the Add*Safe helpers clamp
        /// results into it, and reaching a bound stops cell filling and page shifting.
        /// </summary>
        private DateTime minimum;
        private DateTime maximum;

        /// <summary>
        /// Day picked in month view; lastSelectedDate is the one currently styled as selected, kept
        /// so its cell can be restyled after a new tap.
        /// </summary>
        private DateTime selectedDate;
        private DateTime lastSelectedDate;

        /// <summary>
        /// First day of the month highlighted in year view and the anchor when switching back to
        /// month view; lastSelectedMonth plays the role lastSelectedDate plays for days.
        /// </summary>
        private DateTime selectedMonth;
        private DateTime lastSelectedMonth;

        private CalendarNavigationMode navigationMode;

        /// <summary>
        /// Page last reported by PageSelected; it stays -1 until the first report, and any value
        /// other than 0 or 1 is read as the next page.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// Fixed at construction; decides which calendar's range bounds the dates, independent of
        /// the current calendar type.
        /// </summary>
        private bool enableHijriCalendar;
        /// <summary>
        /// Set to Hijri in the constructor when Hijri dates are enabled; otherwise it keeps the
        /// enum's default until the setter changes it.
        /// </summary>
        private CalendarType currentCalendarType;

        /// <summary>
        /// Text colours for cells inside and outside the shown period, plain and selected;
        /// FormatCell chooses among them.
        /// </summary>
        private Color inRangeColor;
        private Color outRangeColor;
        private Color inRangeSelectedColor;
        private Color outRangeSelectedColor;

        // Used to store data of the previous instance
        private Dictionary<string, TextView> previousViewCells;
        // Used to store data of the current instance
        private Dictionary<string, TextView> currentViewCells;
        // Used to store data of the next instance
        private Dictionary<string, TextView> nextViewCells;

        // Backgrounds
        private Drawable circleSelection;
        /// <summary>
        /// Shared by all cells: the faint oval marks today, the rectangle marks the selected month
        /// in year view, and the transparent drawable clears a highlight.
        /// </summary>
        private Drawable circleSelectionAlpha;
        private Drawable rectangleSelection;
        private Drawable noSelection;

        // Events
        public event EventHandler<DateTime> CurrentCalendarDateViewChanged;
        /// <summary>
        /// Raised whenever the visible period changes: after a page is selected, after a shift, or
        /// after a rebuild for a new type or mode.
        /// </summary>
        public event EventHandler CurrentNavigationModeChanged;
        public event EventHandler<DateTime> DateSelected;

        /// <summary>
        /// Builds colours and backgrounds, computes the three periods around initialDate, then
        /// attaches to the pager and jumps to the page that holds initialDate.
        /// </summary>
        public CalendarPagerAdaptor(ViewPager pager, bool enableHijriDates, DateTime initialDate)
        {
            inRangeColor = new Color(pager.Context.GetColor(Resource.Color.calendar_in_range_text_color));
            outRangeColor = new Color(pager.Context.GetColor(Resource.Color.calendar_out_range_text_color));
            inRangeSelectedColor = new Color(pager.Context.GetColor(Resource.Color.textColorPrimary));
            outRangeSelectedColor = new Color(pager.Context.GetColor(Resource.Color.colorPrimary));

            circleSelection = Graphics.CreateOvalBackground((int)Graphics.DefaultAccentColor);
            circleSelectionAlpha = Graphics.CreateOvalBackground((int)Graphics.DefaultAccentColorAlpha);
            rectangleSelection = Graphics.CreateRoundedRectangleBackground((int)Graphics.DefaultAccentColor);
            noSelection = new ColorDrawable(Color.Transparent);

            // Use the localized Gregorian calendar for the Arabic culture
            ((GregorianCalendar)jordanCulture.Calendar).CalendarType = GregorianCalendarTypes.Localized;

            previousViewCells = new Dictionary<string, TextView>();
            currentViewCells = new Dictionary<string, TextView>();
            nextViewCells = new Dictionary<string, TextView>();

            selectedDate = initialDate;
            lastSelectedDate = selectedDate;
            enableHijriCalendar = enableHijriDates;
            if (enableHijriCalendar)
            {
                currentCalendarType = CalendarType.Hijri;
            }

            // Must precede GetTheBegining because it sets the culture and range GetTheBegining
            // reads; it also returns the page index for initialDate.
            var boundary = InitializeDate(selectedDate);
            selectedMonth = GetTheBegining(selectedDate, CalendarNavigationMode.Months);
            lastSelectedMonth = selectedMonth;

            // Three null slots fix Count at three; InstantiateItem fills each slot as the pager
            // creates that page.
            views.AddRange(new Android.Views.ViewGroup[3]);

            uiCalendarCurrentViewPager = pager;
            uiCalendarCurrentViewPager.PageScrollStateChanged += ViewPager_PageScrollStateChanged;
            uiCalendarCurrentViewPager.PageSelected += ViewPager_PageSelected;

            // Setting the adapter makes the pager instantiate pages from the periods already
            // computed; the jump is made without smooth scrolling.
            uiCalendarCurrentViewPager.Adapter = this;
            uiCalendarCurrentViewPager.SetCurrentItem((int)boundary, false);
        }

        /// <summary>
        /// Changing the mode rebuilds every page for the new grid shape; assigning the current
        /// value does nothing.
        /// </summary>
        public CalendarNavigationMode NavigationMode
        {
            get { return navigationMode; }
            set
            {
                if (navigationMode != value)
                {
                    navigationMode = value;

                    // Apply changes
                    ApplyNavigationView();
                }
            }
        }

        public bool EnableHijriCalendar
        {
            get
            {
                return enableHijriCalendar;
            }
        }

        /// <summary>
        /// Changing the type reselects the culture and recomputes and rebinds the periods around
        /// SelectedDate; assigning the current value does nothing.
        /// </summary>
        public CalendarType CurrentCalendarType
        {
            get { return currentCalendarType; }
            set
            {
                if (currentCalendarType != value)
                {
                    currentCalendarType = value;
                    ApplyCalendarType();
                }
            }
        }

        public CultureInfo CurrentCulture
        {
            get
            {
                return culture;
            }
        }

        /// <summary>
        /// Start date of the period on the page last reported as selected; before any report
        /// selectedIndex is -1 and this returns next.
        /// </summary>
        public DateTime CurrentCalendarDateView
        {
            get
            {
                if (selectedIndex == 0)
                {
                    return previous;
                }
                else if (selectedIndex == 1)
                {
                    return current;
                }
                else
                {
                    return next;
                }
            }
        }

        /// <summary>
        /// The private setter raises DateSelected on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return selectedDate; }

            private set
            {
                selectedDate = value;
                DateSelected?.Invoke(this, selectedDate);
            }
        }

        // Remove the view when the data changed
        public override int GetItemPosition(Java.Lang.Object objectValue)
        {
            // PositionNone makes NotifyDataSetChanged destroy and recreate every page, so each
            // page is rebound from the shifted previous, current and next.
            return PositionNone;
        }

        public override int Count
        {
            get { return views.Count; }
        }

        /// <summary>
        /// InstantiateItem returns the page layout itself as the key object, so matching is a
        /// direct comparison.
        /// </summary>
        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object objectValue)
        {
            return view.Equals(objectValue);
        }

        // Called when the ViewPager needs a page to display; it's our job to add the page to the container (usually a ViewPager) and return an object representing the page.
        public override Java.Lang.Object InstantiateItem(Android.Views.ViewGroup container, int position)
        {
            // Each call inflates a fresh page and builds its cells for the current mode before
            // binding them to the period for this position.
            Android.Views.ViewGroup.LayoutParams layoutParams = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);

            // Create the view
            var layout = (Android.Views.ViewGroup)Android.Views.LayoutInflater.FromContext(uiCalendarCurrentViewPager.Context).Inflate(Resource.Layout.calendar_pager_item, container, false);
            var table = layout.FindViewById<GridLayout>(Resource.Id.uiGridLayot);

            // Create the view content
            CreateCalendarView(table);

            // Set the cells content values
            if (position == 0)
                BindCalendarView(previous, table, previousViewCells);
            else if (position == 1)
                BindCalendarView(current, table, currentViewCells);
            else
                BindCalendarView(next, table, nextViewCells);

            // Kept so RebindAllViews can reach this page's grid without recreating it.
            views[position] = layout;
            container.AddView(layout, layoutParams);

            return layout;
        }

        /// <summary>
        /// Counterpart of InstantiateItem; afterwards the position's slot is empty, which
        /// RebindAllViews checks.
        /// </summary>
        public override void DestroyItem(Android.Views.ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            // Remove the view from its container
            container.RemoveView((Android.Views.View)objectValue);
            //Also remove the view from the current collection
            views[position] = null;
        }

        /// <summary>
        /// Only records the page and reports it; shifting the periods waits until the scroll
        /// becomes idle.
        /// </summary>
        private void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            selectedIndex = e.Position;
            // Trigger an event
            CurrentCalendarDateViewChanged?.Invoke(this, CurrentCalendarDateView);
        }

        /// <summary>
        /// Acts once a scroll settles: an index below 1 (page 0, or -1 before any selection) moves
        /// back a period, an index above 1 moves forward, and page 1 needs nothing.
        /// </summary>
        private void ViewPager_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            // Do something here when the scroll changed
            if (e.State == ViewPager.ScrollStateIdle && selectedIndex < 1)
            {
                // Page move backwards
                MovePrevious();
            }
            else if (e.State == ViewPager.ScrollStateIdle && selectedIndex > 1)
            {
                // Page move forward
                MoveNext();
            }
        }

        /// <summary>
        /// Recreates the grid's cells in row-major order, which BindCalendarView indexes directly:
        /// 42 day cells (6 rows of Sunday to Saturday) in month view or 15 month cells in year
        /// view; any other mode leaves the grid empty.
        /// </summary>
        private void CreateCalendarView(GridLayout table)
        {
            TextView SampleTxt = null;
            var columnSpec = InvokeSpec(int.MinValue, Fill, 1.0F);

            var rowSpec = InvokeSpec(int.MinValue, Fill);

            // Clears cells from an earlier mode so the child count matches the new shape.
            table.RemoveAllViews();

            if (NavigationMode == CalendarNavigationMode.Months)
            {
                table.RowCount = 6;
                table.ColumnCount = 7;

                var width = table.Context.Resources.GetDimension(Resource.Dimension.calendar_column_width);

                for (int i = 0; i < table.RowCount; i++)
                {
                    for (DayOfWeek j = DayOfWeek.Sunday; j <= DayOfWeek.Saturday; j++)
                    {
                        SampleTxt = (TextView)Android.Views.LayoutInflater.FromContext(table.Context)
                                                           .Inflate(Resource.Layout.calendar_pager_item_cell, table, false);

                        SampleTxt.Text = "";
                        // Every cell gets the handler, blank or not; Cell_Click ignores cells
                        // whose Tag is empty.
                        SampleTxt.Click += Cell_Click;
                        table.AddView(SampleTxt);
                    }
                }
            }
            else if (NavigationMode == CalendarNavigationMode.Years)
            {
                table.RowCount = 5;
                table.ColumnCount = 3;

                for (int i = 0; i < (table.RowCount * table.ColumnCount); i++)
                {
                    SampleTxt = (TextView)Android.Views.LayoutInflater.FromContext(table.Context)
                                                           .Inflate(Resource.Layout.calendar_pager_item_cell_year, table, false);
                    SampleTxt.Text = "";
                    SampleTxt.Click += Cell_Click;
                    table.AddView(SampleTxt);
                }
            }
        }

        /// <summary>
        /// Writes dates into cells built by CreateCalendarView, hides cells that get no date and
        /// refills cellsDatesCache; the grid must already have the current mode's shape because
        /// cells are read by index.
        /// </summary>
        private void BindCalendarView(DateTime date, GridLayout table, Dictionary<string, TextView> cellsDatesCache)
        {
            TextView txt = null;
            bool maximumReached = false;
            cellsDatesCache.Clear();

            if (NavigationMode == CalendarNavigationMode.Months)
            {
                date = GetTheBegining(date, CalendarNavigationMode.Months);
                // We need to save the current month for future use and calculations
                var currentMonth = date;

                var currentDay = culture.Calendar.GetDayOfWeek(date);
                // Steps back to the Sunday of the first week: a month starting on a Wednesday
                // steps back 3 days, so the first row opens with 3 days of the previous month.
                // Near minimum the step is clamped, so the first date may not be a Sunday and
                // cells before its weekday column stay blank.
                date = AddDaysSafe(date, (-1 * ((int)currentDay - (int)DayOfWeek.Sunday)));

                for (int i = 0; i < table.RowCount; i++)
                {
                    for (DayOfWeek j = DayOfWeek.Sunday; j <= DayOfWeek.Saturday; j++)
                    {
                        // Row i, column j maps to child i*7+j, matching the order
                        // CreateCalendarView added them.
                        txt = (TextView)table.GetChildAt((i * 7) + (int)j);

                        // Reset first so a cell that gets no date in this binding shows nothing
                        // from an earlier one.
                        txt.Text = "";
                        txt.Tag = "";
                        txt.Visibility = Android.Views.ViewStates.Invisible;

                        // A cell is filled only when the pending date's weekday matches its
                        // column; the date advances one day per filled cell, so away from the
                        // bounds 42 consecutive days fill the grid.
                        if (!maximumReached && culture.Calendar.GetDayOfWeek(date) == j)
                        {
                            // Cell Value
                            txt.Text = culture.Calendar.GetDayOfMonth(date).ToString();

                            // Cell date
                            txt.Tag = date.ToString("yyyy/MM/dd", culture);

                            // Add would throw on a repeated key; the guard skips such a repeat.
                            if (!cellsDatesCache.ContainsKey(txt.Tag.ToString()))
                            {
                                // Save the cell with its date in the cache
                                cellsDatesCache.Add(txt.Tag.ToString(), txt);
                            }

                            txt.Visibility = Android.Views.ViewStates.Visible;
                            FormatCell(txt, currentMonth);
                            // check the date
                            if (date <= minimum || date >= maximum)
                            {
                                // A cell dated on or beyond either bound is still shown, but no
                                // later cell is filled; a page whose first date equals minimum
                                // therefore shows only that one day.
                                maximumReached = true;
                            }
                            else
                            {
                                date = AddDaysSafe(date, 1);
                            }
                        }
                    }
                }
            }
            else if (NavigationMode == CalendarNavigationMode.Years)
            {
                var currentYear = date.ToString("yyyy", culture);
                date = date = GetTheBegining(date, CalendarNavigationMode.Years);
                // We need to save the current Year for future use and calculations
                var currentMonth = date;

                // Number of months in this year of the culture's calendar, used to wrap the
                // expected month number per cell.
                var monthPerYear = culture.Calendar.GetMonthsInYear(culture.Calendar.GetYear(date));
                int currentMonthValue;

                for (int i = 1; i <= (table.RowCount * table.ColumnCount); i++)
                {
                    txt = (TextView)table.GetChildAt(i - 1);

                    txt.Text = "";
                    txt.Tag = "";
                    txt.Visibility = Android.Views.ViewStates.Invisible;

                    if (!maximumReached)
                    {
                        // With 12 months, cells 1 to 12 expect months 1 to 12 and cells 13 to 15
                        // expect 1 to 3, which match months 1 to 3 of the following year as the
                        // date keeps advancing, so those three show as out of range.
                        currentMonthValue = (i % monthPerYear) != 0 ? (i % monthPerYear) : monthPerYear;

                        // A start date clamped away from month 1 leaves cells before its month
                        // blank, since the date only advances on a match.
                        if (culture.Calendar.GetMonth(date) == currentMonthValue)
                        {
                            // Cell Value
                            txt.Text = date.ToString("MMMM", culture);

                            // Cell date
                            txt.Tag = date.ToString("yyyy/MM/dd", culture);

                            // Save the cell with its date in the cache
                            cellsDatesCache.Add(txt.Tag.ToString(), txt);

                            txt.Visibility = Android.Views.ViewStates.Visible;
                            FormatCell(txt, currentMonth);
                            // check the date
                            if (date <= minimum || date >= maximum)
                            {

                                maximumReached = true;
                            }
                            else
                            {
                                // Steps one month in the culture's calendar, clamped to the range.
                                date = AddMonthsSafe(date, 1);
                            }
                        }
                    }
                }
            }// Else if Years
        }

        /// <summary>
        /// Rebinds pages that currently exist without recreating their cells, so it suits changes
        /// that keep the grid shape, such as a new calendar type; the middle page is bound first.
        /// </summary>
        private void RebindAllViews()
        {
            // Current view rebind
            if (views[1] != null)
                BindCalendarView(current, views[1].FindViewById<GridLayout>(Resource.Id.uiGridLayot), currentViewCells);
            if (views[0] != null)
                BindCalendarView(previous, views[0].FindViewById<GridLayout>(Resource.Id.uiGridLayot), previousViewCells);
            if (views[2] != null)
                BindCalendarView(next, views[2].FindViewById<GridLayout>(Resource.Id.uiGridLayot), nextViewCells);
        }

        /// <summary>
        /// Recomputes culture, range and the three periods around SelectedDate, resets
        /// selectedMonth to the first of its month, rebinds existing pages in place and jumps to
        /// the page that holds SelectedDate.
        /// </summary>
        private void ApplyCalendarType()
        {
            var selectedBoundary = CalendarViewBoundary.InBetween;

            // Calculate which page (view) the date will belong to
            selectedBoundary = InitializeDate(SelectedDate);
            selectedMonth = GetTheBegining(SelectedDate, CalendarNavigationMode.Months);
            lastSelectedMonth = selectedMonth;
            // Data rebind
            RebindAllViews();

            // Set the item
            uiCalendarCurrentViewPager.SetCurrentItem((int)selectedBoundary, false);
            CurrentCalendarDateViewChanged?.Invoke(this, CurrentCalendarDateView);
        }

        /// <summary>
        /// Detaching and reattaching the adapter makes the pager recreate every page, so
        /// CreateCalendarView builds grids of the new shape; month view centres on selectedMonth
        /// and year view on the year of current.
        /// </summary>
        private void ApplyNavigationView()
        {
            var selectedBoundary = CalendarViewBoundary.InBetween;

            // Set adapter to empty
            uiCalendarCurrentViewPager.Adapter = null;

            // Calculate which page (view) the date will belong to
            if (NavigationMode == CalendarNavigationMode.Months)
            {
                selectedBoundary = InitializeDate(selectedMonth);
            }
            else
            {
                selectedBoundary = InitializeDate(current);
            }

            // Data rebind
            uiCalendarCurrentViewPager.Adapter = this;

            // Set the item
            uiCalendarCurrentViewPager.SetCurrentItem((int)selectedBoundary, false);
            // Trigger an event
            CurrentNavigationModeChanged?.Invoke(this, new EventArgs());
            CurrentCalendarDateViewChanged?.Invoke(this, CurrentCalendarDateView);
        }

        /// <summary>
        /// Selects DateTime.Now, raising DateSelected, and reuses ApplyCalendarType to recentre all
        /// pages on it without changing the type.
        /// </summary>
        public void SelectTodaysDate()
        {
            SelectedDate = DateTime.Now;
            lastSelectedDate = SelectedDate;
            ApplyCalendarType();
        }

        /// <summary>
        /// Shifts the window back one period unless previous is already at or below minimum, in
        /// which case the pager stays on the first page.
        /// </summary>
        private void MovePrevious()
        {
            var selectedBoundary = CalendarViewBoundary.InBetween;

            if (previous > minimum)
            {
                // Calculate which page (view) the date will belong to
                selectedBoundary = AdjustDateSegments(current, CalendarNavigationDirection.Previous);

                NotifyDataSetChanged();
                uiCalendarCurrentViewPager.SetCurrentItem((int)selectedBoundary, false);
                CurrentCalendarDateViewChanged?.Invoke(this, CurrentCalendarDateView);
            }
        }

        /// <summary>
        /// Mirror of MovePrevious: shifts forward unless next has reached maximum.
        /// </summary>
        private void MoveNext()
        {
            var selectedBoundary = CalendarViewBoundary.InBetween;

            if (next < maximum)
            {
                // Calculate which page (view) the date will belong to
                selectedBoundary = AdjustDateSegments(current, CalendarNavigationDirection.Next);

                NotifyDataSetChanged();
                uiCalendarCurrentViewPager.SetCurrentItem((int)selectedBoundary, false);
                CurrentCalendarDateViewChanged?.Invoke(this, CurrentCalendarDateView);
            }
        }

        /// <summary>
        /// Selected cells get the oval in month view or the rectangle in year view; text colour
        /// depends on whether the cell's date lies in the period of currentDateView. Dates are
        /// compared as formatted strings, so the time part SelectTodaysDate leaves in SelectedDate
        /// does not matter.
        /// </summary>
        private void FormatCell(TextView cell, DateTime currentDateView)
        {
            DateTime cellDate = DateTime.Parse(cell.Tag.ToString(), culture);
            // For example, on a month page a leading cell from the previous month is
            // InPreviousRange and, if unselected, gets outRangeColor with no background.
            var cellPosition = GetDatePosition(currentDateView, cellDate);
            string cellFullDate = cellDate.ToString("yyyy/MM/dd", culture);

            if (NavigationMode == CalendarNavigationMode.Months)
            {
                string selectedFullDate = SelectedDate.ToString("yyyy/MM/dd", culture);

                if (cellFullDate == selectedFullDate && cellPosition == DatePosition.InCurrentRange)
                {
                    cell.SetTextColor(inRangeSelectedColor);
                    cell.Background = circleSelection;
                    return;
                }
                else if (cellFullDate == selectedFullDate && cellPosition != DatePosition.InCurrentRange)
                {
                    cell.SetTextColor(outRangeSelectedColor);
                    cell.Background = circleSelection;
                    return;
                }
                else if (cellFullDate != selectedFullDate && cellPosition == DatePosition.InCurrentRange)
                {
                    cell.SetTextColor(inRangeColor);
                    // An unselected in-range cell dated today gets the faint oval.
                    if (cellFullDate == DateTime.Now.ToString("yyyy/MM/dd", culture))
                    {
                        cell.Background = circleSelectionAlpha;
                    }
                    else
                    {
                        cell.Background = noSelection;
                    }
                    return;
                }
                else
                {
                    cell.SetTextColor(outRangeColor);
                    cell.Background = noSelection;
                    return;
                }
            }//Months

            // Year view compares against selectedMonth instead of SelectedDate and never marks
            // today.
            if (NavigationMode == CalendarNavigationMode.Years)
            {
                string selectedFullDate = selectedMonth.ToString("yyyy/MM/dd", culture);

                if (cellFullDate == selectedFullDate && cellPosition == DatePosition.InCurrentRange)
                {
                    cell.SetTextColor(inRangeSelectedColor);
                    cell.Background = rectangleSelection;
                    return;
                }
                else if (cellFullDate == selectedFullDate && cellPosition != DatePosition.InCurrentRange)
                {
                    cell.SetTextColor(outRangeSelectedColor);
                    cell.Background = rectangleSelection;
                    return;
                }
                else if (cellFullDate != selectedFullDate && cellPosition == DatePosition.InCurrentRange)
                {
                    cell.SetTextColor(inRangeColor);
                    cell.Background = noSelection;
                    return;
                }
                else
                {
                    cell.SetTextColor(outRangeColor);
                    cell.Background = noSelection;
                    return;
                }
            } // Years
        }

        private void Cell_Click(object sender, EventArgs e)
        {
            TextView cell = (TextView)sender;
            DateTime currentDateView;

            if (cell.Tag != null && !string.IsNullOrWhiteSpace(cell.Tag.ToString()))
            {
                // The period of the page last reported as selected, chosen by the same rule as
                // CurrentCalendarDateView.
                if (selectedIndex == 0)
                    currentDateView = previous;
                else if (selectedIndex == 1)
                    currentDateView = current;
                else
                    currentDateView = next;

                if (NavigationMode == CalendarNavigationMode.Months)
                {
                    // Updating SelectedDate before restyling makes the old cell format as
                    // unselected and the tapped one as selected.
                    SelectedDate = DateTime.Parse(cell.Tag.ToString(), culture);
                    string lastSelectedFullDate = lastSelectedDate.ToString("yyyy/MM/dd", culture);

                    // Try to change the color of the last selected cell in case it still exist in one of the 3 views
                    // Doesn't apply for the else
                    if (previousViewCells.ContainsKey(lastSelectedFullDate))
                    {
                        FormatCell(previousViewCells[lastSelectedFullDate], currentDateView);
                    }
                    if (currentViewCells.ContainsKey(lastSelectedFullDate))
                    {
                        FormatCell(currentViewCells[lastSelectedFullDate], currentDateView);
                    }
                    if (nextViewCells.ContainsKey(lastSelectedFullDate))
                    {
                        FormatCell(nextViewCells[lastSelectedFullDate], currentDateView);
                    }
                    // Change of color the clicked cell
                    FormatCell(cell, currentDateView);

                    // Remembered so the next tap can find this cell in the page caches.
                    lastSelectedDate = SelectedDate;
                    var selectedDateCelPosition = GetDatePosition(currentDateView, SelectedDate);

                    // Tapping a spill-over day from an adjacent month also pages toward that
                    // month.
                    if (selectedDateCelPosition == DatePosition.InPreviousRange)
                    {
                        MovePrevious();
                    }
                    else if (selectedDateCelPosition == DatePosition.InNextRange)
                    {
                        MoveNext();
                    }
                }
                else if (NavigationMode == CalendarNavigationMode.Years)
                {
                    // The tag holds the first day of the tapped month, which becomes the anchor
                    // for month view.
                    selectedMonth = DateTime.Parse(cell.Tag.ToString(), culture);
                    string lastSelectedFullDate = lastSelectedMonth.ToString("yyyy/MM/dd", culture);

                    // Try to change the color of the last selected cell in case it still exist in one of the 3 views
                    // Doesn't apply for the else
                    if (previousViewCells.ContainsKey(lastSelectedFullDate))
                    {
                        FormatCell(previousViewCells[lastSelectedFullDate], currentDateView);
                    }
                    if (currentViewCells.ContainsKey(lastSelectedFullDate))
                    {
                        FormatCell(currentViewCells[lastSelectedFullDate], currentDateView);
                    }
                    if (nextViewCells.ContainsKey(lastSelectedFullDate))
                    {
                        FormatCell(nextViewCells[lastSelectedFullDate], currentDateView);
                    }
                    // Change of color the clicked cell
                    FormatCell(cell, currentDateView);

                    lastSelectedMonth = selectedMonth;
                        
                    // Switching the mode runs ApplyNavigationView, which rebuilds the pages as
                    // months centred on selectedMonth.
                    NavigationMode = CalendarNavigationMode.Months;
                }             
            }
        }

        /// <summary>
        /// Chooses the culture, sets the range and computes the three periods around the start of
        /// date's month or year; returns the page index that should show date.
        /// </summary>
        private CalendarViewBoundary InitializeDate(DateTime date)
        {
            // Determine the culture to be used
            culture = currentCalendarType == CalendarType.Hijri ? ksaCulture : Java.Util.Locale.Default.Language.ToLower() == "ar" ? jordanCulture : usCulture;


            // The range follows enableHijriCalendar, not currentCalendarType, so with Hijri
            // enabled it stays the ar-SA calendar's range even while a Gregorian culture is shown.
            minimum = enableHijriCalendar ? ksaCulture.Calendar.MinSupportedDateTime.Date : jordanCulture.Calendar.MinSupportedDateTime.Date;
            maximum = enableHijriCalendar ? ksaCulture.Calendar.MaxSupportedDateTime.Date : jordanCulture.Calendar.MaxSupportedDateTime.Date;

            // Dropping the time makes the date comparable with the bounds and period starts, which
            // have no time either.
            date = date.Date;
            // Get the beginning of the selected date
            if (NavigationMode == CalendarNavigationMode.Months)
            {
                date = date = GetTheBegining(date, CalendarNavigationMode.Months);
                return AdjustDateSegments(date, CalendarNavigationDirection.None);
            }
            else
            {
                date = date = GetTheBegining(date, CalendarNavigationMode.Years);
                return AdjustDateSegments(date, CalendarNavigationDirection.None);
            }
        }

        /// <summary>
        /// Sets current to the start of date's period moved by (int)direction periods, with
        /// previous and next one period either side, all clamped. When previous equals minimum the
        /// window slides so current and next follow it, returning StartOfCalendar; the same happens
        /// at maximum with EndOfCalendar. Callers cast the result to the page index.
        /// </summary>
        private CalendarViewBoundary AdjustDateSegments(DateTime date, CalendarNavigationDirection direction)
        {
            date = date.Date;
            if (NavigationMode == CalendarNavigationMode.Months)
            {
                date = GetTheBegining(date, CalendarNavigationMode.Months);

                current = AddMonthsSafe(date, (int)direction);
                previous = AddMonthsSafe(current, -1);
                next = AddMonthsSafe(current, 1);

                // Check page boundaries
                if (previous == minimum)
                {
                    // For the earliest supported month, stepping back clamps to minimum, so
                    // previous equals minimum, date's own month stays on the previous page and
                    // current and next become the two months after it.
                    current = GetTheBegining(AddMonthsSafe(previous, 1), CalendarNavigationMode.Months);
                    next = GetTheBegining(AddMonthsSafe(previous, 2), CalendarNavigationMode.Months);
                    return CalendarViewBoundary.StartOfCalendar;
                }

                if (next == maximum)
                {
                    current = GetTheBegining(AddMonthsSafe(next, -1), CalendarNavigationMode.Months);
                    previous = GetTheBegining(AddMonthsSafe(next, -2), CalendarNavigationMode.Months);
                    return CalendarViewBoundary.EndOfCalendar;
                }

                return CalendarViewBoundary.InBetween;
            }
            else//Years
            {
                // Year view applies the same window and boundary rules with whole years.
                date = GetTheBegining(date, CalendarNavigationMode.Years);

                current = AddYearsSafe(date, (int)direction);
                previous = AddYearsSafe(current, -1);
                next = AddYearsSafe(current, 1);

                // Check page boundaries
                if (previous == minimum)
                {
                    current = GetTheBegining(AddYearsSafe(previous, 1), CalendarNavigationMode.Years);
                    next = GetTheBegining(AddYearsSafe(previous, 2), CalendarNavigationMode.Years);
                    return CalendarViewBoundary.StartOfCalendar;
                }

                if (next == maximum)
                {
                    current = GetTheBegining(AddYearsSafe(next, -1), CalendarNavigationMode.Years);
                    previous = GetTheBegining(AddYearsSafe(next, -2), CalendarNavigationMode.Years);
                    return CalendarViewBoundary.EndOfCalendar;
                }

                return CalendarViewBoundary.InBetween;
            }
        }

        /// <summary>
        /// Moves back (day of month - 1) or (day of year - 1) days in the culture's calendar, so in
        /// the Hijri culture it returns the first of the Hijri month or year; the 15th, for
        /// example, moves back 14 days.
        /// </summary>
        private DateTime GetTheBegining(DateTime date, CalendarNavigationMode mode)
        {
            if (mode == CalendarNavigationMode.Months)
                return AddDaysSafe(date, (-1 * culture.Calendar.GetDayOfMonth(date) + 1));
            else
                return AddDaysSafe(date, (-1 * culture.Calendar.GetDayOfYear(date) + 1));
        }

        /// <summary>
        /// Adds days in the culture's calendar, but returns the bound when the step would cross it;
        /// a date already at or past the bound in that direction, or zero days, returns date
        /// unchanged. For example, 3 days before maximum plus 5 days gives maximum.
        /// </summary>
        private DateTime AddDaysSafe(DateTime date, int days)
        {
            if (days > 0)
            {
                if (date < maximum)
                {
                    var diff = maximum - date;
                    if (diff.TotalDays < days)
                        return maximum;
                    else
                        return culture.Calendar.AddDays(date, days);
                }
            }
            else if (days < 0)
            {
                if (date > minimum)
                {
                    if ((date - minimum).TotalDays < -1 * days)
                        return minimum;
                    else
                        return culture.Calendar.AddDays(date, days);
                }
            }

            return date;
        }

        /// <summary>
        /// Calendar.AddMonths throws ArgumentOutOfRangeException when the result leaves the
        /// calendar's supported range; any exception maps to the bound in the direction of travel,
        /// and other results are clamped to minimum and maximum.
        /// </summary>
        private DateTime AddMonthsSafe(DateTime date, int months)
        {
            try
            {
                var value = culture.Calendar.AddMonths(date, months);
                if (value < minimum)
                    return minimum;
                if (value > maximum)
                    return maximum;
                return value;
            }
            catch (Exception)
            {
                return months > 0 ? maximum : minimum;
            }
        }

        /// <summary>
        /// Same clamping as AddMonthsSafe, for whole years.
        /// </summary>
        private DateTime AddYearsSafe(DateTime date, int years)
        {
            try
            {
                var value = culture.Calendar.AddYears(date, years);
                if (value < minimum)
                    return minimum;
                if (value > maximum)
                    return maximum;
                return value;
            }
            catch (Exception)
            {
                return years > 0 ? maximum : minimum;
            }
        }

        /// <summary>
        /// Tells whether cellDate lies in, after or before the period of currentViewDate, using the
        /// culture's calendar.
        /// </summary>
        private DatePosition GetDatePosition(DateTime currentViewDate, DateTime cellDate)
        {
            if (NavigationMode == CalendarNavigationMode.Months)
            {
                // A yyyyMM number orders correctly across year ends: month 12 of one year is
                // smaller than month 01 of the next.
                long currentViewYearMonth = long.Parse(currentViewDate.ToString("yyyyMM", culture));
                long cellDateYearMonth = long.Parse(cellDate.ToString("yyyyMM", culture));

                if (cellDateYearMonth == currentViewYearMonth)
                    return DatePosition.InCurrentRange;
                else if (cellDateYearMonth > currentViewYearMonth)
                    return DatePosition.InNextRange;
                else
                    return DatePosition.InPreviousRange;
            }
            else //Years
            {
                // Year view compares only the calendar year.
                int currentViewYear = culture.Calendar.GetYear(currentViewDate);
                int cellDateYear = culture.Calendar.GetYear(cellDate);

                if (cellDateYear == currentViewYear)
                    return DatePosition.InCurrentRange;
                else if (cellDateYear > currentViewYear)
                    return DatePosition.InNextRange;
                else
                    return DatePosition.InPreviousRange;
            }
        }
    }//End of class
}//End of NS
