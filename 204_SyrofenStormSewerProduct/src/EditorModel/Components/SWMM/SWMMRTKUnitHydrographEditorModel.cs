/*
 * Edits one RTK unit hydrograph set support element. It exposes ElementID, Label, Notes and a
 * collection field whose editor type is the override-table model. It also owns two child table
 * models, each built over its own element manager on the same DomainDataSet. The default-table
 * manager receives GetElementId as a delegate, so it reads the current ElementId each time it
 * asks. The override-table manager is given ElementId as the value it has at construction.
 * NewReportGenerator discards the base sections and reports a details section followed by one
 * collection section for each table.
 */
#region using directives

using System.Collections;

using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
    public class SWMMRTKUnitHydrographEditorModel : GraphicalSupportElementEditorModelBase, 
        IReportEditorModelEx 
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the SWMMRTKUnitHydrographEditorModel class.
        /// </summary>
        public SWMMRTKUnitHydrographEditorModel(IModelingElementManager amanager,
			NumericPresentationManager anpm,
			SupportElementEventChannel achannel,
			UndoManager aundomanager,
			IApplicationModel applicationModel
			)
			: base("SWMMRTKUnitHydrographEditorModel",
				(int)SupportElementType.SWMMRTKUnitHydrographSet,
				amanager, anpm, achannel, aundomanager, applicationModel)
		{
			// Runs after the base constructor, using the Manager and NumericPresentationManager
			// that the base class has set up. The flag is set only once both table models exist.
			InitializeTableModel();
            m_boolInitialized = true;
        }
        #endregion

		#region FieldDefinitions

        /// <summary>
        /// ElementID defaults to 0. Label and Notes take their defaults from the field's IEditField
        /// DefaultValue.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // ElementID
			Syrofen.Support.Support.IField fieldTemp = null;

			fieldTemp = Manager.ModelingElementField("ElementID");
			FieldDefinitions.Add(new DomainFieldDefinition(this, fieldTemp, fieldTemp.Name, 0));

            // Label
			fieldTemp = Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this, fieldTemp, fieldTemp.Name, ((IEditField)fieldTemp).DefaultValue));

            // Notes
			fieldTemp = Manager.ModelingElementField("Notes");
			FieldDefinitions.Add(new DomainFieldDefinition(this, fieldTemp, fieldTemp.Name, (fieldTemp as IEditField).DefaultValue));

			// SWMM RTK UnitHydrograph Collection Override Table
			fieldTemp = new SWMMRTKUnitHydrographCollectionField(Manager.DomainDataSet);
			// The collection definition names the override-table model type as its editor and
			// starts from an empty collection list manager taken from the field. The
			// CollectionEventArgs carries the ApplicationModel.
			FieldDefinitions.Add(new CollectionDomainFieldDefinition(fieldTemp.Name, typeof(SWMMRTKUnitHydrographCollectionOverrideTableEditorModel), this, NumericPresentationManager, 
                fieldTemp, fieldTemp.Name, ((ICollectionField) fieldTemp).GetEmptyCollectionFieldListManager(), new CollectionEventArgs(ApplicationModel)));

        }

       #endregion

		#region Table model
        private void InitializeTableModel()
        {
            // Passing the GetElementId delegate instead of a value lets this manager follow the
            // element the editor is currently on.
            m_managerDefaultTable = new SWMMRTKUnitHydrographDefaultTableElementManager(Manager.DomainDataSet, new ElementIdDelegate(GetElementId));
            m_tableModelDefaultTable = new SWMMRTKUnitHydrographDefaultTableEditorModel(m_managerDefaultTable, NumericPresentationManager);

            // Unlike the default table, this manager receives the element id as a plain int read
            // right now.
            m_managerOverrideTable = new SWMMRTKUnitHydrographCollectionFieldListManager(Manager.DomainDataSet, ElementId);
            m_tableModelOverrideTable = new SWMMRTKUnitHydrographCollectionOverrideTableEditorModel(m_managerOverrideTable, 
                "SWMMRTKUnitHydrographCollectionOverrideTableEditorModel", NumericPresentationManager);
        }
		#endregion
		
		#region Reporting
		public override IReportGenerator NewReportGenerator(int elementId)
		{
			IReportGenerator reportGenerator = base.NewReportGenerator(elementId);

			// Clearing first means only the three sections added below appear, in this order:
			// details, default table, override table.
			reportGenerator.ReportSections.Clear();

			// Element Details Section
			IReportSection sectionDetails = 
				new XtraReportSection("ElementDetailsSection",		// Id
					TextManager.Current["ElementDetailsSection"],	// Name
					reportGenerator);
			// Names must match those used in InitializeFieldDefinitions, or FieldDefinitionNamed
			// finds nothing to add.
			sectionDetails.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
			sectionDetails.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
			sectionDetails.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
			reportGenerator.ReportSections.Add(sectionDetails);

			// Here SWMMRTKUnitHydrographDefaultTableEditorModel resolves to this class's property
			// of that name, meaning the m_tableModelDefaultTable instance, so Name and Label are
			// that model's values, not static members of the type.
			ITableReportSection sectionDefaultTable = new XtraReportCollectionSection(
                SWMMRTKUnitHydrographDefaultTableEditorModel.Name,
                SWMMRTKUnitHydrographDefaultTableEditorModel.Label,
				reportGenerator,
                SWMMRTKUnitHydrographDefaultTableEditorModel);
            sectionDefaultTable.DisplayGroupHeader = true;
			sectionDefaultTable.UseBorders = true;
			sectionDefaultTable.UseColumnWidthInCharacters = false;
            sectionDefaultTable.WrapTable = false;
			sectionDefaultTable.UseGroupHeader = true;
         // The row header column carries the short, medium and long term row labels of the default
         // table.
         sectionDefaultTable.IncludeRowHeader = true;
         reportGenerator.ReportSections.Add(sectionDefaultTable);

         // Uses the same layout settings as the default-table section, applied to the
         // override-table model through its same-named property.
         ITableReportSection sectionOverrideTable = new XtraReportCollectionSection(
             SWMMRTKUnitHydrographCollectionOverrideTableEditorModel.Name,
             SWMMRTKUnitHydrographCollectionOverrideTableEditorModel.Label,
             reportGenerator,
             SWMMRTKUnitHydrographCollectionOverrideTableEditorModel);
         sectionOverrideTable.DisplayGroupHeader = true;
         sectionOverrideTable.UseBorders = true;
         sectionOverrideTable.UseColumnWidthInCharacters = false;
         sectionOverrideTable.UseGroupHeader = true;
         sectionOverrideTable.WrapTable = false;
         sectionOverrideTable.IncludeRowHeader = true;
         reportGenerator.ReportSections.Add(sectionOverrideTable);

			return reportGenerator;
		}

		/// <summary>
		/// This element has no results section; callers receive null.
		/// </summary>
		public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return null;
		}

		/// <summary>
		/// An empty list, so no per-element report fields are contributed.
		/// </summary>
		public override IList ReportFieldDefinitions()
		{
			return new ArrayList();
		}
		#endregion

        #region Properties
        public SWMMRTKUnitHydrographDefaultTableEditorModel SWMMRTKUnitHydrographDefaultTableEditorModel
        {
            get { return m_tableModelDefaultTable; }
        }

        public SWMMRTKUnitHydrographCollectionOverrideTableEditorModel SWMMRTKUnitHydrographCollectionOverrideTableEditorModel
        {
            get{return m_tableModelOverrideTable;}
        }
        #endregion

		#region GetElementId()
        /// <summary>
        /// Serves as the ElementIdDelegate handed to the default-table manager.
        /// </summary>
        private int GetElementId()
        {
			return ElementId;
        }
		#endregion

        #region Fields
		/// <summary>
		/// Left false until InitializeTableModel has finished in the constructor.
		/// </summary>
		protected bool m_boolInitialized;

		private SWMMRTKUnitHydrographDefaultTableElementManager m_managerDefaultTable;
		private SWMMRTKUnitHydrographDefaultTableEditorModel m_tableModelDefaultTable;

		private SWMMRTKUnitHydrographCollectionFieldListManager m_managerOverrideTable;
        private SWMMRTKUnitHydrographCollectionOverrideTableEditorModel m_tableModelOverrideTable;
		#endregion
    }
}
