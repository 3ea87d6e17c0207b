namespace Melvovan.AndroidClient.Helpers
{
    /// <summary>
    /// Tab positions that screens pass to each other or compare against; each value is the page
    /// index in the screen's pager.
    /// </summary>
    public static class ParametersList
    {
        /// <summary>
        /// ProfileActivity's pages: the employee's own details, then the team.
        /// </summary>
        public enum ProfileParamter { OverviewTab = 0, JobTab = 1 }

        /// <summary>
        /// HomeActivity's pages, in the order its tab adapter adds them.
        /// </summary>
        public enum HomeTab { Dashboard = 0, WorkItems = 1 }
    }
}
