/*
 * Groups a set of objectives under one objective name and ObjectiveUomCode, together with the
 * legend entries shown alongside them.
 */
using Melvovan.Models.PerformanceManagement.ViewModels;
using System;
using System.Collections.Generic;

[Serializable]
public class ObjectiveGroupViewModel
{
    public string ObjectiveName { get; set; }
    public string ObjectiveUomCode { get; set; }
    public IEnumerable<LegendViewModel> Legend { get; set; }
    public IEnumerable<ObjectiveViewModel> Objectives { get; set; }
}
