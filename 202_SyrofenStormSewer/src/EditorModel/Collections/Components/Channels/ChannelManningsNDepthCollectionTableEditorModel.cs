/*
 * Sets up the table editor for a channel's roughness-versus-depth curve. Field definitions for
 * depth and Manning's n are registered first, and the columns then look them up by name, so that
 * order of calls is required.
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
	public class ChannelManningsNDepthCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public ChannelManningsNDepthCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
			AddNewDomainFieldDefinition("RoughnessDepthCurve_Depth", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth)]);

			IField f = CollectionFieldListManager.Field("RoughnessDepthCurve_ManningsN");
			// The Manning's n definition is built by the generic factory with the current project;
			// the cast throws if the collection's application model is not a project application
			// model.
			this.FieldDefinitions.Add(GenericFieldDefinitionFactory.NewDomainFieldDefinition(
				this,
				this.NumericPresentationManager,
				((IProjectApplicationModel)CollectionArguments.ApplicationModel).ProjectManager.CurrentProject,
				f as IDomainField,
				new CommandItemCollection()));
		}
		protected override void InitializeColumnDefinitions()
		{
			// Both columns are 20 wide, with depth first.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RoughnessDepthCurve_Depth"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RoughnessDepthCurve_ManningsN"), 20));
		}
	}
}
