using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Describes the REPORT section as rows of an element type followed by up to four element
    /// labels, each field starting empty.
    /// </summary>
    public class SWMMReportSection : SwmmInputTableSectionRegular
    {
        public const string ELEMENTTYPE                 = "ElementType";                // any
        public const string FIRSTLABEL                  = "FirstLabel";                 // Label of any conduit, node or subcatchment element (by element type)
        public const string SECONDLABEL                 = "SecondLabel";                // Label of any conduit, node or subcatchment element (by element type)
        public const string THIRDLABEL                  = "ThirdLabel";                 // Label of any conduit, node or subcatchment element (by element type)
        public const string FOURTHLABEL                 = "FourthLabel";                // Label of any conduit, node or subcatchment element (by element type)

        public const string INPUT                       = "INPUT";                      // YES/NO (default is NO)
        public const string CONTROLS                    = "CONTROLS";                   // YES/NO (default is NO)
        /// <summary>
        /// The section name comes from the shared section name constants, so the header written for
        /// this table follows that constant.
        /// </summary>
        public SWMMReportSection()
            : base(SwmmSectionNames.REPORT)
        {
        }
        /// <summary>
        /// Required for all report sections to output these in the correct order
        /// </summary>
        public static string[] LabelList = { FIRSTLABEL, SECONDLABEL, THIRDLABEL, FOURTHLABEL };

        /// <summary>
        /// Keywords written as the value after an element type; ALL and NONE stand in for an
        /// explicit list of names.
        /// </summary>
        public const string SUBCATCHMENTS               = "SUBCATCHMENTS";              // NONE/ALL/subcatchment names
        public const string NODES                       = "NODES";                      // NONE/ALL/node names
        public const string LINKS                       = "LINKS";                      // NONE/ALL/link names
        public const string ALL                         = "ALL";                        // any section

        public const string NO                          = "NO";
        public const string NONE                        = "NONE";                       // any section


        #region | Members |

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            // The label fields are added in the same order as LabelList, so the columns keep that
            // order.
            AddField(ELEMENTTYPE, string.Empty);
            AddField(FIRSTLABEL, string.Empty);
            AddField(SECONDLABEL, string.Empty);
            AddField(THIRDLABEL, string.Empty);
            AddField(FOURTHLABEL, string.Empty);
        }


        #endregion



    }
}
