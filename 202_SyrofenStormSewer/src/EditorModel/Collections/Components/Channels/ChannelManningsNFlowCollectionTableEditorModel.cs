/*
 * Sets up the table editor for a channel's roughness-versus-flow curve. It registers the Manning's
 * n and flow definitions and then places them as columns by name.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.StormSewer.Library;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.Channels
{
	public class ChannelManningsNFlowCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public ChannelManningsNFlowCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
			// Manning's n is built by the generic factory with the current project; the cast
			// throws unless the application model is a project application model.
			IField f = CollectionFieldListManager.Field("RoughnessFlowCurve_ManningsN");
			this.FieldDefinitions.Add(GenericFieldDefinitionFactory.NewDomainFieldDefinition(
				this,
				this.NumericPresentationManager,
				((IProjectApplicationModel)CollectionArguments.ApplicationModel).ProjectManager.CurrentProject,
				f as IDomainField,
				new CommandItemCollection()));

			f = CollectionFieldListManager.Field("RoughnessFlowCurve_Flow");
			// Flow takes its formatter from the field's own type; the direct cast throws if the
			// field is not a domain field.
			AddNewDomainFieldDefinition("RoughnessFlowCurve_Flow", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[((IDomainField)f).FieldType.NumericFormatterName]);
		}
		protected override void InitializeColumnDefinitions()
		{
			// Columns are found by name, so flow comes first even though its definition was added
			// second.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RoughnessFlowCurve_Flow"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RoughnessFlowCurve_ManningsN"), 20));
		}
	}
}
