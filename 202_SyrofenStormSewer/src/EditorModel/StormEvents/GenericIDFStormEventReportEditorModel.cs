/*
 * Builds a read-only report for one IDF storm event. The report has an element details section
 * with ID, label and notes, followed by table sections for the event's input collection and, when
 * a results manager is supplied, its results collection. The constructor records the element ID
 * and the collection managers and tables, and only then builds the field definitions.
 * NewReportGenerator relies on their order (three plain fields, then input, then optional results)
 * because it indexes from the end of FieldDefinitions. Each collection section is drawn from the
 * supplied table editor model when one is given, otherwise from the collection field definition
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	/// <summary>
	/// AllowNew, AllowEdit and AllowRemove all return false, so this model only feeds report output
	/// and never changes the element.
	/// </summary>
	public class GenericIDFStormEventReportEditorModel : Syrofen.Framework.Application.DomainElementEditorModelBase,
															IReportEditorModel, IReportEditorModelEx
	{
		public GenericIDFStormEventReportEditorModel(int stormEventGroupID, int elementTypeID,
                                                Syrofen.Domain.IModelingElementManager manager,
                                                Framework.Support.DomainElementEventChannel channel,
                                                Framework.Manager.NumericPresentationManager npm,
                                                Framework.Support.UndoManager undoManager,
												Syrofen.Framework.Application.IDomainProject  project,
                                                Syrofen.Domain.ICollectionFieldListManager cfmInput,
                                                Syrofen.Domain.ICollectionFieldListManager cfmResults,
												ITableEditorModel resultsTable, 
												ITableEditorModel inputTable)
            : base("GenericIDFStormEventReportEditorModel", elementTypeID, manager, npm, channel, undoManager, project)
        {
			// The collection from InitializeElementIds starts empty, so this group ID becomes the
			// single element the report describes.
			ElementIds.Add(stormEventGroupID);
            InitializePosition();
            m_cfmInput = cfmInput;
            m_cfmResults = cfmResults;
			m_resultsTable = resultsTable;
			m_inputTable = inputTable;
            // Must come after the four assignments above. InitializeFieldDefinitions returns early
            // while m_cfmInput is null, and it reads m_cfmResults to decide whether a results
            // definition is added.
            InitializeFieldDefinitions();
        }
        #region Public Members

		public IList ReportFieldDefinitions()
		{
            return FieldDefinitions;
		}

		/// <summary>
		/// Assembles sections in a fixed order: element details first, then one or two collection
		/// sections depending on whether a results manager exists. The elementId argument goes only
		/// to the generator, together with the active scenario ID.
		/// </summary>
		public Framework.Support.IReportGenerator NewReportGenerator(int elementId)
		{
			// Looks up the title text under the "ReportTitle" key, passing the localized type name
			// for ElementTypeID and the current element label.
			string sTitle = TextManager.Current["ReportTitle", TextManager.Current[Syrofen.Domain.StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)],
                      ElementLabel];

			Framework.Support.IReportGenerator rgReportGenerator = new Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(Name, sTitle,
				Manager.DomainDataSet.ScenarioManager.ActiveScenarioID, elementId);

			Framework.Support.IReportSection rsSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportSection(
                "ElementDetailsSection",
                TextManager.Current["ElementDetailsSection"], 
				rgReportGenerator);

			// These three names must match the plain fields that InitializeFieldDefinitions adds
			// first.
			rsSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
			rsSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
			rsSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
			rgReportGenerator.ReportSections.Add(rsSection);

            // A non-null results manager means InitializeFieldDefinitions appended a fifth
            // definition, so two collection sections are built from the last two list entries;
            // otherwise only the last entry is used.
            if (ResultsCollection != null)
            {
                // Results collection
                ICollectionFieldDefinition cfdReportDefinition = (ICollectionFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 2];

                Framework.Support.IReportSection rsReportSection;

                // Without a table editor model the section takes its columns from the collection
                // field definition; with one, it uses the supplied table.
                if (ResultsTable == null)
                {
                    rsReportSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
                                cfdReportDefinition.Name,
                                cfdReportDefinition.Label,
                                rgReportGenerator, cfdReportDefinition);
                }
                else
                {
                    rsReportSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(cfdReportDefinition.Name, 
                        cfdReportDefinition.Label, rgReportGenerator, ResultsTable);
                }

                ((Framework.Support.ITableReportSection)rsReportSection).UseColumnWidthInCharacters = true;
                ((Framework.Support.ITableReportSection)rsReportSection).WrapTable = true;
                ((Framework.Support.ITableReportSection)rsReportSection).UseBorders = true;
                // Each collection section is set to size columns in characters, wrap wide tables
                // and draw borders before it is added to the generator.
                rgReportGenerator.ReportSections.Add(rsReportSection);

                // Inputs collection
                cfdReportDefinition = (ICollectionFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1];

                // Makes the same table-or-definition choice for the second collection section,
                // this time checking InputTable.
                if (InputTable == null)
                {
                    rsReportSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
                        cfdReportDefinition.Name,
                        cfdReportDefinition.Label,
                        rgReportGenerator, cfdReportDefinition);
                }
                else
                {
                    rsReportSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
                        cfdReportDefinition.Name,
                        cfdReportDefinition.Label,
                        rgReportGenerator, InputTable);
                }

                ((Framework.Support.ITableReportSection)rsReportSection).UseColumnWidthInCharacters = true;
                ((Framework.Support.ITableReportSection)rsReportSection).WrapTable = true;
                ((Framework.Support.ITableReportSection)rsReportSection).UseBorders = true;
                rgReportGenerator.ReportSections.Add(rsReportSection);
            }
            else
            {
                // Inputs collection
                ICollectionFieldDefinition cfdReportDefinition = (ICollectionFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1];

                // With no results manager the list holds four definitions, so Count - 1 = 3 is the
                // input collection definition.
                Framework.Support.IReportSection rsReportSection;

                if (InputTable == null)
                {
                    rsReportSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
                        cfdReportDefinition.Name,
                        cfdReportDefinition.Label,
                        rgReportGenerator, cfdReportDefinition);
                }
                else
                {
                    rsReportSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(cfdReportDefinition.Name, 
                        cfdReportDefinition.Label, rgReportGenerator, InputTable);
                }

                ((Framework.Support.ITableReportSection)rsReportSection).UseColumnWidthInCharacters = true;
                ((Framework.Support.ITableReportSection)rsReportSection).WrapTable = true;
                ((Framework.Support.ITableReportSection)rsReportSection).UseBorders = true;
                rgReportGenerator.ReportSections.Add(rsReportSection);
            }

            // The generator holds two sections when there are no results and three when there are.
            return rgReportGenerator;
		}

		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return false;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		public string ReportTypeKey
		{
			get
			{
				return Name;
			}
		}

		public string ElementLabel
		{
			get
			{
				// Reads the current value of the "Label" binding field as a string; the report
				// title uses it too.
				return (string)BindingFieldDefinitionNamed("Label").Value;
			}
		}

		/// <summary>
		/// Returns an empty section collection whatever ids are passed, so no per-element results
		/// sections are contributed.
		/// </summary>
		public Framework.Support.ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return new Framework.Support.ReportSectionCollection();
		}

        #endregion

        #region Private Members
        /// <summary>
        /// Starts with an empty collection; the constructor then adds the storm event group ID.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

		/// <summary>
		/// Builds definitions in the order NewReportGenerator depends on: ElementID (default 0),
		/// Label and Notes (default empty string), the input collection, then the results
		/// collection when present. Example: with both managers the list has five entries, indexes
		/// 0 to 4; without results it has four.
		/// </summary>
		protected override void InitializeFieldDefinitions()
        {
            if (m_cfmInput == null) //ET Dependent constructor forming a report with no fieldlist manager so we return.
                return;

            IField field = null;
            field = Manager.ModelingElementField("ElementID");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = Manager.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));

            field = Manager.ModelingElementField("Notes");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));

			// Inputs collection
			Syrofen.StormSewer.Support.StormEvents.GenericIDFCollectionField cfIn = new Syrofen.StormSewer.Support.StormEvents.GenericIDFCollectionField(m_cfmInput);
			// Wraps the input manager in a GenericIDFCollectionField and exposes it through a
			// definition named after that field, with GenericIDFTableEditorModel as its editor
			// type.
			CollectionDomainFieldDefinition cfdInput = new StormEventsCollectionFieldDefinition(cfIn.Name,
				typeof(Syrofen.StormSewer.EditorModel.Collections.StormEvents.GenericIDFTableEditorModel),
				this, NumericPresentationManager, cfIn, cfIn.Name);
			FieldDefinitions.Add(cfdInput);

            if (m_cfmResults != null) // Some rain event tables do not have result collections
            {
                // Results collection
                Syrofen.StormSewer.Support.StormEvents.GenericIDFCollectionField cfResult = new Syrofen.StormSewer.Support.StormEvents.GenericIDFCollectionField(m_cfmResults);
                // Built the same way as the input definition but from the results manager, and
                // appended last.
                CollectionDomainFieldDefinition cfdResults = new StormEventsCollectionFieldDefinition(cfResult.Name,
                    typeof(Syrofen.StormSewer.EditorModel.Collections.StormEvents.GenericIDFTableEditorModel),
                    this, NumericPresentationManager, cfResult, cfResult.Name);
                FieldDefinitions.Add(cfdResults);
            }
        }
        #endregion
        #region Member Variables
        /// <summary>
        /// m_cfmResults may be null; that removes both the results definition and the results
        /// section.
        /// </summary>
        private Syrofen.Domain.ICollectionFieldListManager m_cfmInput;
        private Syrofen.Domain.ICollectionFieldListManager m_cfmResults;
		/// <summary>
		/// Optional table editor models; when one is null, the matching report section falls back
		/// to the collection field definition.
		/// </summary>
		private ITableEditorModel m_resultsTable;
		private ITableEditorModel m_inputTable;
        #endregion
        #region Public Properties

        private Syrofen.Domain.ICollectionFieldListManager InputCollection
        {
            get
            {
                return m_cfmInput;
            }
        }

        private Syrofen.Domain.ICollectionFieldListManager ResultsCollection
        {
            get
            {
                return m_cfmResults;
            }
        }
		private ITableEditorModel InputTable
		{
			get
			{
				return m_inputTable;
			}
		}


		private ITableEditorModel ResultsTable
		{
			get
			{
				return m_resultsTable;
			}
		}
        #endregion
    }
}
