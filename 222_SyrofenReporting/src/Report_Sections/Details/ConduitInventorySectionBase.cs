/*
 * Abstract tabular report section base shared by conduit inventory sections. Its constructor
 * forwards the project and scenario ID to TabularReportSectionBase and fixes the section type to
 * ConduitInventory. The section title is resolved through TextManager.Current on every read.
 * Subclasses supply the table content.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Application;

namespace Syrofen.Reporting.Report_Sections.Details {
	#region	C L A S S	 D E F I N I T I O N ---------------------------

	/// <summary>
	/// Overview of class ConduitInventorySectionBase
	/// </summary>
	public abstract class ConduitInventorySectionBase : TabularReportSectionBase {

		#region	M E M B E R S -------------------------------------------


		#endregion	M E M B E R S ---------------------------------------

		#region	P R O P E R T I E S ---------------------------------

        public override string SectionTitle {
            // The title is looked up on every get rather than cached, so it follows whatever text
            // TextManager.Current holds at that moment. Subclasses may still override it.
            get { return TextManager.Current["hr_Section_ConduitInventory"]; }
        }

		#endregion	P R O P E R T I E S ---------------------------------

		#region	P U B L I C		M E T H O D S ------------------------------


		#endregion	P U B L I C		M E T H O D S --------------------------

		#region	P R I V A T E	M E T H O D S ------------------------------


		#endregion	P R I V A T E	M E T H O D S --------------------------

		# region	I N H E R I T E D	M E M B E R S ----------------------


		#endregion	I N H E R I T E D	M E M B E R S ---

		#region	C O N S T R U C T O R S -------------------------------

        /// <summary>
        /// Constructor.
        /// </summary>
        /// 
        public ConduitInventorySectionBase(
                IDomainProject      project,
                int                 scenarioID   )
                : base( project, scenarioID, SectionType.ConduitInventory ) {

        }

		#endregion	C O N S T R U C T O R S -----------------------


	}		// End ConduitInventorySectionBase class --------------------

	#endregion	C L A S S	 D E F I N I T I O N ------------------------


}		// End namespace
