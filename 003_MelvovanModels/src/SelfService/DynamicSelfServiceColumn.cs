/*
 * Describes one configurable column of a self-service page: its page and code, EN and AR labels,
 * position, enabled, required, visible and read-only switches, input type and format, instruction
 * messages, a default value and a value set, both of which may take parameters. It holds data
 * only; the List properties are not initialised here and stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class DynamicSelfServiceColumn
    {
        public long ApplicationID { get; set; }
        public string DescriptiveFlexFieldName { get; set; }
        public string PageCode { get; set; }
        public string PageNameEN { get; set; }
        public string PageNameAR { get; set; }
        public string Code { get; set; }
        public string CodeName { get; set; }
        public string NameEN { get; set; }
        public string NameAR { get; set; }
        public int Sequence { get; set; }
        public bool Enabled { get; set; }
        public bool Required { get; set; }
        /// <summary>
        /// Visible and ReadOnly are general switches; the VisibleInSSHR and ReadOnlyInSSHR flags
        /// are stored separately, and no code here combines them.
        /// </summary>
        public bool Visible { get; set; }
        public bool VisibleInSSHREntry { get; set; }
        public bool VisibleInSSHRDisplay { get; set; }
        public bool VisibleInSSHRUpdate { get; set; }
        public bool ReadOnlyInSSHRUpdate { get; set; }
        public bool ReadOnly { get; set; }
        public int DisplaySize { get; set; }
        public InputTypeConstants InputType { get; set; }
        public string ValueFormat { get; set; }
        public bool IsSelectionColumn { get; set; }
        public string InstructionMessageApp { get; set; }
        public string InstructionMessage { get; set; }
        public string DefaultInstructionMessageApp { get; set; }
        public string DefaultInstructionMessageCreate { get; set; }
        public string DefaultInstructionMessageUpdate { get; set; }
        public string DefaultInstructionMessageDelete { get; set; }
        public bool IsContext { get; set; }
        public string DefaultValueType { get; set; }
        public string DefaultValue { get; set; }
        /// <summary>
        /// Each parameter list has a separate count property, and nothing here keeps the count
        /// equal to the list's size.
        /// </summary>
        public List<DynamicSelfServiceParameter> DefaultValueParameters { get; set; }
        public int DefaultValueQueryParametersCount { get; set; }
        public long FlexValueSetID { get; set; }
        public string FlexValueSetCode { get; set; }
        public string FlexValueSetName { get; set; }
        public string FlexValueSetDataType { get; set; }
        public string FlexValueSetListType { get; set; }
        public int FlexValueSetMaxSize { get; set; }
        public string FlexValueSetValidationType { get; set; }
        public List<DynamicSelfServiceParameter> FlexValueSetParameters { get; set; }
        public int FlexValueSetQueryParametersCount { get; set; }        
        /// <summary>
        /// Two lists of strings; no check here links their entries to other columns.
        /// </summary>
        public List<string> AffectsDefaultValuesOf { get; set; }
        public List<string> AffectsFlexValueSetOf { get; set; }
    }
}
