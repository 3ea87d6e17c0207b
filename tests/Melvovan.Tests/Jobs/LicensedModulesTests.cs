/*
 * Checks the two licence-gated modules end to end through AppFixture, which signs a user in,
 * drives taps and returns the current screen as text. The first test confirms that Home offers
 * neither module when none is granted. The other tests start PerformanceManagementActivity and
 * ConcurrentOutputActivity directly by name. They rebuild the expected chart, list and dialog text
 * from the fixture's server data in app.State, and compare it with the screen dump and with the
 * colours of the chart and legend views. Each test owns its own fixture, disposed by its using
 * block, and the shared xUnit collection keeps these tests from running in parallel with others in
 * that collection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Melvovan.AndroidClient;
using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidHost;
using Melvovan.Server;
using Melvovan.Tests.Support;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Data;
using Xunit;

namespace Melvovan.Tests.Jobs
{
    /// <summary>
    /// The modules that only the licence shows: Home keeps them hidden while the licence grants
    /// none, so their screens are started directly after signing in.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class LicensedModulesTests
    {
        [Fact]
        public void Home_KeepsBothModulesHidden_WhenTheLicenceGrantsNone()
        {
            using (var app = new AppFixture())
            {
                // SignIn returns the screen dump shown after signing in, which is expected to be
                // Home.
                string screen = app.SignIn("noura", "Noura@123");

                // Trim drops leading whitespace so the check sees the dump's header line first.
                Assert.StartsWith("== HomeActivity ==", screen.Trim());
                // The client's cache of licensed modules is empty after this sign-in, which is the
                // precondition for the hidden entries checked next.
                Assert.Empty(CachedDataObjects.ClientModules);
                Assert.DoesNotContain("sidemenu_melvovan_module_", screen);
                // Menu throws HostException for an id the drawer lacks, so both module ids must
                // fail this way.
                Assert.Throws<HostException>(() => app.Menu("sidemenu_melvovan_module_performancemanagement"));
                Assert.Throws<HostException>(() => app.Menu("sidemenu_melvovan_module_developmentcenter"));
            }
        }

        [Fact]
        public void MyPerformance_ShowsTheChartsAndObjectives_AndAnObjectiveOpensItsMeasurement()
        {
            using (var app = new AppFixture())
            {
                // Employee 1003 is the account signed in below, so its objectives and appraisal
                // history define every expected value.
                EmployeeRecord sara = app.State.FindEmployee("1003");
                var levels = app.State.Data.PerformanceLevels;
                // Only statuses used by at least one objective are kept, in the order of the
                // status table. That order is the expected order of the pie's slices, its colours
                // and the legend rows.
                var statuses = app.State.Data.ObjectiveStatuses.Where(s => sara.Objectives.Any(o => o.StatusFlagCode == s.Code)).ToList();
                app.SignIn("sara", "Sara@123");
                app.Start("PerformanceManagementActivity");
                app.Wait();
                string screen = app.Screen();

                // Each point is "year:level", with the history sorted by year and the level being
                // the 1-based position of the rate code in PerformanceLevels. For example, a 2023
                // record rated at the third level gives "2023:3", and a rate missing from the
                // table gives FindIndex -1, so 0.
                string history = string.Join(", ", sara.AppraisalHistory.OrderBy(r => r.Year).Select(r => r.Year + ":" + (levels.FindIndex(l => l.Code == r.Rate) + 1)));
                Assert.Contains("uiMyAppraisalHistoryChart LineChart set \"\" [" + history + "]", screen);
                // Each slice is labelled "status: count" and valued by the same count, so a status
                // held by two objectives yields "\"Name: 2\"=2".
                string slices = string.Join(", ", statuses.Select(s => "\"" + s.NameEN + ": " + Count(sara.Objectives, s.Code) + "\"=" + Count(sara.Objectives, s.Code)));
                // The pie's centre text is the total number of objectives, not the number of
                // statuses.
                Assert.Contains("uiMyObjectivesStatusChart PieChart center=\"" + sara.Objectives.Count + " Objectives\" set \"\" [" + slices + "]", screen);
                foreach (var objective in sara.Objectives)
                {
                    Assert.Contains("uiObjectiveName TextView \"" + objective.Name + "\"", screen);
                }

                // The slices and the legend take each status's own colour.
                var activity = app.Session.Device.Activities.Top;
                // The activity in front is read directly, view by view, for the colours of the pie
                // and its legend.
                var pie = activity.FindViewById<PieChart>(Resource.Id.uiMyObjectivesStatusChart);
                var legend = activity.FindViewById<LinearLayout>(Resource.Id.uiMyObjectivesStatusChartLegend);
                // Status colours are parsed from their colour strings into ARGB ints, the same
                // form that both the data set and Bullet return.
                var colours = statuses.Select(s => Color.ParseColor(s.Color).ToArgb()).ToList();
                // The pie has one data set, and its Colors list must match the status order one to
                // one.
                Assert.Equal(colours, ((BaseDataSet)pie.Data.DataSets[0]).Colors);
                // Legend rows are read in child order, each through the background colour of its
                // uiColorView bullet.
                Assert.Equal(colours, Enumerable.Range(0, legend.ChildCount).Select(i => Bullet(legend.GetChildAt(i).FindViewById<TextView>(Resource.Id.uiColorView))));

                // The first list row is expected to be this first objective, whose values the
                // measurement screen must show.
                var first = sara.Objectives[0];
                // Row 0 is tapped before the uiObjectiveMeasure view inside it, and Wait comes
                // before the screen is read.
                app.Click("uiMyObjectivesItemsList", 0);
                app.Click("uiMyObjectivesItemsList", 0, "uiObjectiveMeasure");
                app.Wait();
                screen = app.Screen();

                Assert.StartsWith("== ObjectiveMeasurementStyle ==", screen.Trim());
                Assert.Contains("objectiveMeasurementStyleToolbar Toolbar \"" + first.Name + "\"", screen);
                // Target and actual values are shown with a percent sign appended.
                Assert.Contains("targetValue TextView \"" + first.TargetValue + "%\"", screen);
                Assert.Contains("actualValue TextView \"" + first.ActualValue + "%\"", screen);
                Assert.Contains("startDate TextView \"" + first.StartDate.ToString("dd/MM/yyyy") + "\"", screen);
                // TargetDate is nullable, and .Value throws if the first objective has none, so
                // the test needs one.
                Assert.Contains("targetDate TextView \"" + first.TargetDate.Value.ToString("dd/MM/yyyy") + "\"", screen);
            }
        }

        [Fact]
        public void MyTeamPerformance_ShowsTheTeamsChartsAndObjectives_AndAnEntryOpensItsStatus()
        {
            using (var app = new AppFixture())
            {
                // Employee 1002 is the account signed in below, and Subordinates gives the team
                // whose records supply every expected value.
                EmployeeRecord noura = app.State.FindEmployee("1002");
                var team = app.State.Subordinates(noura);
                var objectives = team.SelectMany(e => e.Objectives).ToList();
                // A level is kept only if some team appraisal uses it, in PerformanceLevels order,
                // which gives one bar set and one legend row per kept level.
                var rated = app.State.Data.PerformanceLevels.Where(l => team.Any(e => e.AppraisalHistory.Any(r => r.Rate == l.Code))).ToList();
                app.SignIn("noura", "Noura@123");
                app.Start("PerformanceManagementActivity");
                // Tab 1 is the second tab of the performance screen, the team view.
                app.Click("uiEmployeePerformanceManagementTabLayout", 1);
                app.Wait();
                string screen = app.Screen();

                // The distinct appraisal years, in ascending order, are the bar groups along the x
                // axis.
                var years = team.SelectMany(e => e.AppraisalHistory).Select(r => r.Year).Distinct().OrderBy(y => y).ToList();
                foreach (var level in rated)
                {
                    // For each year the pattern accepts any x position ("[0-9.]+") but fixes the
                    // number of team records of that year rated at this level. For example, two
                    // members rated at this level in the second year make that entry end in ":2".
                    var counts = years.Select(y => "[0-9.]+:" + team.Sum(e => e.AppraisalHistory.Count(r => r.Year == y && r.Rate == level.Code)));
                    // Assert.Matches treats the string as a regex, so the set's square brackets
                    // are escaped.
                    Assert.Matches("set \"" + level.NameEN + "\" \\[" + string.Join(", ", counts) + "\\]", screen);
                }
                // The two centre texts count the team members and all of the team's objectives
                // respectively.
                Assert.Contains("uiMyTeamAppraisalStatusChart PieChart center=\"" + team.Count + " Employees\"", screen);
                Assert.Contains("uiMyTeamObjectivesStatusChart PieChart center=\"" + objectives.Count + " Objectives\"", screen);
                // Names are deduplicated because several team members may hold objectives of the
                // same name.
                foreach (var name in objectives.Select(o => o.Name).Distinct())
                {
                    Assert.Contains("uiObjectiveName TextView \"" + name + "\"", screen);
                }

                // One bar set and one legend bullet per rating level, in that level's colour.
                var activity = app.Session.Device.Activities.Top;
                var bars = activity.FindViewById<BarChart>(Resource.Id.uiMyTeamAppraisalHistoryChart);
                var legend = activity.FindViewById<LinearLayout>(Resource.Id.uiMyTeamAppraisalHistoryChartLegend);
                var colours = rated.Select(l => Color.ParseColor(l.Color).ToArgb()).ToList();
                // Each bar set has a single colour, read set by set in order.
                Assert.Equal(colours, bars.Data.DataSets.Select(d => ((BaseDataSet)d).Color));
                Assert.Equal(colours, Enumerable.Range(0, legend.ChildCount).Select(i => Bullet(legend.GetChildAt(i).FindViewById<TextView>(Resource.Id.uiLegendItemBullet))));

                // The first group is the first objective's, and its first avatar is that objective's owner.
                var owner = team.First(e => e.Objectives.Count > 0);
                var entry = owner.Objectives[0];
                // Tapping the first row opens a dialog over the performance screen for that entry.
                app.Click("uiObjectiveTeamList", 0);
                app.Wait();
                screen = app.Screen();

                Assert.StartsWith("== AlertDialog over PerformanceManagementActivity ==", screen.Trim());
                Assert.Contains("selected_employee_name TextView \"" + owner.Profile.FullNameEN + "\"", screen);
                Assert.Contains("objective_name TextView \"" + entry.Name + "\"", screen);
                // The percent sign is appended only when the objective's unit-of-measure code is
                // "PER".
                Assert.Contains("actual_value TextView \"" + entry.ActualValue + (entry.UOMCode == "PER" ? "%" : "") + "\"", screen);
            }
        }

        [Fact]
        public void ConcurrentOutputs_ListTheEmployeesOutputs_AndAnOutputDownloadsToTheDevice()
        {
            using (var app = new AppFixture())
            {
                // Outputs are sorted by actual start date, newest first, which is the expected
                // list order; the checks below need at least two outputs.
                var outputs = app.State.FindEmployee("1003").ConcurrentOutputs.OrderByDescending(o => o.Output.ActualStartDate).ToList();
                app.SignIn("sara", "Sara@123");
                app.Start("ConcurrentOutputActivity");
                app.Wait();
                string screen = app.Screen();

                // The toolbar shows the number of records.
                Assert.Contains("uiEmployeeConcurrentOutputToolbar Toolbar \"" + outputs.Count + " records\"", screen);
                // Comparing IndexOf positions proves that the newest output is listed above the
                // second one.
                Assert.True(screen.IndexOf("\"" + outputs[0].Output.RequestNameEN + "\"") < screen.IndexOf("\"" + outputs[1].Output.RequestNameEN + "\""));
                Assert.Contains("concurrentOutputREQUEST_ID TextView \"" + outputs[1].Output.RequestID + "\"", screen);

                // Tapping the second row and confirming the dialog downloads that output.
                app.Click("uiEmployeeConcurrentOutputsItemsList", 1);
                app.Dialog("positive");
                app.Wait();

                // System.IO.Path is spelled out because Android.Graphics also declares a Path
                // type. The download lands under files/Download in the fixture's data folder,
                // named by the output's FileName.
                string file = System.IO.Path.Combine(app.DataFolder, "files", "Download", outputs[1].Output.FileName);
                // The saved file's text must equal the output content held by the server state.
                Assert.Equal(outputs[1].Content, File.ReadAllText(file));
            }
        }

        /// <summary>
        /// Counts the objectives with the given status code; the result serves as both the slice
        /// label and the slice value.
        /// </summary>
        private static int Count(List<Melvovan.Models.PerformanceManagement.ViewModels.ObjectiveViewModel> objectives, string status)
        {
            return objectives.Count(o => o.StatusFlagCode == status);
        }

        private static int Bullet(TextView bullet)
        {
            // The bullet's background must be a ShapeDrawable, whose paint colour is returned as
            // ARGB; any other drawable fails the cast.
            return ((ShapeDrawable)bullet.Background).Paint.Color.ToArgb();
        }
    }
}
