/*
 * Fills the header of a master-subsection subreport that the caller hands in with up to five field
 * values, then sizes the group header band to fit them. GenerateSection takes the subreport from
 * args[0] and the master report from args[2], widens the header table to the page, and clears its
 * cells. It then writes each field definition that is present, in order, into its fixed label. A
 * bookmark goes on the dummy label only when bookmarks are on and the section is not regenerating.
 * RegenerateSection sets that flag to false and runs the same path.
 */
using System;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using DevExpress.XtraPrinting;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    /// <summary>
    /// The subreport is not created here. Subreport, and so Section, stays null until
    /// GenerateSection has stored args[0].
    /// </summary>
    public class XtraMasterSubsectionReportSection : ReportSectionBase
    {
        #region Class Member Variables

        /// <summary>
        /// Replaced on each GenerateSection call; every label and band change below is made on this
        /// instance.
        /// </summary>
        XtraMasterSubsectionReport m_subreport;
        /// <summary>
        /// When true, GenerateSection leaves the dummy label's bookmark untouched.
        /// </summary>
        Boolean m_boolIsRegenerating;

        #endregion

        #region Constructors

        /// <summary>
        /// Passes everything to the base; the subreport arrives later through GenerateSection.
        /// </summary>
        public XtraMasterSubsectionReportSection(String name, String label, IReportGenerator generator)
            : base(name, label, generator)
        {
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns true on every path; a missing or mistyped argument surfaces as an exception from
        /// the casts, not as a false result.
        /// </summary>
        public override bool GenerateSection(params Object[] args)
        {
            m_subreport = (XtraMasterSubsectionReport)args[0];

            // Progress is reported with the section's label before any layout work starts.
            OnReportProgressUpdated(Label, Int32.MinValue);

            // Stretches the header table across the page with equal margins on both sides: for a
            // page width of 650 and a Left of 10, Width becomes 650 - 20 = 630.
            Subreport.xrTableSubsectionHeader.Width = XtraReportLibrary.GetPageWidth((XtraReport)args[2]) - Subreport.xrTableSubsectionHeader.Left * 2;
          
            Subreport.xrTableSubsectionHeader.Visible = true;
            // Width is cast to int and then divided as an integer, so a width of 630 gives the
            // dummy label 157.
            Int32 intDummyLabelWidth = (int)Subreport.xrTableSubsectionHeader.Width / 4;
            Subreport.xrLabelDummy.Width = intDummyLabelWidth;

            #region Clean table first
            // Blanks every cell so that text left from an earlier call with more fields cannot
            // show.
            for (Int32 i = 0; i < Subreport.xrTableSubsectionHeader.Rows.Count; i++)
            {
                XRTableRow xrRow = Subreport.xrTableSubsectionHeader.Rows[i];
                for (Int32 j = 0; j < xrRow.Cells.Count; j++)
                {
                    XRTableCell xrCell = xrRow.Cells[j];
                    xrCell.Text = String.Empty;
                }
            }
            #endregion

            #region Set Field Label Values for Subsection
            // intTop starts at the subsection label's top and grows by the height of each label
            // filled below; it ends as the base of the band height.
            int intTop = Subreport.xrLabelSubsection.Top;
            if (FieldDefinitions.Count > 0)
            {
                Subreport.xrTableSubsectionHeader.Visible = true;
                // Field 0 fills the subsection label through the "SectionHeaderCellFormat" text
                // template, given the field's form label and its value as text.
                IBindingFieldDefinition fd = (IBindingFieldDefinition)FieldDefinitions[0];
                Subreport.xrLabelSubsection.Visible = true;
                Subreport.xrLabelSubsection.Text = Syrofen.Support.Support.TextManager.Current[
                            "SectionHeaderCellFormat",
                            fd.FormLabel,
                            fd.Value.ToString()];
                intTop += Subreport.xrLabelSubsection.Height;

                // Only fields 0 and 1 add to intTop; the labels for fields 2 to 4 are filled but
                // do not change the band height.
                if (FieldDefinitions.Count > 1)
                {
                    Subreport.xrLabelLabel.Visible = true;
                    fd = (IBindingFieldDefinition)FieldDefinitions[1];
                    Subreport.xrLabelLabel.Text = fd.FormLabel;

                    Subreport.xrLabelLabel.Text = TextManager.Current[
                              "SectionHeaderCellFormat",
                              fd.FormLabel,
                              fd.Value.ToString()];
                    intTop += Subreport.xrLabelLabel.Height;
                }

                if (FieldDefinitions.Count > 2)
                {
                    Subreport.xrLabelReturnEvent.Visible = true;
                    Subreport.xrLabelReturnEvent.TextAlignment = TextAlignment.MiddleRight;
                    fd = (IBindingFieldDefinition)FieldDefinitions[2];
                    // A unitized field uses the "SectionHeaderCellFormatUnitized" template, with
                    // its display unit's label as an extra argument; other fields use the plain
                    // template.
                    if (fd is IUnitizedFieldDefinition)
                    {
                        Subreport.xrLabelReturnEvent.Text = TextManager.Current[
                           "SectionHeaderCellFormatUnitized",
                           fd.FormLabel,
                           fd.Value.ToString(),
                           ((IUnitizedFieldDefinition)fd).DisplayUnit.Label];
                    }
                    else
                    {
                        Subreport.xrLabelReturnEvent.Text = TextManager.Current[
                          "SectionHeaderCellFormat",
                          fd.FormLabel,
                          fd.Value.ToString()];
                    }
                }

                if (FieldDefinitions.Count > 3)
                {
                    Subreport.xrLabelStormEvent.Visible = true;
                    Subreport.xrLabelStormEvent.TextAlignment = TextAlignment.MiddleRight;
                    fd = (IBindingFieldDefinition)FieldDefinitions[3];
                    Subreport.xrLabelStormEvent.Text = TextManager.Current[
                          "SectionHeaderCellFormat",
                          fd.FormLabel,
                          fd.Value.ToString()];
                }

                if (FieldDefinitions.Count > 4)
                {
                    Subreport.xrLabelScenario.Visible = true;
                    // The scenario label is left-aligned, unlike the right-aligned labels for
                    // fields 2 and 3.
                    Subreport.xrLabelScenario.TextAlignment = TextAlignment.MiddleLeft;
                    fd = (IBindingFieldDefinition)FieldDefinitions[4];
                    Subreport.xrLabelScenario.Text = TextManager.Current[
                          "SectionHeaderCellFormat",
                          fd.FormLabel,
                          fd.Value.ToString()];
                }

                #region Set Bookmark
                // The bookmark text depends on the exact field count. Two fields use fields 1 and
                // 0, four add field 2 with its unit, and five add field 4 as well. Any other count
                // (1, 3 or more than 5) uses field 0's value alone.
                if (!IsRegenerating && UseBookmark)
                {
                    // Aligns the dummy label with the header table's left edge before it is shown.
                    Subreport.xrLabelDummy.Left = Subreport.xrTableSubsectionHeader.Left;
                    Subreport.xrLabelDummy.Visible = true;
                    if (FieldDefinitions.Count == 2)
                    {
                        Subreport.xrLabelDummy.Bookmark = TextManager.Current[
                            "Bookmark_LabelSection",
                            ((IBindingFieldDefinition)FieldDefinitions[1]).Value.ToString(),
                            ((IBindingFieldDefinition)FieldDefinitions[0]).Value.ToString()];
                    }
                    else if (FieldDefinitions.Count == 4)
                    {
                        string strTicks = ((IBindingFieldDefinition)FieldDefinitions[2]).Value.ToString();
                        // The unit label is appended after a space only when field 2 is unitized:
                        // a value of 12 with unit label h gives "12 h", and a plain field gives
                        // "12".
                        string strDisplayUnit = FieldDefinitions[2] is IUnitizedFieldDefinition ? " " + ((IUnitizedFieldDefinition)FieldDefinitions[2]).DisplayUnit.Label : String.Empty;
                        string strTicksWithUnits = strTicks + strDisplayUnit;
                        Subreport.xrLabelDummy.Bookmark = TextManager.Current[
                            "Bookmark",
                            ((IBindingFieldDefinition)FieldDefinitions[1]).Value.ToString(),
                            ((IBindingFieldDefinition)FieldDefinitions[0]).Value.ToString(),
                            strTicksWithUnits];
                    }
                    else if (FieldDefinitions.Count == 5)
                    {
                        // Builds the same value-plus-unit text as the four-field case, and adds
                        // field 4's value for the "Bookmark_Ext" template.
                        string strTicks = ((IBindingFieldDefinition)FieldDefinitions[2]).Value.ToString();
                        string strDisplayUnit = FieldDefinitions[2] is IUnitizedFieldDefinition ? " " + ((IUnitizedFieldDefinition)FieldDefinitions[2]).DisplayUnit.Label : String.Empty;
                        string strTicksWithUnits = strTicks + strDisplayUnit;
                        Subreport.xrLabelDummy.Bookmark = TextManager.Current[
                            "Bookmark_Ext",
                            ((IBindingFieldDefinition)FieldDefinitions[1]).Value.ToString(),
                            ((IBindingFieldDefinition)FieldDefinitions[0]).Value.ToString(),
                            strTicksWithUnits,//Tick
                            ((IBindingFieldDefinition)FieldDefinitions[4]).Value.ToString()];
                    }
                    else
                    {
                        Subreport.xrLabelDummy.Bookmark = ((IBindingFieldDefinition)FieldDefinitions[0]).Value.ToString();
                    }
                }
                #endregion
            }
            else
            {
                // With no field definitions, the header table and the rows and labels listed here
                // are hidden, and intTop stays at the subsection label's top.
                Subreport.xrTableRowSubsection.Visible = false;
                Subreport.xrTableRowLabel.Visible = false;
                Subreport.xrLabelReturnEvent.Visible = false;
                Subreport.xrLabelStormEvent.Visible = false;
                Subreport.xrTableSubsectionHeader.Visible = false;
            }
            #endregion

            #region Reset header band height
            ((DetailBand)Subreport.Bands[BandKind.Detail]).RepeatCountOnEmptyDataSource = 1;
            // The line above makes the detail band print once even when its data source is empty.
            // The group header height is intTop plus 15: a top of 0 with two 25-high labels gives
            // 65.
            Subreport.Bands[BandKind.GroupHeader].Height = intTop += 15;
            #endregion

            return true;
        }

       
        /// <summary>
        /// Clears the regenerating flag, so the bookmark step runs again, then repeats the full
        /// generation with the same arguments.
        /// </summary>
        public override bool RegenerateSection(params Object[] args)
        {
            IsRegenerating = false;
            return GenerateSection(args);
        }

        #endregion

        #region Protected Methods


        #endregion

        #region Private Methods


        #endregion

        #region Properties
        /// <summary>
        /// Returns the subreport passed to the last GenerateSection call, or null before the first
        /// call.
        /// </summary>
        public override Object Section
        {
            get
            {
                return Subreport;
            }
        }

        /// <summary>
        /// Reports the section as valid without checking anything.
        /// </summary>
        public override Boolean IsValid
        {
            get
            {
                return true;
            }
        }

        protected XtraMasterSubsectionReport Subreport
        {
            get
            {
                return m_subreport;
            }
        }

        private Boolean IsRegenerating
        {
            get
            {
                return m_boolIsRegenerating;
            }

            set
            {
                m_boolIsRegenerating = value;
            }
        }

        #endregion

        #region Events
        #endregion

        #region Nested Classes
        #endregion
    }
}
