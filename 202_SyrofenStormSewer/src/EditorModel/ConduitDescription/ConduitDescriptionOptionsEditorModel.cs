/*
 * Builds an editor model over one conduit description options element. The element holds four
 * integer settings: start and increment values for branch ids and for branch element ids.
 * InitializeFieldDefinitions makes one unitless integer field per setting, each bound by property
 * name to the element. ElementProperties lists the same four names.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Manager.ConduitDescription;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewer.EditorModel.ConduitDescription
{
	/// <summary>
	/// Summary description for ConduitDescriptionOptionsEditorModel.
	/// </summary>
	public class ConduitDescriptionOptionsEditorModel : SingleElementEditorModelBase
	{
		public ConduitDescriptionOptionsEditorModel( ConduitDescriptionOptionsElement aconduitDescriptionOptionsElement)
			: base("ConduitDescriptionOptionsEditorModel", aconduitDescriptionOptionsElement)
		{
			// Position is set to 0 so the editor addresses the first element from the start.
			this.Position = 0;
		}


		public ConduitDescriptionOptionsElement ConduitDescriptionOptionsElement
		{
			get
			{
				// Because of the as cast, this yields null rather than throwing if the base
				// element is of some other type.
				return Element as ConduitDescriptionOptionsElement;
			}
		}


		protected override void InitializeFieldDefinitions()
		{
			IAttributeDefinition		iAttributeDefinition;
			IField						iField;
			
			// Each setting takes the same three steps. An attribute definition is made with no
			// unit. A model is bound to the element property of the same name listed in
			// ElementProperties. The resulting field definition is added to FieldDefinitions.
			iAttributeDefinition = new DisconnectedAttributeDefinition("ConduitDescriptionOptions.BranchIDStart", typeof(int), null,
																		Unit.None, null, "ConduitDescriptionOptions.BranchIDStart", null, null, 1);
			iField = new ObjectAttributeModel(iAttributeDefinition, this.Element, "BranchIDStart");
			FieldDefinition		iFieldDefinition = FieldDefinition.NewFieldDefinition(this, iField);
			FieldDefinitions.Add(iFieldDefinition);
			
			iAttributeDefinition = new DisconnectedAttributeDefinition("ConduitDescriptionOptions.BranchIDIncrement", typeof(int), null,
				Unit.None, null, "ConduitDescriptionOptions.BranchIDIncrement", null, null, 1);
			iField = new ObjectAttributeModel(iAttributeDefinition, this.Element, "BranchIDIncrement");
			iFieldDefinition = FieldDefinition.NewFieldDefinition(this, iField);
			FieldDefinitions.Add(iFieldDefinition);

			iAttributeDefinition = new DisconnectedAttributeDefinition("ConduitDescriptionOptions.BranchElementIDStart", typeof(int), null,
				Unit.None, null, "ConduitDescriptionOptions.BranchElementIDStart", null, null, 1);
			iField = new ObjectAttributeModel(iAttributeDefinition, this.Element, "BranchElementIDStart");
			iFieldDefinition = FieldDefinition.NewFieldDefinition(this, iField);
			FieldDefinitions.Add(iFieldDefinition);
			
			iAttributeDefinition = new DisconnectedAttributeDefinition("ConduitDescriptionOptions.BranchElementIDIncrement", typeof(int), null,
				Unit.None, null, "ConduitDescriptionOptions.BranchElementIDIncrement", null, null, 1);
			iField = new ObjectAttributeModel(iAttributeDefinition, this.Element, "BranchElementIDIncrement");
			iFieldDefinition = FieldDefinition.NewFieldDefinition(this, iField);
			FieldDefinitions.Add(iFieldDefinition);
		}


		protected override string[] ElementProperties
		{
			get
			{
				// These are the element properties the four fields above bind to, in the same
				// order.
				return new string[]	{	"BranchIDStart",
										"BranchIDIncrement",
										"BranchElementIDStart",
										"BranchElementIDIncrement",
				};
			}
		}
	}
}
