/*
 * Runs the dashboard card builders on a device session and checks what they put into the views.
 * The cases are the accrual bar chart with its locale-dependent labels and height, the two balance
 * formatters, the pay slip rings and detail rows as shares of total earnings, and the dates the
 * pay slip and absence cards show. Every build goes through OnDashboard, which inflates a new
 * dashboard layout on the device looper and returns whatever the lambda reads. The default locale
 * is restored in a finally block. The cached user is simply replaced by each test that needs one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using com.frankcalise.widgets;
using Melvovan.AndroidClient;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.AndroidClient.Identity;
using Melvovan.Models.HumanResources;
using Melvovan.Shared;
using Melvovan.Tests.Support;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Data;
using Xunit;

namespace Melvovan.Tests.Rules
{
    /// <summary>
    /// What the dashboard cards build from their entries (Helpers/Dashboard.cs and the accrual
    /// balance formatters), and the user's calendar choosing the dates they show.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class DashboardTests
    {
        /// <summary>
        /// Runs the card builder on the UI thread of a device with the app loaded, on a freshly
        /// inflated dashboard.
        /// </summary>
        private static T OnDashboard<T>(AppFixture app, Func<View, T> build)
        {
            // The inflate and the build both run inside the looper call, so the views are created
            // and filled on the thread that drives them, and the build's result comes back as the
            // return value. The layout is inflated with no parent and without attaching, so every
            // call starts from an unfilled card.
            return app.Session.Device.Looper.Invoke(() =>
            {
                View dashboard = LayoutInflater.From(app.Session.Device.Application).Inflate(Resource.Layout.fragment_employee_dashboard, null, false);
                return build(dashboard);
            });
        }

        [Fact]
        public void AccrualBalances_GiveOneBarPerBalanceInListOrder_LabelledInTheLocalesLanguage()
        {
            using (var app = new AppFixture(launch: false))
            {
                var balances = new List<EmployeeAccrualBalance>()
                {
                    new EmployeeAccrualBalance() { AccrualDescriptionEN = "Annual leave", AccrualDescriptionAR = "إجازة سنوية", AccrualValue = 21.5F },
                    new EmployeeAccrualBalance() { AccrualDescriptionEN = "Sick leave", AccrualDescriptionAR = "إجازة مرضية", AccrualValue = 30 },
                    new EmployeeAccrualBalance() { AccrualDescriptionEN = "Emergency leave", AccrualDescriptionAR = "إجازة اضطرارية", AccrualValue = 0 }
                };
                // The default Java locale is global. It is saved here and restored in finally, so
                // a failing assertion cannot leave later tests in Arabic.
                Java.Util.Locale locale = Java.Util.Locale.Default;
                try
                {
                    foreach (string language in new[] { "en", "ar" })
                    {
                        Java.Util.Locale.Default = new Java.Util.Locale(language);
                        HorizontalBarChart chart = OnDashboard(app, dashboard =>
                        {
                            var card = dashboard.FindViewById<ViewGroup>(Resource.Id.uiAccrualBalancesCardLayout);
                            Dashboard.CreateAccrualBalancesDashboard(balances, card, "Leave balances");
                            return card.FindViewById<HorizontalBarChart>(Resource.Id.accrual_balance_dashboard_chart);
                        });

                        // The chart is expected to hold exactly one data set. The x positions are
                        // the list indexes 0, 1 and 2, and the y values are the balances
                        // unchanged, including the zero one.
                        var entries = ((DataSet)chart.Data.DataSets.Single()).Values;
                        Assert.Equal(new[] { 0F, 1F, 2F }, entries.Select(e => e.GetX()));
                        Assert.Equal(balances.Select(b => b.AccrualValue), entries.Select(e => e.GetY()));
                        // Each label is read through the x-axis formatter at that entry's index,
                        // so the expected list switches between Arabic and English descriptions
                        // with the locale set for this pass.
                        Assert.Equal(language == "ar" ? balances.Select(b => b.AccrualDescriptionAR) : balances.Select(b => b.AccrualDescriptionEN),
                            entries.Select(e => chart.XAxis.ValueFormatter.GetFormattedValue(e.GetX(), chart.XAxis)));
                        var resources = app.Session.Device.Application.Resources;
                        // The minimum height is expected to be the bar count times the sum of the
                        // two dimension values, truncated to an int. With three balances that is 3
                        // × (height + other height).
                        Assert.Equal((int)(3 * (resources.GetDimension(Resource.Dimension.appraisal_rating_progress_bar_height) + resources.GetDimension(Resource.Dimension.appraisal_rating_progress_bar_height_other))), chart.MinimumHeight);
                    }
                }
                finally
                {
                    Java.Util.Locale.Default = locale;
                }
            }
        }

        [Fact]
        public void AccrualBalanceFormatters_KeepAtMostTwoDecimals_AndLeaveZeroBlank()
        {
            // Both formatters are expected to give the same text. Values are rounded to two
            // decimals with trailing zeros dropped, so 3.456 gives 3.46, 2 gives 2 and 21.5 gives
            // 21.5. Zero gives an empty string, so an empty bar carries no label.
            var axis = new AccrualBalanceAxisFormatter();
            var value = new AccrualBalanceValeFormatter();

            foreach (var pair in new[] { Tuple.Create(3.456F, "3.46"), Tuple.Create(2F, "2"), Tuple.Create(21.5F, "21.5"), Tuple.Create(0F, "") })
            {
                // The axis argument is null here, so the axis formatter must produce its text
                // without reading the axis.
                Assert.Equal(pair.Item2, axis.GetFormattedValue(pair.Item1, null));
                Assert.Equal(pair.Item2, value.GetFormattedValue(pair.Item1, new BarEntry(0, pair.Item1), 0, null));
            }
        }

        [Fact]
        public void PaySlip_RingsAndElementRowsAreSharesOfTheTotalEarnings()
        {
            using (var app = new AppFixture(launch: false))
            {
                // The card builders read the signed-in user from this cache. It is set before any
                // build so that the pay slip card has a date format to use.
                CachedDataObjects.User = new User() { EmployeeNumber = "1003", DefaultDateFormat = "dd/MM/yyyy", Token = new UserToken() };
                // Shares are taken of the total earnings of 10000. The earnings ring is
                // 10000/10000 = 1, the deduction ring 1500/10000 = 0.15 and the base salary ring
                // 8000/10000 = 0.8.
                var paySlip = new PaySlip() { PeriodNameEN = "May 2025", TotalEarnings = 10000, TotalDeduction = 1500, MonthlySalary = 8000, DatePaid = new DateTime(2025, 5, 27) };
                var details = new List<PaySlipDetails>()
                {
                    new PaySlipDetails() { ElementNameEN = "Basic salary", ClassificationName = "Earnings", Value = 8000 },
                    new PaySlipDetails() { ElementNameEN = "Social insurance", ClassificationName = "Deductions", Value = 1500 }
                };

                var card = OnDashboard(app, dashboard =>
                {
                    var paySlipCard = dashboard.FindViewById<ViewGroup>(Resource.Id.uiPaySlipCardLayout);
                    Dashboard.CreatePaySlipDashboard(paySlip, details, paySlipCard, "Last pay slip");
                    return paySlipCard;
                });

                Assert.Equal(ViewStates.Visible, card.Visibility);
                Assert.Equal("Last pay slip (May 2025)", card.FindViewById<TextView>(Resource.Id.payslip_dashboard_text_title).Text);
                Assert.Equal(1F, card.FindViewById<FitChart>(Resource.Id.payslip_dashboard_fitchart_earnings).Values.Single().Value);
                Assert.Equal(0.15F, card.FindViewById<FitChart>(Resource.Id.payslip_dashboard_fitchart_deduction).Values.Single().Value);
                Assert.Equal(0.8F, card.FindViewById<FitChart>(Resource.Id.payslip_dashboard_fitchart_base_salary).Values.Single().Value);
                // The expected text is built with the same P2 format under the current culture, so
                // the assertion does not depend on how that culture writes percentages.
                Assert.Equal(string.Format("{0:P2}", 0.15F), card.FindViewById<TextView>(Resource.Id.payslip_dashboard_text_deduction_perc).Text);

                var rows = card.FindViewById<TableLayout>(Resource.Id.payslip_dashboard_details_table);
                // There is one table row per detail, in list order. The second row is the
                // deduction, and its ring is 1500/10000 = 0.15.
                Assert.Equal(2, rows.ChildCount);
                var deductionRow = (ViewGroup)rows.GetChildAt(1);
                Assert.Equal(0.15F, deductionRow.FindViewById<FitChart>(Resource.Id.payslip_dashboard_detail_fitchart).Values.Single().Value);
                Assert.Equal("Social insurance", deductionRow.FindViewById<TextView>(Resource.Id.payslip_dashboard_detail_element).Text);

                // with no earnings every share is zero rather than a division by zero
                paySlip.TotalEarnings = 0;
                card = OnDashboard(app, dashboard =>
                {
                    var paySlipCard = dashboard.FindViewById<ViewGroup>(Resource.Id.uiPaySlipCardLayout);
                    Dashboard.CreatePaySlipDashboard(paySlip, details, paySlipCard, "Last pay slip");
                    return paySlipCard;
                });
                Assert.Equal(0F, card.FindViewById<FitChart>(Resource.Id.payslip_dashboard_fitchart_deduction).Values.Single().Value);
                Assert.Equal(0F, ((ViewGroup)card.FindViewById<TableLayout>(Resource.Id.payslip_dashboard_details_table).GetChildAt(1)).FindViewById<FitChart>(Resource.Id.payslip_dashboard_detail_fitchart).Values.Single().Value);
            }
        }

        [Fact]
        public void CardDates_AreTheServersHijriTexts_OrTheGregorianDateInTheUsersFormat()
        {
            using (var app = new AppFixture(launch: false))
            {
                // The Hijri dates arrive as plain strings and are expected to be shown unchanged.
                // The Gregorian dates are DateTime values that the cards are expected to format
                // themselves.
                var paySlip = new PaySlip() { TotalEarnings = 1, DatePaid = new DateTime(2025, 5, 27), DatePaidHijri = "29/11/1446" };
                var absence = new EmployeeAbsenceHistory() { AbsenceNameEN = "Annual leave", AbsenceDays = 5,
                    StartDate = new DateTime(2025, 3, 16), StartDateHijri = "16/09/1446", EndDate = new DateTime(2025, 3, 20), EndDateHijri = "20/09/1446" };

                foreach (bool hijri in new[] { true, false })
                {
                    // The user is replaced on each pass so the builders see that pass's calendar
                    // flag. The format yyyy-MM-dd is the one the Gregorian expectations use.
                    CachedDataObjects.User = new User() { EmployeeNumber = "1001", IsHijriCalendar = hijri, DefaultDateFormat = "yyyy-MM-dd", Token = new UserToken() };
                    var texts = OnDashboard(app, dashboard =>
                    {
                        var paySlipCard = dashboard.FindViewById<ViewGroup>(Resource.Id.uiPaySlipCardLayout);
                        var absenceCard = dashboard.FindViewById<ViewGroup>(Resource.Id.uiAbsenceHistoryCardLayout);
                        // Null details and empty titles are passed because only the three date
                        // views are read from these cards.
                        Dashboard.CreatePaySlipDashboard(paySlip, null, paySlipCard, "");
                        Dashboard.CreateAbsenceHistoryDashboard(absence, absenceCard, "");
                        return new[]
                        {
                            paySlipCard.FindViewById<TextView>(Resource.Id.payslip_dashboard_text_pay_date).Text,
                            absenceCard.FindViewById<TextView>(Resource.Id.absence_history_dashboard_text_start_date).Text,
                            absenceCard.FindViewById<TextView>(Resource.Id.absence_history_dashboard_text_end_date).Text
                        };
                    });

                    // The Hijri pass expects the server strings exactly as given. The Gregorian
                    // pass expects the DateTime values written in the user's format.
                    Assert.Equal(hijri ? new[] { "29/11/1446", "16/09/1446", "20/09/1446" } : new[] { "2025-05-27", "2025-03-16", "2025-03-20" }, texts);
                }
            }
        }
    }
}
