using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// Form model of the window that edits an irregular section's points and segments as the
	/// worksheet's own collection fields.
	/// </summary>
	public class IrregularCollectionEditorFormModel : FlowMasterFormModel
	{
		public IrregularCollectionEditorFormModel(IApplicationModel applicationModel, IrregularElementEditorModel elementEditorModel)
			: base("IrregularCollectionEditorFormModel", applicationModel, elementEditorModel)
		{
		}

		public CollectionDomainFieldDefinition SectionsCollectionFieldDefinition
		{
			get { return (CollectionDomainFieldDefinition)ElementEditorModel.FieldDefinitionNamed("SectionDefinitions"); }
		}

		public CollectionDomainFieldDefinition SegmentsCollectionFieldDefinition
		{
			get { return (CollectionDomainFieldDefinition)ElementEditorModel.FieldDefinitionNamed("SegmentDefinitions"); }
		}
	}
}
