/*
 * Builds a read-only report model over a set of element IDs, which are sorted ascending when the
 * model is created. NewReport makes one report generator per element. Each generator holds an
 * element details section with ID and label, and an InflowList table section. While it builds,
 * NewReport steps Position to each row and ties the inflow list definition to that row through
 * ParentPosition. The same three fields are also set up as the model's field definitions, which
 * ReportFieldDefinitions returns.
 */
namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
	using System;
	using System.Collections;
	using System.Globalization;
	using Syrofen.Support.Support;
	using Syrofen.Support.Library;
	using Syrofen.Framework.Support;
	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Windows.Forms.XtraReports.Support;
	using Syrofen.StormSewer.EditorModel.Collections;

	public class InflowControlCenterReportEditorModel : DomainElementEditorModelBase, 
		IControlCenterReportEditorModel
	{
		public InflowControlCenterReportEditorModel(HmIDCollection ids, int elementTypeID,
			IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, IDomainProject project)
			:base("InflowControlCenterReportEditorModel", elementTypeID,
			manager, npm, channel, undoManager, project)
		{
			// IDs are sorted before InitializePosition, so row i is the i-th smallest ID.
			ElementIds = ids;
			ElementIds.Sort();
			InitializePosition();
		}

		#region IControlCenterReportEditorModel Members
		public IList ReportFieldDefinitions()
		{
			return FieldDefinitions;
		}

		public ReportGeneratorCollection NewReport()
		{
			ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection(ElementIds.Count);
			// The title is the element type's display name placed in the ICC_ReportTitle text.
			reportGenerators.Label =
				TextManager.Current["ICC_ReportTitle", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(
				ElementTypeID)]];			
			
			for (int i = 0; i < ElementIds.Count; i++)
			{
				int elementId = ElementIds[i];
				// Position follows the loop, so members that read the current row, such as
				// ElementLabel, see element i.
				Position = i;
				IReportGenerator reportGenerator = new XtraReportGenerator("InflowControlCenter" + 
					i.ToString(CultureInfo.InvariantCulture), string.Empty, 0, elementId);

				IReportSection topElementDetailsSection = new XtraReportSection("ElementDetailsSection",
					TextManager.Current["ElementDetailsSection"], 
					reportGenerator);

				topElementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
				topElementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
				// The details section does not follow the model's position.
				topElementDetailsSection.UsePosition = false;
				topElementDetailsSection.SupportsRegeneration = true;
				reportGenerator.ReportSections.Add(topElementDetailsSection);

				// => 'InflowList' ..
				IField FieldInflowList = ((IDomainElementManager)Manager).DomainElementField("InflowList", "InfiltrationAndInflow");
				InflowListCollectionFieldDefinition cfdInflowList = new InflowListCollectionFieldDefinition(
					FieldInflowList.Name, typeof(InflowListCollectionTableEditorModel), 
					this, NumericPresentationManager, FieldInflowList, FieldInflowList.Name, 
					new CollectionEventArgs(Project.ProjectManager.ApplicationModel));
				// Ties the inflow list of this generator to row i.
				cfdInflowList.ParentPosition = i;

				ITableReportSection tableSection =
					new XtraReportEnumeratedCollectionSection("InflowList",
					TextManager.Current["InflowList"], reportGenerator, 
					cfdInflowList);

				tableSection.AddPageBreak = false;
				tableSection.DisplayGroupHeader = true;
				tableSection.UseBorders = false;
				tableSection.UseColumnWidthInCharacters = true;
				tableSection.UseGroupHeader = true;
				tableSection.WrapTable = false;
				tableSection.UsePosition = false;
				tableSection.SupportsRegeneration = true;

				reportGenerator.ReportSections.Add(tableSection);

				// Done.
				reportGenerators.Add(reportGenerator);
			}

			return reportGenerators;
		}

		public override bool AllowNew
		{
			get {return false;}
		}

		public override bool AllowEdit
		{
			get { return false; }
		}

		public override bool AllowRemove
		{
			get{return false;}
		}

		#endregion

		#region IReportable Members
		public string ReportTypeKey
		{
			get{return Name;}
		}

		public string ElementLabel
		{
			get
			{
				IField FieldLabel = Manager.ModelingElementField("Label");
				// Reads the label of whichever element is at the current Position.
				return (string)FieldLabel.GetValue(ElementIdAt(Position));
			}
		}
		#endregion

		protected override void InitializeElementIds()
		{
			// Starts empty; the constructor replaces this with the given IDs.
			ElementIds = new HmIDCollection();
		}

		protected override void InitializeFieldDefinitions()
		{
			IField af = null;

			//element ID            
			af = Manager.ModelingElementField("ElementID");
			// The ID field's default value is 0, and the label uses its field's own default.
			FieldDefinitions.Add(new DomainFieldDefinition(this, af, af.Name,
				0));

			//label
			af = Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this, af, af.Name,
				((IEditField)af).DefaultValue));


			//inflow list
			af = ((IDomainElementManager)Manager).DomainElementField("InflowList", "InfiltrationAndInflow");

			FieldDefinitions.Add(new InflowListCollectionFieldDefinition(af.Name, typeof(InflowListCollectionTableEditorModel),
				this, NumericPresentationManager, af, af.Name,
					new CollectionEventArgs(Project.ProjectManager.ApplicationModel)));
		}
	}
}
