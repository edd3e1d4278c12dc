/*
 * Builds report sections for the solver's printed output. Construction takes a new report builder
 * from the current engine's data reader. Each StartSection call reads the engine's current print
 * header, calculation type and storm settings to choose a parenthetical label, then adds one
 * section to that builder. The print header's suffix is cleared after every call, so direction
 * information applies only to the section being started.
 */
#region Dependencies

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Calculations.HHSolver.Output.Common
{
    public class ReportBuilderOutput : HHOutputElementBase
    {
        #region Construction

        public ReportBuilderOutput(object uid, int id) : 
            base(DataType.REPORT_BUILDER_OUTPUT, uid, (int)ModelingElementType.ReportFilter, (int)NetworkObjectType.ReportBuilder, id)
        {
            // Engine.Current and its DataReader must be available when this element is
            // constructed.
            ReportBuilder = Engine.Current.DataReader.NewReportBuilder();
        }

        #endregion

        #region Methods

        public void StartSection(IDataHeader header)
        {
            // The form type name is upper-cased so it can be matched against the upper-case tag
            // literals below.
            string tag = header.FormType.ToString().ToUpperInvariant();
            string label = header.Label;
            string subLabel = header.Sublabel;
            if (string.IsNullOrEmpty(subLabel))
                subLabel = string.Empty;

            string _parenLabel = null;

            // fNum stays 0 for ordinary sections. It becomes -1 only for the five tags listed
            // below in Modified Rational runs, and those tags then take an empty parenthetical
            // label.
            int fNum = 0;
            switch (Engine.Current.CurrentCalculationType)
            {
                case CalculationType.RatModAllCatchments:
                case CalculationType.RatModCatchment:
                    
                    fNum = -1;

                    switch (tag.Trim().ToUpperInvariant())
                    {
                        case "FRMRNFTBL":
                        case "FRMHYDSCSEQU":
                        case "FRMHYDSBHEQU":
                        case "RATMODGRAND":
                        case "NETMASTERNODE":
                            _parenLabel = string.Empty;
                            break;

                        default:
                            // Other forms in a Modified Rational run are labelled by storm. A
                            // StormFreq of "10" gives "Event: 10 yr", while "10YR" is left as
                            // "Event: 10YR" because it already contains YR. With no StormFreq, the
                            // storm tag is used instead.
                            fNum = 0;
                            //if we are not on a plan option, construct the appropriate parenthetical label
                            if (!string.IsNullOrEmpty(Engine.Current.ppk.StormFreq) && Engine.Current.ppk.StormFreq.Length > 0)
                            {
                                _parenLabel = "Event: " + Engine.Current.ppk.StormFreq.Trim();
                                if (!_parenLabel.ToUpperInvariant().Contains("YR"))
                                    _parenLabel += " yr";
                            }
                            else
                            {
                                _parenLabel = "Storm: " + Engine.Current.ppk.StormTag.Trim();
                            }
                            break;
                    }
                    break;

                // RENDATIA runs keep fNum at 0 and a null label, so only the tag may change here.
                case CalculationType.RENDATIAComputation:
                    string t = tag.Trim().ToUpperInvariant();
                    switch (t)
                    {
                        case "FRMTBLTIME":          //labels for RENDATIA report
                            // In RENDATIA runs this form is sent as the second time table, and the
                            // print header's form type is changed to Section.
                            tag = "FRMTBLTIME2";         //"RENDATIA details (physical pipe..."
                            ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.Section);
                            break;
                    }
                    break;

                // As with RENDATIA runs, other calculation types leave the label null, which sends
                // the code below to the storm-frequency choice.
                default:
                    _parenLabel = null;
                    break;
            }

            // Sections are added only when the engine computes a network and the form is not
            // WARNMSG. The suffix reset at the end happens either way.
            if (Engine.Current.ComputeNetwork && tag != "WARNMSG")
            {                                
                int tagInt;

                // If the passed-in tag doesn't match 
                // one of our known tags, send in the default tag
                int secNum = ReportBuilderLibrary.GetTagSectionNum(tag, out tagInt);

                if (fNum == 0)
                {
                    // A null label here means the run was not Modified Rational. The label is then
                    // the trimmed StormFreq when that is null or empty, and otherwise the second
                    // entry of QueFreq (index 1).
                    if (_parenLabel == null)
                    {
                        if (string.IsNullOrEmpty(Engine.Current.ppk.StormFreq))
                        {
                            ReportBuilder.AddReportSection(
                                (SectionNumberType)secNum,
                                tagInt,
                                Engine.Current.PrintHead.Clone(),
                                Engine.Current.ppk.StormFreq.TrimX().Trim(),
                                GetNodeDirection(Engine.Current.PrintHead));
                        }
                        else
                        {
                            ReportBuilder.AddReportSection(
                                (SectionNumberType)secNum,
                                tagInt,
                                Engine.Current.PrintHead.Clone(),
                                Engine.Current.QueFreq[1].TrimX().Trim(),
                                GetNodeDirection(Engine.Current.PrintHead));
                        }
                    }
                    else
                    {
                        // Uses the storm or event label built above for Modified Rational forms.
                        ReportBuilder.AddReportSection(
                            (SectionNumberType)secNum,
                            tagInt,
                            Engine.Current.PrintHead.Clone(),
                            _parenLabel,
                            GetNodeDirection(Engine.Current.PrintHead));
                    }
                }
                else if (_parenLabel == null)
                {
                    ReportBuilder.AddReportSection(
                        (SectionNumberType)secNum,
                        tagInt,
                        Engine.Current.PrintHead.Clone(),
                        string.Empty,
                        GetNodeDirection(Engine.Current.PrintHead));
                }
                else
                {
                    // Reached by the five tags that set fNum to -1, whose label was set to empty.
                    ReportBuilder.AddReportSection(
                        (SectionNumberType)secNum,
                        tagInt,
                        Engine.Current.PrintHead.Clone(),
                        string.Empty,
                        GetNodeDirection(Engine.Current.PrintHead));
                }
            }

            //Reset any reaches that are reverse
            Engine.Current.PrintHead.Suffix = SuffixType.Empty;
        }

        #endregion

        #region Public Propierties
        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.ReportBuilder; }
        }
        /// <summary>
        /// Created once in the constructor and filled by StartSection calls; callers read the built
        /// report from here.
        /// </summary>
        public IReportBuilder ReportBuilder { get; private set; } 
        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the header's suffix to a node direction. Virtual is reported as OUT, and Empty or
        /// any other suffix gives NONE.
        /// </summary>
        private NodeDirection GetNodeDirection(IDataHeader header)
        {
            switch (header.Suffix)
            {
                case SuffixType.IN:
                    return NodeDirection.IN;

                case SuffixType.OUT:
                    return NodeDirection.OUT;

                case SuffixType.Both:
                    return NodeDirection.Both;
                
                case SuffixType.Virtual:
                    return NodeDirection.OUT;

                default:
                    return NodeDirection.NONE;
            }
        }

        #endregion
    }
}
