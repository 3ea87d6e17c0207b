/*
 * Fills dashboard cards with an employee's accrual balances, payslip, absence, appraisal, training
 * and basic-salary history. Each public method takes one data object, a ViewGroup whose layout
 * already holds that card's resource ids, and a title, then finds views by id, formats values and
 * writes them in. A null data object leaves the card's views as they were. The payslip method is
 * the exception: it still builds its details table whenever details are given. Text follows
 * MelvovanApp.IsArabicLocale, and dates are either stored Hijri strings or Gregorian dates in the
 * cached user's format, chosen by CachedDataObjects.User.IsHijriCalendar.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Melvovan.Models.HumanResources;
using Melvovan.Models.LearningManagement;
using Melvovan.Models.PerformanceManagement;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Identity;
using Android.Graphics;
using Android.Util;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using MikePhil.Charting.Formatter;
using MikePhil.Charting.Interfaces.Datasets;
using com.frankcalise.widgets;
using Android.Graphics.Drawables;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Helpers
{
    /// <summary>
    /// Holds no state, so every call depends only on its arguments and the cached user. Each card
    /// method needs the container that holds that card's own layout, because all lookups go by that
    /// card's resource ids.
    /// </summary>
    public class Dashboard
    {
        #region *** AccrualBalance ***
        /// <summary>
        /// Draws one horizontal bar per accrual balance, in list order, each labelled with its
        /// description; a null list leaves the title and chart untouched.
        /// </summary>
        public static void CreateAccrualBalancesDashboard(List<EmployeeAccrualBalance> employeeAccrualBalances,
            ViewGroup container, string dashboardTitle)
        {
            if (employeeAccrualBalances != null)
            {
                TextView textViewDashboardTitle = container.FindViewById<TextView>(Resource.Id.accrual_balance_dashboard_text_title);
                HorizontalBarChart horizontalBarChart = container.FindViewById<HorizontalBarChart>(
                    Resource.Id.accrual_balance_dashboard_chart);
                // The two lists are filled in lockstep, so the label at position i names the bar
                // whose x value is i.
                List<BarEntry> barEntries = new List<BarEntry>();
                List<string> barEntryLabels = new List<string>();
                int barEntryIndex = 0;

                #region "   chart title   "

                textViewDashboardTitle.Text = dashboardTitle;

                #endregion

                #region "   chart bar values   "

                foreach (EmployeeAccrualBalance employeeAccrualBalance in employeeAccrualBalances)
                {
                    // The running index becomes the bar's x value, and the IndexAxisValueFormatter
                    // set on the X axis maps it back to barEntryLabels at that index.
                    barEntries.Add(new BarEntry(barEntryIndex, employeeAccrualBalance.AccrualValue));
                    // The Arabic or English description is picked per balance, so labels follow
                    // the current locale.
                    string accrualLabel = MelvovanApp.IsArabicLocale ?
                        employeeAccrualBalance.AccrualDescriptionAR : employeeAccrualBalance.AccrualDescriptionEN;
                    barEntryLabels.Add(accrualLabel);
                    barEntryIndex++;
                }

                // Reserves vertical space per bar as the count times the sum of two dimension
                // resources, in pixels as GetDimension returns them. With 4 balances and
                // dimensions of 24 px and 8 px, the chart is at least 4 * 32 = 128 px tall; an
                // empty list gives 0.
                horizontalBarChart.SetMinimumHeight((int)(barEntries.Count *
                    (container.Resources.GetDimension(Resource.Dimension.appraisal_rating_progress_bar_height)
                     + container.Resources.GetDimension(Resource.Dimension.appraisal_rating_progress_bar_height_other))));

                // The dataset label is empty because the legend is disabled further down.
                BarDataSet barDataSet = new BarDataSet(barEntries, "");
                barDataSet.Color = (int)Graphics.DefaultPrimaryColorAlpha;
                barDataSet.ValueTextColor = (int)Graphics.DefaultPrimaryColor;
                barDataSet.ValueTypeface = Graphics.DefaultFontNormal;
                barDataSet.ValueTextSize = 12;
                barDataSet.ValueFormatter = new AccrualBalanceValeFormatter();

                //chart X Axis
                horizontalBarChart.XAxis.SetDrawGridLines(false);
                horizontalBarChart.XAxis.Typeface = Graphics.DefaultFontBold;
                horizontalBarChart.XAxis.AxisLineColor = (int)Graphics.DefaultPrimaryColor;
                horizontalBarChart.XAxis.AxisLineWidth = 1;
                horizontalBarChart.XAxis.Position = XAxis.XAxisPosition.Bottom;
                // In a horizontal bar chart the X axis runs along the category side, so this
                // formatter turns each integer x into its accrual description.
                horizontalBarChart.XAxis.ValueFormatter = new IndexAxisValueFormatter(barEntryLabels);
                horizontalBarChart.XAxis.TextColor = container.Context.GetColor(Resource.Color.color_text_subtitle);
                horizontalBarChart.XAxis.TextSize = 12;
                // Granularity 1 keeps the axis on whole-number steps, so no label is requested for
                // a fractional x such as 0.5, which has no entry in the label list.
                horizontalBarChart.XAxis.Granularity = 1;
                horizontalBarChart.XAxis.GranularityEnabled = true;
                //chart right Axis
                horizontalBarChart.AxisRight.Typeface = Graphics.DefaultFontNormal;
                horizontalBarChart.AxisRight.AxisLineColor = (int)Graphics.DefaultPrimaryColor;
                horizontalBarChart.AxisRight.GridColor = container.Context.GetColor(Resource.Color.color_text_subtitle);
                horizontalBarChart.AxisRight.AxisLineWidth = 1;
                horizontalBarChart.AxisRight.TextColor = container.Context.GetColor(Resource.Color.color_text_subtitle);
                horizontalBarChart.AxisRight.TextSize = 12;
                // The right axis shows the value scale and starts at 0, so bar lengths stay
                // proportional to the balances.
                horizontalBarChart.AxisRight.AxisMinimum = 0;
                horizontalBarChart.AxisRight.ValueFormatter = new AccrualBalanceAxisFormatter();
                //chart left Axis
                horizontalBarChart.AxisLeft.Enabled = false;
                // The hidden left axis also gets minimum 0, because in this chart library a
                // BarDataSet is tied to the left axis by default, so this axis sets where the bars
                // start.
                horizontalBarChart.AxisLeft.AxisMinimum = 0;
                //chart legend
                horizontalBarChart.Legend.Enabled = false;
                //chart description
                horizontalBarChart.Description.Enabled = false;
                // Zoom gestures are off, so the user cannot rescale the fixed-height chart.
                horizontalBarChart.DoubleTapToZoomEnabled = false;
                horizontalBarChart.SetPinchZoom(false);

                //load chart data
                BarData barData = new BarData(barDataSet);
                // With highlighting off, tapping a bar marks nothing.
                barData.HighlightEnabled = false;
                horizontalBarChart.Data = barData;
                // Bars grow along the value axis over 1000 ms each time the card is built.
                horizontalBarChart.AnimateY(1000);

                #endregion
            }
        }
        #endregion

        #region *** PaySlip ***
        /// <summary>
        /// Fills three ring charts from the payslip totals, a footer with grade and pay date, and a
        /// title carrying the period name, then shows the container. The details table is handled
        /// separately and does not depend on the payslip being present.
        /// </summary>
        public static void CreatePaySlipDashboard(PaySlip paySlip, List<PaySlipDetails> paySlipDetails,
            ViewGroup container, string dashboardTitle)
        {
            if (paySlip != null)
            {
                #region "   header label values   "

                // The cached user decides both the date format and whether the payslip's Hijri
                // string is shown instead of a formatted date.
                User user = CachedDataObjects.User;
                string dateOnlyFormat = user.DefaultDateFormat;

                TextView textViewDashboardTitle = container.FindViewById<TextView>(Resource.Id.payslip_dashboard_text_title);

                FitChart fitChartEarnings = container.FindViewById<FitChart>(
                    Resource.Id.payslip_dashboard_fitchart_earnings);
                TextView textViewEarningsPerc = container.FindViewById<TextView>(
                    Resource.Id.payslip_dashboard_text_earnings_perc);
                TextView textViewEarningsValue = container.FindViewById<TextView>(
                    Resource.Id.payslip_dashboard_text_earnings_value);

                FitChart fitChartDeduction = container.FindViewById<FitChart>(
                    Resource.Id.payslip_dashboard_fitchart_deduction);
                TextView textViewDeductionPerc = container.FindViewById<TextView>(
                    Resource.Id.payslip_dashboard_text_deduction_perc);
                TextView textViewDeductionValue = container.FindViewById<TextView>(
                    Resource.Id.payslip_dashboard_text_deduction_value);

                FitChart fitChartBaseSalary = container.FindViewById<FitChart>(
                    Resource.Id.payslip_dashboard_fitchart_base_salary);
                TextView textViewBaseSalaryPerc = container.FindViewById<TextView>(
                    Resource.Id.payslip_dashboard_text_base_salary_perc);
                TextView textViewBaseSalaryValue = container.FindViewById<TextView>(
                    Resource.Id.payslip_dashboard_text_base_salary_value);

                TextView textviewGradeName = container.FindViewById<TextView>(
                    Resource.Id.payslip_dashboard_text_grade_name);
                TextView textviewPayDate = container.FindViewById<TextView>(
                    Resource.Id.payslip_dashboard_text_pay_date);

                #endregion

                #region "   fitchart min and max values   "

                // All three rings use a 0 to 1 scale, so the ratios computed below plot directly;
                // for example, 0.25 fills a quarter of the ring.
                fitChartEarnings.MinValue = 0F;
                fitChartEarnings.MaxValue = 1F;
                fitChartDeduction.MinValue = 0F;
                fitChartDeduction.MaxValue = 1F;
                fitChartBaseSalary.MinValue = 0F;
                fitChartBaseSalary.MaxValue = 1F;

                #endregion

                #region "   progress bar values   "

                List<FitChartValue> valuesEarnings = new List<FitChartValue>();
                // Earnings are measured against themselves, so the ring is full (1) whenever there
                // are earnings and empty when total earnings are 0.
                float totalEarningsPerc = paySlip.TotalEarnings == 0 ? 0 : 1;
                valuesEarnings.Add(new FitChartValue(totalEarningsPerc, Graphics.DefaultPrimaryColorAlpha));
                fitChartEarnings.SetValues(valuesEarnings);
                // P2 multiplies by 100 and keeps two decimals, so 1 shows as 100.00 with the
                // culture's percent sign. The amount uses n2, with group separators and two
                // decimals.
                textViewEarningsPerc.Text = string.Format("{0:P2}", totalEarningsPerc);
                textViewEarningsValue.Text = string.Format("{0:n2}", paySlip.TotalEarnings);

                List<FitChartValue> valuesDeduction = new List<FitChartValue>();
                // Deductions are shown as a share of earnings, guarded against division by zero.
                // For example, earnings of 5000 and deductions of 750 give 0.15, shown as 15.00
                // percent.
                float totalDeductionPerc = paySlip.TotalEarnings == 0 ?
                    0 : paySlip.TotalDeduction / paySlip.TotalEarnings;
                valuesDeduction.Add(new FitChartValue(totalDeductionPerc, Graphics.DefaultPrimaryColorAlpha));
                fitChartDeduction.SetValues(valuesDeduction);
                textViewDeductionPerc.Text = string.Format("{0:P2}", totalDeductionPerc);
                textViewDeductionValue.Text = string.Format("{0:n2}", paySlip.TotalDeduction);

                List<FitChartValue> valuesBaseSalary = new List<FitChartValue>();
                // The base salary share uses the same guard; a monthly salary of 4000 against
                // earnings of 5000 gives 0.8, shown as 80.00 percent.
                float totalBaseSalaryPerc = paySlip.TotalEarnings == 0 ?
                    0 : paySlip.MonthlySalary / paySlip.TotalEarnings;
                valuesBaseSalary.Add(new FitChartValue(totalBaseSalaryPerc, Graphics.DefaultPrimaryColorAlpha));
                fitChartBaseSalary.SetValues(valuesBaseSalary);
                textViewBaseSalaryPerc.Text = string.Format("{0:P2}", totalBaseSalaryPerc);
                textViewBaseSalaryValue.Text = string.Format("{0:n2}", paySlip.MonthlySalary);

                #endregion

                #region "   footer values   "

                //Grade
                textviewGradeName.Text = paySlip.ConsolidationSetName;

                //PaydDate
                textviewPayDate.Text = user.IsHijriCalendar
                    ? paySlip.DatePaidHijri
                    : CommonOperations.GetDateString(paySlip.DatePaid, dateOnlyFormat, false);

                #endregion

                #region "   dashboard title   "

                // The title becomes the given title followed by the period name in parentheses, in
                // the current locale's language.
                textViewDashboardTitle.Text = dashboardTitle + string.Format(" ({0})",
                    MelvovanApp.IsArabicLocale ? paySlip.PeriodNameAR : paySlip.PeriodNameEN);

                #endregion

                // Only a present payslip makes the container visible; with a null payslip its
                // visibility stays as the layout or an earlier call left it.
                container.Visibility = ViewStates.Visible;
            }

            if (paySlipDetails != null)
            {
                // This runs whenever details exist, even when paySlip is null, so the header and
                // the table are filled independently of each other.
                CreatePaySlipDetailsTable(paySlip, paySlipDetails, container);
            }
        }
        /// <summary>
        /// Rebuilds the details table in list order, one inflated row per detail, each holding a
        /// ring, a share, the element name and the amount.
        /// </summary>
        private static void CreatePaySlipDetailsTable(PaySlip paySlip, List<PaySlipDetails> paySlipDetails, ViewGroup container)
        {
            com.frankcalise.widgets.FitChart fitChart = null;
            TextView textViewProgressBarPercentage = null;
            TextView textViewElement = null;
            TextView textViewValue = null;
            Android.Graphics.Color tintColor, progressColor;

            TableRow tableRow = null;
            TableLayout dashboardLayout = container.FindViewById<TableLayout>(Resource.Id.payslip_dashboard_details_table);
            // Clearing first keeps repeated calls from stacking an earlier payslip's rows under
            // the new ones.
            dashboardLayout.RemoveAllViews();
            var layoutInflater = LayoutInflater.FromContext(container.Context);
            // Only a classification of "earnings", in any letter case, gets the info colors; every
            // other one gets the warn colors. ClassificationName must not be null, because ToLower
            // is called on it. tintColor colors the row's texts and progressColor fills its ring.
            foreach (PaySlipDetails paySlipDetail in paySlipDetails)
            {
                //set progress bar colors
                if (paySlipDetail.ClassificationName.ToLower() == "earnings")
                {
                    tintColor = new Android.Graphics.Color(container.Context.GetColor(Resource.Color.color_info));
                    progressColor = new Android.Graphics.Color(container.Context.GetColor(Resource.Color.color_info_alpha));
                }
                else
                {
                    tintColor = new Android.Graphics.Color(container.Context.GetColor(Resource.Color.color_warn));
                    progressColor = new Android.Graphics.Color(container.Context.GetColor(Resource.Color.color_warn_alpha));
                }

                // Each row is inflated with attachToRoot false and is added explicitly by AddView
                // at the end of the iteration.
                tableRow = (TableRow)layoutInflater.Inflate(Resource.Layout.table_payslip_dashboard_detail_view_row, tableRow, false);
                fitChart = tableRow.FindViewById<com.frankcalise.widgets.FitChart>(Resource.Id.payslip_dashboard_detail_fitchart);
                textViewProgressBarPercentage = tableRow.FindViewById<TextView>(Resource.Id.payslip_dashboard_detail_perc);
                textViewElement = tableRow.FindViewById<TextView>(Resource.Id.payslip_dashboard_detail_element);
                textViewValue = tableRow.FindViewById<TextView>(Resource.Id.payslip_dashboard_detail_value);

                // Each pay element is measured against the payslip's total earnings, so deductions
                // are shown as a share of earnings too. Without a payslip the share reads 0.
                float percent = (paySlip == null || paySlip.TotalEarnings == 0) ? 0 : paySlipDetail.Value / paySlip.TotalEarnings;
                // Rows use the same 0 to 1 ring scale as the header, so a share of 0.15 fills 15
                // percent of the ring.
                fitChart.MinValue = 0F;
                fitChart.MaxValue = 1F;
                // Each row's ring gets a single value colored with progressColor.
                List<FitChartValue> values = new List<FitChartValue>(new FitChartValue[] {
                    new FitChartValue(percent, progressColor)
                });
                fitChart.SetValues(values);

                textViewProgressBarPercentage.SetTextColor(tintColor);
                textViewProgressBarPercentage.Text = string.Format("{0:P2}", percent);

              
                textViewElement.SetTextColor(tintColor);
                textViewElement.Text = MelvovanApp.IsArabicLocale ? paySlipDetail.ElementNameAR : paySlipDetail.ElementNameEN;

                // The amount uses n2, so 1234.5 shows as 1,234.50 in an English culture.
                textViewValue.Text = string.Format("{0:n2}", paySlipDetail.Value);
                textViewValue.SetTextColor(tintColor);
                // Each row spans the table's width and takes its height from its content.
                dashboardLayout.AddView(tableRow, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }
        }
        #endregion

        #region *** AbsenceHistory ***
        /// <summary>
        /// Fills an absence card with title, start and end dates, and a status line of the form
        /// "absence name (duration)", where the duration joins the nonzero days, hours and minutes.
        /// </summary>
        public static void CreateAbsenceHistoryDashboard(EmployeeAbsenceHistory employeeAbsenceHistory,
            ViewGroup container, string dashboardTitle)
        {
            // The wrapper is looked up before the null check. The date and status views are found
            // inside it, while the title comes from the container.
            LinearLayout layoutWrapper = container.FindViewById<LinearLayout>(
                Resource.Id.absence_history_dashboard_layout_wrapper);
            if (employeeAbsenceHistory != null)
            {
                #region "   header label values   "

                User user = CachedDataObjects.User;
                string dateOnlyFormat = user.DefaultDateFormat;

                TextView textViewDashboardTitle = container.FindViewById<TextView>(
                    Resource.Id.absence_history_dashboard_text_title);
                
                TextView textViewStartDate = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.absence_history_dashboard_text_start_date);
                TextView textViewStatus = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.absence_history_dashboard_text_status);
                TextView textViewEndDate = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.absence_history_dashboard_text_end_date);
                View viewVerticalPlaceHolder1 = layoutWrapper.FindViewById<View>(
                    Resource.Id.absence_history_dashboard_place_holder_verticle_start_end);

                View viewVerticalPlaceHolder2 = layoutWrapper.FindViewById<View>(
                    Resource.Id.absence_history_dashboard_place_holder_verticle_hour_start);

                View viewVerticalPlaceHolder3 = layoutWrapper.FindViewById<View>(
                    Resource.Id.absence_history_dashboard_place_holder_verticle_min_start);

                // Each part is its number plus a unit label when positive, and otherwise a single
                // space, which the whitespace checks below treat as absent. Days use "0.##", so
                // 1.5 shows as 1.5 and 2 as 2, while hours and minutes use n0.
                string duration = employeeAbsenceHistory.AbsenceDays > 0 ? string.Format("{0} {1}",
                    employeeAbsenceHistory.AbsenceDays.ToString("0.##"),
                    container.Context.GetString(Resource.String.label_days)) : " ";

                string hours = employeeAbsenceHistory.AbsenceHours > 0 ? string.Format("{0} {1}",
                    employeeAbsenceHistory.AbsenceHours.ToString("n0"),
                    container.Context.GetString(Resource.String.label_hours)) : " ";

                string minutes = employeeAbsenceHistory.AbsenceMinutes > 0 ? string.Format("{0} {1}",
                    employeeAbsenceHistory.AbsenceMinutes.ToString("n0"),
                    container.Context.GetString(Resource.String.label_minutes)) : " ";

                // The localized "and" is inserted only when both sides have text; otherwise the
                // parts are simply concatenated. For 2 days, 3 hours and 0 minutes this gives "2
                // days and 3 hours", and the minutes space then leaves a trailing blank that Trim
                // removes on display.
                string end = (!string.IsNullOrWhiteSpace(duration) && !string.IsNullOrWhiteSpace(hours)) ?
                    duration + string.Format(" {0} {1}", container.Context.GetString(Resource.String.label_and), hours) : duration + hours;

                // For 0 days, 0 hours and 45 minutes, end is two spaces, so it counts as blank and
                // becomes "  45 minutes", which trims to "45 minutes". All zeros give an empty
                // string, so the status ends in "()".
                end = (!string.IsNullOrWhiteSpace(end) && !string.IsNullOrWhiteSpace(minutes)) ?
                    end + string.Format(" {0} {1}", container.Context.GetString(Resource.String.label_and), minutes) : end + minutes;


                #endregion

                textViewDashboardTitle.Text = dashboardTitle;

                // Each date is either the stored Hijri string or the Gregorian date formatted by
                // GetDateString with the user's default format.
                textViewStartDate.Text = user.IsHijriCalendar ? employeeAbsenceHistory.StartDateHijri :
                    CommonOperations.GetDateString(employeeAbsenceHistory.StartDate, dateOnlyFormat, false);
                textViewStatus.Text = string.Format("{0} ({1})", MelvovanApp.IsArabicLocale
                    ? employeeAbsenceHistory.AbsenceNameAR : employeeAbsenceHistory.AbsenceNameEN, end.Trim());
                textViewEndDate.Text = user.IsHijriCalendar ? employeeAbsenceHistory.EndDateHijri :
                    CommonOperations.GetDateString(employeeAbsenceHistory.EndDate, dateOnlyFormat, false);
               
            }
        }
        #endregion

        #region *** AppraisalHistory ***
        /// <summary>
        /// Fills an appraisal card with type, start and end dates, and a status line built from the
        /// status description, the rate and the rate description.
        /// </summary>
        public static void CreateAppraisalHistoryDashboard(EmployeeAppraisalHistory employeeAppraisalHistory,
            ViewGroup container, string dashboardTitle)
        {
            LinearLayout layoutWrapper = container.FindViewById<LinearLayout>(
                Resource.Id.appraisal_history_dashboard_layout_wrapper);
            if (employeeAppraisalHistory != null)
            {
                #region "   header label values   "

                User user = CachedDataObjects.User;
                string dateOnlyFormat = user.DefaultDateFormat;

                TextView textViewDashboardTitle = container.FindViewById<TextView>(
                    Resource.Id.appraisal_history_dashboard_text_title);
                TextView textViewType = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.appraisal_history_dashboard_text_type);
                TextView textViewStartDate = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.appraisal_history_dashboard_text_start_date);
                TextView textViewStatus = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.appraisal_history_dashboard_text_status);
                TextView textViewEndDate = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.appraisal_history_dashboard_text_end_date);

                string statusDescription = MelvovanApp.IsArabicLocale
                    ? employeeAppraisalHistory.StatusDescriptionAR : employeeAppraisalHistory.StatusDescriptionEN;
                // The rate and its description appear only when they are not blank, each with its
                // own separator. Status "Completed", rate "4" and description "Exceeds" read
                // "Completed - 4 (Exceeds)", while with both blank the line reads just
                // "Completed".
                string rateDescription = !string.IsNullOrWhiteSpace(employeeAppraisalHistory.AppraisalRate) ?
                    string.Format(" - {0}", employeeAppraisalHistory.AppraisalRate) : "";
                string appraisalDescription = MelvovanApp.IsArabicLocale
                    ? employeeAppraisalHistory.AppraisalRateDescriptionAR : employeeAppraisalHistory.AppraisalRateDescriptionEN;
                #endregion

                textViewDashboardTitle.Text = dashboardTitle;
                appraisalDescription = !string.IsNullOrWhiteSpace(appraisalDescription) ?
                    string.Format(" ({0})", appraisalDescription) : "";
                textViewType.Text = MelvovanApp.IsArabicLocale
                ? employeeAppraisalHistory.TypeAR : employeeAppraisalHistory.TypeEN;
                textViewStartDate.Text = user.IsHijriCalendar
                    ? employeeAppraisalHistory.AppraisalStartDateHijri :
                    CommonOperations.GetDateString(employeeAppraisalHistory.AppraisalStartDate, dateOnlyFormat, false);
                textViewStatus.Text = statusDescription + rateDescription + appraisalDescription;
                textViewEndDate.Text = user.IsHijriCalendar
                ? employeeAppraisalHistory.AppraisalEndDateHijri :
                    CommonOperations.GetDateString(employeeAppraisalHistory.AppraisalEndDate, dateOnlyFormat, false);
            }
        }
        #endregion

        #region *** TrainingHistory ***
        /// <summary>
        /// Fills a training card with class name, dates, status, location and duration, with the
        /// text fields in the current locale's language.
        /// </summary>
        public static void CreateTrainingHistoryDashboard(EmployeeTrainingHistory employeeTrainingHistory,
            ViewGroup container, string dashboardTitle)
        {
            LinearLayout layoutWrapper = container.FindViewById<LinearLayout>(
                Resource.Id.training_history_dashboard_layout_wrapper);
            if (employeeTrainingHistory != null)
            {
                #region "   header label values   "

                User user = CachedDataObjects.User;
                string dateOnlyFormat = user.DefaultDateFormat;

                TextView textViewDashboardTitle = container.FindViewById<TextView>(
                    Resource.Id.training_history_dashboard_text_title);
                // The class name is looked up in the container, while the other fields are found
                // inside the wrapper.
                TextView textViewClassName = container.FindViewById<TextView>(
                    Resource.Id.training_history_dashboard_text_class_name);
                TextView textViewStartDate = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.training_history_dashboard_text_start_date);
                TextView textViewStatus = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.training_history_dashboard_text_status);
                TextView textViewEndDate = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.training_history_dashboard_text_end_date);
                TextView textViewLocationName = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.training_history_dashboard_text_location_name);
                TextView textViewDuration = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.training_history_dashboard_text_duration);
                #endregion

                textViewDashboardTitle.Text = dashboardTitle;
                textViewClassName.Text = MelvovanApp.IsArabicLocale ? employeeTrainingHistory.ClassNameAR : employeeTrainingHistory.ClassNameEN;
                textViewStartDate.Text = user.IsHijriCalendar ? employeeTrainingHistory.ClassStartDateHijri :
                   CommonOperations.GetDateString(employeeTrainingHistory.ClassStartDate, dateOnlyFormat, false);
                textViewStatus.Text = MelvovanApp.IsArabicLocale ? employeeTrainingHistory.StatusDescriptionAR : employeeTrainingHistory.StatusDescriptionEN;
                textViewEndDate.Text = user.IsHijriCalendar ? employeeTrainingHistory.ClassEndDateHijri :
                    CommonOperations.GetDateString(employeeTrainingHistory.ClassEndDate, dateOnlyFormat, false);
                // The location is the training center and the city joined by a comma and a space.
                textViewLocationName.Text = MelvovanApp.IsArabicLocale ?
                    string.Format("{0}, {1}", employeeTrainingHistory.TrainingCenterNameAR, employeeTrainingHistory.CityNameAR) :
                    string.Format("{0}, {1}", employeeTrainingHistory.TrainingCenterNameEN, employeeTrainingHistory.CityNameEN);
                // The duration is a whole number with group separators followed by the unit text
                // from the data, for example 12 followed by the unit.
                textViewDuration.Text = employeeTrainingHistory.Duration.ToString("n0") + " " +
                    (MelvovanApp.IsArabicLocale ? employeeTrainingHistory.DurationUnitAR : employeeTrainingHistory.DurationUnitEN);

            }
        }
        #endregion

        #region *** BasicSalaryHistory ***
        /// <summary>
        /// Fills a basic-salary card with dates, the amount, and the change as an absolute
        /// percentage beside an arrow colored by its sign; a zero change hides both.
        /// </summary>
        public static void CreateBasicSalaryHistoryDashboard(EmployeeBasicSalaryHistory employeeBasicSalaryHistory,
            ViewGroup container, string dashboardTitle)
        {
            LinearLayout layoutWrapper = container.FindViewById<LinearLayout>(
                Resource.Id.basic_salary_dashboard_layout_wrapper);
            User user = CachedDataObjects.User;
            if (employeeBasicSalaryHistory != null)
            {
                #region "   header label values   "

                string dateOnlyFormat = user.DefaultDateFormat;
                TextView textViewDashboardTitle = container.FindViewById<TextView>(
                    Resource.Id.basic_salary_dashboard_text_title);
                TextView textViewStartDate = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.basic_salary_dashboard_text_start_date);
                TextView textViewSalary = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.basic_salary_dashboard_salary);
                TextView textViewDelta = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.basic_salary_dashboard_delta);
                ImageView imageViewDeltaArrow = layoutWrapper.FindViewById<ImageView>(
                    Resource.Id.basic_salary_dashboard_arrow_delta);
                TextView textViewEndDate = layoutWrapper.FindViewById<TextView>(
                    Resource.Id.basic_salary_dashboard_text_end_date);
                #endregion

                #region "   logic to show delta and arrow   "
                int arrowColorInt = Resource.Color.color_success;
                int arrowDrawableInt = Resource.Drawable.ic_arrow_upward;
                Android.Graphics.Color tintColor = new Android.Graphics.Color(container.Context.GetColor(arrowColorInt));
                // The sign of Delta picks the arrow: positive gives color_positive with the
                // drop-up arrow, and negative gives color_warn_alpha with the drop-down arrow.
                if (employeeBasicSalaryHistory.Delta > 0)
                {
                    arrowColorInt = Resource.Color.color_positive;
                    arrowDrawableInt = Resource.Drawable.ic_arrow_drop_up;
                }
                else if (employeeBasicSalaryHistory.Delta < 0)
                {
                    arrowColorInt = Resource.Color.color_warn_alpha;
                    arrowDrawableInt = Resource.Drawable.ic_arrow_drop_down;
                }
                // For a nonzero Delta the text shows the absolute value with two decimals and a
                // percent sign in parentheses, so -3.5 gives "(3.50%)" beside a down arrow. Both
                // views are made visible because an earlier call may have hidden them.
                if (employeeBasicSalaryHistory.Delta != 0)
                {
                    tintColor = new Android.Graphics.Color(container.Context.GetColor(arrowColorInt));
                  
                    textViewDelta.Text = string.Format("({0})", Math.Abs(employeeBasicSalaryHistory.Delta).ToString("n2") + "%");
                    textViewDelta.SetTextColor(tintColor);
                    // The arrow drawable is loaded from resources and passed through
                    // Graphics.SetDrawableTint with the tint's ARGB value before it is set on the
                    // image.
                    imageViewDeltaArrow.SetImageDrawable(Graphics.SetDrawableTint(container.Context.GetDrawable(arrowDrawableInt), tintColor.ToArgb()));
                    textViewDelta.Visibility = ViewStates.Visible;
                    imageViewDeltaArrow.Visibility = ViewStates.Visible;
                }else
                {
                    // A zero Delta hides both the text and the arrow instead of showing "(0.00%)".
                    textViewDelta.Visibility = ViewStates.Gone;
                    imageViewDeltaArrow.Visibility = ViewStates.Gone;
                }
                #endregion
             
                textViewDashboardTitle.Text = dashboardTitle;
                
                textViewStartDate.Text = user.IsHijriCalendar ? employeeBasicSalaryHistory.StartDateHijri :
                 CommonOperations.GetDateString(employeeBasicSalaryHistory.StartDate, dateOnlyFormat, false);
               
                // The amount uses n0, so 12500.75 shows as 12,501 in an English culture.
                textViewSalary.Text = employeeBasicSalaryHistory.Amount.ToString("n0");
                       

                textViewEndDate.Text = user.IsHijriCalendar ? employeeBasicSalaryHistory.EndDateHijri : 
                    CommonOperations.GetDateString(employeeBasicSalaryHistory.EndDate, dateOnlyFormat, false);

              
            }
        }
        #endregion
    }
}
