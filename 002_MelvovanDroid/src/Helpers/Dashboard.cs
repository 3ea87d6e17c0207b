/*
 * Fills pre-inflated dashboard card views with employee data. Accrual balances become a horizontal
 * bar chart, a pay slip becomes three ring charts plus a per-element table, and single absence,
 * appraisal, training and basic-salary records become text. Each public method finds its child
 * views by resource id inside the given container, so the container must already hold the matching
 * layout. Text language follows MelvovanApp.IsArabicLocale. Dates follow the cached login info: a
 * ready-made Hijri string field when IsHijriCalendar is set, otherwise the DateTime formatted by
 * Common.GetDateString with the user's default date format. Most methods change nothing when their
 * data is null; the pay slip method checks the slip and its details separately.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Data;
using Melvovan.Shared;
using Melvovan.Shared.Models;
using com.frankcalise.widgets;
using FFImageLoading.Views;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using MikePhil.Charting.Formatter;

namespace Melvovan.Droid.Helpers
{
    /// <summary>
    /// Static helpers only. The class has no fields, so each call reads everything from its
    /// arguments, CachedDataObjects.LoginInfo and MelvovanApp.IsArabicLocale.
    /// </summary>
    public class Dashboard
    {
        /// <summary>
        /// Draws one horizontal bar per accrual balance, in list order, labelled with the localized
        /// accrual description. A null list leaves the header and chart unchanged; an empty list
        /// gives a chart with no bars and a minimum height of zero.
        /// </summary>
        public static void CreateAccrualBalancesDashboard(List<EmployeeAccrualBalances> employeeAccrualBalances, ViewGroup container, string dashboardTitle)
        {
            if (employeeAccrualBalances != null)
            {
                TextView textViewHeader = container.FindViewById<TextView>(Resource.Id.dashboard_expandable_header_header_text);
                HorizontalBarChart chart = container.FindViewById<HorizontalBarChart>(Resource.Id.chart);

                // entries and labels are filled in step, so the label at index i names the bar
                // placed at x = i.
                List<BarEntry> entries = new List<BarEntry>();
                List<string> labels = new List<string>();
                int counter = 0;

                //// Holidays dashboard
                textViewHeader.Text = dashboardTitle;
                
                foreach (EmployeeAccrualBalances employeeAccrualBalance in employeeAccrualBalances)
                {
                    // The running counter is the bar's x position, which IndexAxisValueFormatter
                    // maps back to labels[counter]; for example, the third balance sits at x = 2
                    // and shows labels[2].
                    entries.Add(new BarEntry((float)counter, employeeAccrualBalance.ACCRUAL_VAL));
                    labels.Add(MelvovanApp.IsArabicLocale ? employeeAccrualBalance.ACCRUAL_AR_DESC : employeeAccrualBalance.ACCRUAL_EN_DESC);
                    counter++;
                }

                // The chart grows with the number of bars: each bar gets one row height plus one
                // title font size worth of pixels, and the product is truncated to int. For
                // example, 4 balances with dimensions of 40 px and 16 px give 4 × 56 = 224 px.
                chart.SetMinimumHeight((int)(entries.Count * (container.Resources.GetDimension(Resource.Dimension.dashboard_basic_salary_history_row_height) + container.Resources.GetDimension(Resource.Dimension.dashboard_expandable_content_title_font_size))));
                
                BarDataSet dataSet = new BarDataSet(entries, "");
                dataSet.Color = (int)Graphics.ClientPrimaryColorAlpha;
                dataSet.ValueTextColor = (int)Graphics.ClientPrimaryColor;
                dataSet.ValueTypeface = Graphics.DefaultFontNormal;
                dataSet.ValueTextSize = 12.0f;
                // Bar values and value-axis labels use the app's own accrual formatters instead of
                // the chart defaults.
                dataSet.ValueFormatter = new AccrualBalanceValeFormatter();
                chart.XAxis.SetDrawGridLines(false);
                chart.XAxis.Typeface = Graphics.DefaultFontBold;
                chart.XAxis.AxisLineColor = (int)Graphics.ClientPrimaryColor;
                chart.XAxis.AxisLineWidth = 1.0f;
                chart.XAxis.Position = XAxis.XAxisPosition.Bottom;
                // With granularity 1 set below, labels fall only on whole indices, which are
                // exactly the x positions given to the bars.
                chart.XAxis.ValueFormatter = new IndexAxisValueFormatter(labels);
                chart.XAxis.TextColor = container.Context.GetColor(Resource.Color.colorClientSecondary);
                chart.XAxis.TextSize = 12;
                chart.XAxis.Granularity = 1.0f;
                chart.XAxis.GranularityEnabled = true;

                chart.AxisRight.Typeface = Graphics.DefaultFontNormal;
                chart.AxisRight.AxisLineColor = (int)Graphics.ClientPrimaryColor;
                chart.AxisRight.GridColor = container.Context.GetColor(Resource.Color.colorClientSecondary);
                chart.AxisRight.AxisLineWidth = 1.0f;
                chart.AxisRight.TextColor = container.Context.GetColor(Resource.Color.colorClientSecondary);
                chart.AxisRight.TextSize = 12.0f;
                chart.AxisRight.AxisMinimum = 0.0f;
                chart.AxisRight.ValueFormatter = new AccrualBalanceAxisFormatter();

                // The left axis is hidden but still gets a minimum of zero, matching the right
                // axis, so both value scales begin at zero.
                chart.AxisLeft.Enabled = false;
                chart.AxisLeft.AxisMinimum = 0.0f;

                chart.Legend.Enabled = false;
                chart.Description.Enabled = false;
                chart.DoubleTapToZoomEnabled = false;
                chart.SetPinchZoom(false);

                BarData data = new BarData(dataSet);
                // Highlighting is off on the data, so tapping a bar does not mark it.
                data.HighlightEnabled = false;
                chart.Data = data;
                // The animation runs after the data is assigned and grows the bars along the value
                // axis over 1000 ms.
                chart.AnimateY(1000);
            }
        }

        /// <summary>
        /// When paySlip is non-null, fills the summary: the earnings, deductions and net pay rings
        /// with their amounts, the slip name, the payment date and the period in the header.
        /// Independently, when paySlipDetails is non-null, it rebuilds the per-element table. A
        /// null slip with non-null details still builds the table, with every percentage at zero.
        /// </summary>
        public static void CreatePaySlipDashboard(PaySlip paySlip, List<PaySlipDetails> paySlipDetails, ViewGroup container, string dashboardTitle)
        {
            if (paySlip != null)
            {
                // LoginInfo is read from the cache on every call and decides both the date format
                // and whether the Hijri date string is shown.
                LoginInfo loginInfo = CachedDataObjects.LoginInfo;
                string dateFormat = loginInfo.DefaultDateFormat;

                TextView textViewHeader = container.FindViewById<TextView>(Resource.Id.dashboard_expandable_header_header_text);
                
                FitChart fitChartEarnings = container.FindViewById<FitChart>(Resource.Id.fit_chart_earnings);
                TextView textViewEarningsPercentageValue = container.FindViewById<TextView>(Resource.Id.make_earnings_percentageValue);
                TextView textViewHeaderEarnings = container.FindViewById<TextView>(Resource.Id.make_earnings_header);
                
                FitChart fitChartDeductions = container.FindViewById<FitChart>(Resource.Id.fit_chart_deductions);
                TextView textViewDeductionsPercentageValue = container.FindViewById<TextView>(Resource.Id.make_deductions_percentageValue);
                TextView textViewHeaderDeductions = container.FindViewById<TextView>(Resource.Id.make_deductions_header);

                FitChart fitChartNetPay = container.FindViewById<FitChart>(Resource.Id.fit_chart_net_pay);
                TextView textViewNetPayPercentageValue = container.FindViewById<TextView>(Resource.Id.make_netpay_percentageValue);
                TextView textViewHeaderNetPay = container.FindViewById<TextView>(Resource.Id.make_netpay_header);

                TextView textViewPaySlipName = container.FindViewById<TextView>(Resource.Id.payslip_name);
                TextView textViewPaySlipPaymentDate = container.FindViewById<TextView>(Resource.Id.payslip_payment_date);

                // Each ring is scaled from 0 to 1, so a value is the fraction of the ring filled;
                // the values set below are ratios to total earnings, not raw amounts.
                fitChartEarnings.MinValue = 0.0f;
                fitChartEarnings.MaxValue = 1.0f;

                fitChartDeductions.MinValue = 0.0f;
                fitChartDeductions.MaxValue = 1.0f;

                fitChartNetPay.MinValue = 0.0f;
                fitChartNetPay.MaxValue = 1.0f;

                //// Pay Slip dashboard
                List<FitChartValue> earningsValues = new List<FitChartValue>();
                
                // The earnings ring is always either empty or full: 0 when TOT_EARNINGS is exactly
                // zero, otherwise 1, because earnings are the base the other two ratios divide by.
                float makeEarningatDecimal;
                if(paySlip.TOT_EARNINGS == 0.0f)
                {
                    makeEarningatDecimal = 0.0f;
                }
                else
                {
                    makeEarningatDecimal = 1.0f;
                }
                
                earningsValues.Add(new FitChartValue(makeEarningatDecimal, Graphics.ClientPrimaryColorAlpha));
                fitChartEarnings.SetValues(earningsValues);
                // The P2 format multiplies by 100 and shows two decimals, so 1 appears as 100.00
                // %; spacing and symbol placement follow the current culture.
                textViewEarningsPercentageValue.Text = string.Format("{0:P2}", makeEarningatDecimal);
                textViewHeaderEarnings.Text = string.Format("{0:n2}", paySlip.TOT_EARNINGS);
                
                List<FitChartValue> deductionsValues = new List<FitChartValue>();
                // Deductions as a share of earnings, guarded against division by zero. For
                // example, 2,500 deductions on 10,000 earnings gives 0.25, shown as 25.00 %. The
                // ratio exceeds 1 when deductions exceed earnings.
                float makeDeductionsDecimal = paySlip.TOT_EARNINGS == 0.0f ? 0.0f: paySlip.TOT_DEDUCTIONS / paySlip.TOT_EARNINGS;
                deductionsValues.Add(new FitChartValue(makeDeductionsDecimal, Graphics.ClientPrimaryColorAlpha));
                fitChartDeductions.SetValues(deductionsValues);
                textViewDeductionsPercentageValue.Text = string.Format("{0:P2}", makeDeductionsDecimal);
                textViewHeaderDeductions.Text = string.Format("{0:n2}", paySlip.TOT_DEDUCTIONS);
                
                List<FitChartValue> netpayValues = new List<FitChartValue>(); 
                // The net pay ring uses MONTHLY_SAL over TOT_EARNINGS with the same zero guard.
                // For example, 7,500 of 10,000 gives 0.75, shown as 75.00 %, while the header
                // below shows MONTHLY_SAL itself with two decimals.
                float makeNetPayDecimal = paySlip.TOT_EARNINGS == 0.0f ? 0.0f : paySlip.MONTHLY_SAL / paySlip.TOT_EARNINGS;
                netpayValues.Add(new FitChartValue(makeNetPayDecimal, Graphics.ClientPrimaryColorAlpha));
                fitChartNetPay.SetValues(netpayValues);
                textViewNetPayPercentageValue.Text = string.Format("{0:P2}", makeNetPayDecimal);
                textViewHeaderNetPay.Text = string.Format("{0:n2}", paySlip.MONTHLY_SAL);

                textViewPaySlipName.Text = paySlip.CONSOLIDATION_SET_NAME;
                // Hijri users see the ready-made DATE_PAID_H string; everyone else gets DATE_PAID
                // formatted with their default date format.
                textViewPaySlipPaymentDate.Text = loginInfo.IsHijriCalendar ? paySlip.DATE_PAID_H : Common.GetDateString(paySlip.DATE_PAID, dateFormat, false);

                // The header becomes the given title followed by the localized period name in
                // parentheses, e.g. "Pay Slip (January)".
                textViewHeader.Text = dashboardTitle + string.Format(" ({0})", MelvovanApp.IsArabicLocale ? paySlip.PERIOD_NAME_AR : paySlip.PERIOD_NAME_EN);

                // The container is made visible only in this branch, so a null slip leaves its
                // visibility as it was.
                container.Visibility = ViewStates.Visible;
            }

            // This is checked separately from paySlip, so the table is drawn even without a slip;
            // CreatePaySlipDetailsTable guards its own division for that case.
            if (paySlipDetails != null)
            {
                CreatePaySlipDetailsTable(paySlip, paySlipDetails, container);
            }
        }

        /// <summary>
        /// Rebuilds the table with one inflated row per detail element, in list order. Each row
        /// shows a ring with the element's share of total earnings, its localized name and its
        /// amount. Earnings and deduction elements use different colour pairs.
        /// </summary>
        private static void CreatePaySlipDetailsTable(PaySlip paySlip, List<PaySlipDetails> paySlipDetails, ViewGroup container)
        {
                FitChart fitChart = null;
                TextView textViewPercentageValue = null;
                TextView textViewHeader = null;
                TextView textViewFooter = null;

                Android.Graphics.Color mainColour;
                Android.Graphics.Color intensityColour;

                TableRow tableRow = null;

                TableLayout tableLayout = container.FindViewById<TableLayout>(Resource.Id.dashboard_content_table);
                // Clearing first makes repeated calls replace the rows instead of appending to
                // them.
                tableLayout.RemoveAllViews();

                foreach (PaySlipDetails paySlipDetail in paySlipDetails)
                {
                    // The name is compared in lower case, so "Earnings" or "EARNINGS" also match.
                    // Every other classification, including unknown ones, takes the deduction
                    // colours.
                    if (paySlipDetail.CLASSIFICATION_NAME.ToLower() == "earnings")
                    {
                        // The main colour paints the texts and the alpha variant fills the ring.
                        mainColour = new Android.Graphics.Color(container.Context.GetColor(Resource.Color.chartColorEarnings));
                        intensityColour = new Android.Graphics.Color(container.Context.GetColor(Resource.Color.chartColorEarningsAlpha));
                    }
                    else
                    {
                        mainColour = new Android.Graphics.Color(container.Context.GetColor(Resource.Color.chartColorDeductions));
                        intensityColour = new Android.Graphics.Color(container.Context.GetColor(Resource.Color.chartColorDeductionsAlpha));
                    }

                    // Every element, deductions included, gets a new row inflated from the
                    // earnings row layout, so both kinds share the view ids looked up below.
                    tableRow = (TableRow)ClientTheme.InflateThemedContent(container.Context, Resource.Layout.layout_dashboard_make_earnings_content, tableRow, false);

                    fitChart = tableRow.FindViewById<FitChart>(Resource.Id.fit_chart_earnings);
                    textViewPercentageValue = tableRow.FindViewById<TextView>(Resource.Id.make_earnings_percentageValue);
                    textViewHeader = tableRow.FindViewById<TextView>(Resource.Id.make_earnings_header);
                    textViewFooter = tableRow.FindViewById<TextView>(Resource.Id.dashboard_make_earnings_footer_text);

                    // Share of total earnings, zero when there is no slip or earnings are zero.
                    // For example, a 3,000 allowance on 10,000 earnings gives 0.3, shown as 30.00
                    // %.
                    float makeEarningCalculatedPercentage = paySlip == null || paySlip.TOT_EARNINGS == 0.0f ? 0.0f : paySlipDetail.VALUE / paySlip.TOT_EARNINGS;
                        
                    fitChart.MinValue = 0.0f;
                    fitChart.MaxValue = 1.0f;
                    List<FitChartValue> values = new List<FitChartValue>()
                    {
                        new FitChartValue(makeEarningCalculatedPercentage, intensityColour)
                    };

                    fitChart.SetValues(values);
                    textViewPercentageValue.SetTextColor(mainColour);
                    textViewPercentageValue.Text = string.Format("{0:P2}", makeEarningCalculatedPercentage);
                    textViewHeader.SetTextColor(mainColour);
                    textViewHeader.Text = MelvovanApp.IsArabicLocale ? paySlipDetail.ELEMENT_NAME_AR : paySlipDetail.ELEMENT_NAME_EN;
                    textViewFooter.Text = string.Format("{0:n2}", paySlipDetail.VALUE);
                    textViewFooter.SetTextColor(mainColour);

                    // Each row fills the table's width and wraps its content height.
                    tableLayout.AddView(tableRow, new TableLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
                }
        }

        /// <summary>
        /// Shows a single absence record: start and end dates, plus the localized absence name
        /// followed by a worded duration built from days, hours and minutes. A null record leaves
        /// the views unchanged.
        /// </summary>
        public static void CreateAbsenceHistoryDashboard(EmployeeAbsenceHistory employeeAbsenceHistory, ViewGroup container, string dashboardTitle)
        {
            // Uses the same dashboard_content_table id as the pay slip table, here as a
            // LinearLayout whose children hold the absence fields.
            LinearLayout linearLayout = container.FindViewById<LinearLayout>(Resource.Id.dashboard_content_table);

            if (employeeAbsenceHistory != null)
            {
                LoginInfo loginInfo = CachedDataObjects.LoginInfo;
                string dateFormat = loginInfo.DefaultDateFormat;

                TextView textViewHeader = container.FindViewById<TextView>(Resource.Id.dashboard_expandable_header_header_text);
                TextView textViewStartDateText = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_absence_history_start_date_text);

                TextView textViewAbsenceName = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_absence_history_name);

                TextView textViewEndDateText = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_absence_history_end_date_text);

                // A duration part becomes a single space when its count is not positive, so the
                // IsNullOrWhiteSpace checks below treat it as absent. Days keep up to two decimals
                // ("0.##", so 1.5 stays 1.5); hours and minutes are whole numbers with group
                // separators.
                string absenceDays = employeeAbsenceHistory.ABSENCE_DAYS > 0 ? string.Format("{0} {1}", employeeAbsenceHistory.ABSENCE_DAYS.ToString("0.##"), container.Context.GetString(Resource.String.fp_days))  : " ";
                string absenceHours = employeeAbsenceHistory.ABSENCE_HOURS > 0 ? string.Format("{0} {1}", employeeAbsenceHistory.ABSENCE_HOURS.ToString("n0"), container.Context.GetString(Resource.String.fp_hours)) : " ";
                string absenceMinutes = employeeAbsenceHistory.ABSENCE_MINUTES > 0 ? string.Format("{0} {1}", employeeAbsenceHistory.ABSENCE_MINUTES.ToString("n0"), container.Context.GetString(Resource.String.fp_minutes)) : " ";


                // Parts are joined with the localized conjunction only when both sides are
                // present; otherwise they are simply concatenated, placeholder spaces included.
                // For 2 days, 3 hours and 0 minutes this gives "2 <days> <conjunction> 3 <hours>"
                // plus a trailing space. For 0 days, 0 hours and 30 minutes it gives two leading
                // spaces and then "30 <minutes>".
                string absenceDuration = (!string.IsNullOrWhiteSpace(absenceDays) && !string.IsNullOrWhiteSpace(absenceHours)) ? absenceDays + string.Format(" {0} {1}", container.Context.GetString(Resource.String.fp_conjunction), absenceHours) : absenceDays + absenceHours;
                absenceDuration = (!string.IsNullOrWhiteSpace(absenceDuration) && !string.IsNullOrWhiteSpace(absenceMinutes)) ? absenceDuration + string.Format(" {0} {1}", container.Context.GetString(Resource.String.fp_conjunction), absenceMinutes) : absenceDuration + absenceMinutes;
                
                //Absence History dashboard
                textViewHeader.Text = dashboardTitle;
                textViewStartDateText.Text =  loginInfo.IsHijriCalendar ? employeeAbsenceHistory.DATE_START_H : Common.GetDateString(employeeAbsenceHistory.DATE_START, dateFormat, false);
                                                
                // Trim removes the placeholder spaces, so the name reads like "Annual (2 days and
                // 3 hours)". When all three counts are zero the text is just the name followed by
                // "()".
                textViewAbsenceName.Text = string.Format("{0} ({1})", 
                    MelvovanApp.IsArabicLocale ? employeeAbsenceHistory.ABSENCE_NAME_AR : employeeAbsenceHistory.ABSENCE_NAME_US,
                    absenceDuration.Trim());
                
                textViewEndDateText.Text = loginInfo.IsHijriCalendar ? employeeAbsenceHistory.DATE_END_H : Common.GetDateString(employeeAbsenceHistory.DATE_END, dateFormat, false);
            }
        }

        /// <summary>
        /// Shows a single appraisal record: localized type, start and end dates, and a rate line
        /// joining status, rate value and rate description.
        /// </summary>
        public static void CreateAppraisalHistoryDashboard(EmployeeAppraisalHistory employeeAppraisalHistory, ViewGroup container, string dashboardTitle)
        {
            LinearLayout linearLayout = container.FindViewById<LinearLayout>(Resource.Id.dashboard_content_table);

            if (employeeAppraisalHistory != null)
            {
                LoginInfo loginInfo = CachedDataObjects.LoginInfo;
                string dateFormat = loginInfo.DefaultDateFormat;

                TextView textViewHeader = container.FindViewById<TextView>(Resource.Id.dashboard_expandable_header_header_text);
                TextView textViewAppraisalType = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_appraisal_history_type);
                TextView textViewStartDate = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_appraisal_history_start_date);

                TextView textViewAppraisalRate = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_appraisal_history_rate);

                TextView textViewEndDate = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_appraisal_history_end_date);

                string rateDescription = MelvovanApp.IsArabicLocale ? employeeAppraisalHistory.STATUS_AR : employeeAppraisalHistory.STATUS_US;
                // Each optional part carries its own separator and collapses to empty when blank.
                // Status "Completed", rate "4" and description "Good" give "Completed - 4 (Good)";
                // a blank rate and description leave just "Completed".
                string rateValue = !string.IsNullOrWhiteSpace(employeeAppraisalHistory.APPRAISAL_RATE) ? string.Format(" - {0}", employeeAppraisalHistory.APPRAISAL_RATE) : "";

                string rateDesc = MelvovanApp.IsArabicLocale ? employeeAppraisalHistory.APPRAISAL_RATE_DESC_AR : employeeAppraisalHistory.APPRAISAL_RATE_DESC_US;
                rateDesc = !string.IsNullOrWhiteSpace(rateDesc) ? string.Format(" ({0})", rateDesc) : "";


                //// Appraisal History dashboard
                textViewHeader.Text = dashboardTitle;

                textViewAppraisalType.Text = MelvovanApp.IsArabicLocale ? employeeAppraisalHistory.TYPE_AR : employeeAppraisalHistory.TYPE_US;
                textViewStartDate.Text = loginInfo.IsHijriCalendar ? employeeAppraisalHistory.APPRAISAL_START_DATE_H : Common.GetDateString(employeeAppraisalHistory.APPRAISAL_START_DATE, dateFormat, false);
                                                                
                textViewAppraisalRate.Text = rateDescription + rateValue + rateDesc;

                textViewEndDate.Text = loginInfo.IsHijriCalendar ? employeeAppraisalHistory.APPRAISAL_END_DATE_H : Common.GetDateString(employeeAppraisalHistory.APPRAISAL_END_DATE, dateFormat, false);
            }
        }

        /// <summary>
        /// Shows a single training class: localized class name, status, start and end dates,
        /// training centre with city, and duration with its units.
        /// </summary>
        public static void CreateTrainingHistoryDashboard(EmployeeTrainingHistory employeeTrainingHistory, ViewGroup container, string dashboardTitle)
        {
            LinearLayout linearLayout = container.FindViewById<LinearLayout>(Resource.Id.dashboard_content_table);

            if (employeeTrainingHistory != null)
            {
                LoginInfo loginInfo = CachedDataObjects.LoginInfo;
                string dateFormat = loginInfo.DefaultDateFormat;

                TextView textViewHeader = container.FindViewById<TextView>(Resource.Id.dashboard_expandable_header_header_text);
                
                // Unlike the other fields, the class name is looked up from the container itself,
                // not from the content layout.
                TextView textViewClassName = container.FindViewById<TextView>(Resource.Id.dashboard_training_history_class_name);

                TextView textViewClassPeriod_StartDate = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_training_history_start_date_text);
                TextView textViewClassStatus = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_training_history_name);
                TextView textViewClassPeriod_EndDate = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_training_history_end_date_text);

                TextView textViewCenterCity = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_training_history_duration);

                TextView textViewClassDuration = linearLayout.FindViewById<TextView>(Resource.Id.textViewDuratioɳ);
                
                //// Training History dashboard
                textViewHeader.Text = dashboardTitle;
                textViewClassName.Text = MelvovanApp.IsArabicLocale ? employeeTrainingHistory.CLASS_NAME_AR : employeeTrainingHistory.CLASS_NAME_US;
                
                textViewClassPeriod_StartDate.Text = loginInfo.IsHijriCalendar ? employeeTrainingHistory.CLASS_START_DATE_H : Common.GetDateString(employeeTrainingHistory.CLASS_START_DATE, dateFormat, false);
                textViewClassStatus.Text = MelvovanApp.IsArabicLocale ? employeeTrainingHistory.STATUS_AR : employeeTrainingHistory.STATUS_US;
                textViewClassPeriod_EndDate.Text = loginInfo.IsHijriCalendar ? employeeTrainingHistory.CLASS_END_DATE_H : Common.GetDateString(employeeTrainingHistory.CLASS_END_DATE, dateFormat, false);

                // Centre and city come from the same language set and are joined with a comma,
                // e.g. "Centre, City".
                textViewCenterCity.Text = MelvovanApp.IsArabicLocale ? string.Format("{0}, {1}", employeeTrainingHistory.TRAINING_CENTER_AR, employeeTrainingHistory.CITY_AR) : string.Format("{0}, {1}", employeeTrainingHistory.TRAINING_CENTER_US, employeeTrainingHistory.CITY_US);
                // The duration is a whole number with group separators, followed by the localized
                // unit text.
                textViewClassDuration.Text = employeeTrainingHistory.DURATION.ToString("n0") + " " + (MelvovanApp.IsArabicLocale ? employeeTrainingHistory.DURATION_UNITS_AR : employeeTrainingHistory.DURATION_UNITS_US);                
            }
        }

        /// <summary>
        /// Shows one basic salary period: its dates, its amount, and the percentage change drawn as
        /// a coloured arrow and text.
        /// </summary>
        public static void CreateBasicSalaryHistoryDashboard(EmployeeBasicSalaryHistory employeeBasicSalaryHistory, ViewGroup container, string dashboardTitle)
        {
            LinearLayout linearLayout = container.FindViewById<LinearLayout>(Resource.Id.dashboard_content_table);
            LoginInfo loginInfo = CachedDataObjects.LoginInfo;

            if (employeeBasicSalaryHistory != null)
            {
                string dateFormat = loginInfo.DefaultDateFormat;

                TextView textViewHeader = container.FindViewById<TextView>(Resource.Id.dashboard_expandable_header_header_text);

                TextView textViewStartDate = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_basic_salary_history_from_date);
                TextView textViewBases = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_basic_salary_history_from_amount_text);
                TextView textViewPercantage = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_basic_salary_history_from_percentage_text);
                ImageViewAsync imageViewArrow = linearLayout.FindViewById<ImageViewAsync>(Resource.Id.dashboard_basic_salary_history_image);

                TextView textViewEndDate = linearLayout.FindViewById<TextView>(Resource.Id.dashboard_basic_salary_history_to);

                //// Basic Salaray History dashboard
                textViewHeader.Text = dashboardTitle;
                
                textViewStartDate.Text = loginInfo.IsHijriCalendar ? employeeBasicSalaryHistory.START_DATE_H : Common.GetDateString(employeeBasicSalaryHistory.START_DATE, dateFormat, false);
                // The amount has group separators and no decimals, e.g. 12500 shows as 12,500 in
                // an English culture.
                textViewBases.Text = employeeBasicSalaryHistory.AMOUNT.ToString("n0");

                // These defaults apply when DELTA is exactly zero: the black up arrow tinted with
                // the secondary client colour.
                int arrowColorID = Resource.Color.colorClientSecondary;
                int arrowImgResourceID = Resource.Drawable.arrow_filled_up_black;
                Android.Graphics.Color myColor = new Android.Graphics.Color(container.Context.GetColor(arrowColorID));

                // A rise shows the green up arrow and a fall the black down arrow.
                if (employeeBasicSalaryHistory.DELTA < 0.0f)
                {
                    arrowColorID = Resource.Color.colorClientTheme;
                    arrowImgResourceID = Resource.Drawable.arrow_filled_down_black;
                }
                else if (employeeBasicSalaryHistory.DELTA > 0.0f)
                {
                    arrowColorID = Resource.Color.ClientInfoButtonColor;
                    arrowImgResourceID = Resource.Drawable.arrow_filled_up_green;
                }

                // The colour resolved here from the chosen id is shared by the percentage text and
                // the arrow tint.
                myColor = new Android.Graphics.Color(container.Context.GetColor(arrowColorID));
                // Only the magnitude is printed, in parentheses with two decimals; the arrow
                // carries the direction. For example, DELTA -5.5 shows "(5.50%)" beside the down
                // arrow.
                textViewPercantage.Text = string.Format("({0})", Math.Abs(employeeBasicSalaryHistory.DELTA).ToString("n2") + "%");
                textViewPercantage.SetTextColor(myColor);

                // The drawable is tinted with the same colour through Graphics.SetDrawableTint
                // before it is set on the image view.
                imageViewArrow.SetImageDrawable(Graphics.SetDrawableTint(container.Context.GetDrawable(arrowImgResourceID), TintOption.Custom, myColor.ToArgb()));
                
                textViewEndDate.Text = loginInfo.IsHijriCalendar ? employeeBasicSalaryHistory.END_DATE_H : Common.GetDateString(employeeBasicSalaryHistory.END_DATE, dateFormat, false);
            }
        }
    }
}
