/*
 * Builds a details report section for one element from a list of field definitions supplied by the
 * caller. The constructor stores the title, the definitions and the element ID. The
 * InitializeSectionItemsImpl override later walks those definitions and adds one section item per
 * usable field, each tied to the stored element ID. Result fields are kept only if they have
 * results for the section's ScenarioID.
 */
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Domain;

namespace Syrofen.Reporting.Report_Sections.Details {
	#region	C L A S S	 D E F I N I T I O N ---------------------------

    /// <summary>
    /// Overview of class ElementDetailsSection.
    /// </summary>
    public class ElementDetailsSection : DetailsReportSectionBase {

		#region	M E M B E R S -------------------------------------------

        #endregion	M E M B E R S ---------------------------------------

		#region	P R O P E R T I E S ---------------------------------

        /// <summary>
        /// Report Definition Section Title
        /// </summary>
        /// 
        public override string SectionTitle {
            // Returns the title passed to the constructor unchanged, with no text lookup.
            get { return m_sectionTitle; }
		}

		/// <summary>
		/// Set once in the constructor. A null list makes InitializeSectionItemsImpl throw when it
		/// reads Count.
		/// </summary>
		private IList<IDomainFieldDefinition> FieldDefinitions { get; set; }
        private int ElementID { get; set; }
        private string m_sectionTitle;

		#endregion	P R O P E R T I E S ---------------------------------

		#region	P U B L I C		M E T H O D S ------------------------------


		#endregion	P U B L I C		M E T H O D S --------------------------

		#region	P R I V A T E	M E T H O D S ------------------------------

        /// <summary>
        /// Initialize the report section items using the list of
        /// data field definitions.
        /// </summary>
        protected override void InitializeSectionItemsImpl() {
            // Walks the definitions in list order, so section items appear in that order. Example:
            // [domain A, result B without results for the scenario, result C with results] yields
            // items A then C.
            for( int i = 0; i < FieldDefinitions.Count; i++ ) {
                // The as cast yields null for a null entry or any other definition type, and that
                // entry then falls through to the result check. Entries matching neither type are
                // skipped.
                DomainFieldDefinition def = FieldDefinitions[i] as DomainFieldDefinition;
                if( def != null ) {
                    // Attribute fields are added without any scenario check.
                    IField dataField = def.GetAttribute();
                    AddSectionItem( dataField, ElementID );
                }
                else if( (FieldDefinitions[i] as ResultFieldDefinitionBase) != null) {
                    IResultField resultField = (FieldDefinitions[i] as ResultFieldDefinitionBase).GetResultField();
                    // Skips a null result field, or one with no results for ScenarioID.
                    if ( resultField != null && resultField.HasResults( ScenarioID ) ) {
                        AddSectionItem( resultField, ElementID );
                    }
                }
            }
        }

		#endregion	P R I V A T E	M E T H O D S --------------------------

		# region	I N H E R I T E D	M E M B E R S ----------------------


		#endregion	I N H E R I T E D	M E M B E R S ---

		#region	C O N S T R U C T O R S -------------------------------

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// 
        public ElementDetailsSection(
                IDomainProject                  domainProject,
                int                             scenarioID,
                SectionType                     sectionType,
                string                          sectionTitle,
                IList<IDomainFieldDefinition>   fieldDefinitions,
                int                             elementID  )
                : base( domainProject, scenarioID, SectionType.CalculatedResultsSummary ) {

            // Stores the list reference as given. It is read only when the section items are
            // initialized, so it must be filled by then.
            FieldDefinitions = fieldDefinitions;
            m_sectionTitle = sectionTitle;
            ElementID = elementID;
        }

		#endregion	C O N S T R U C T O R S -----------------------


	}		// End ElementDetailsSection class --------------------

	#endregion	C L A S S	 D E F I N I T I O N ------------------------


}		// End namespace
