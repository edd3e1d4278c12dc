using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.StormSewer.Adapting
{
	/// <summary>
	/// The results preview of a property connection run: one read-only row per property connection
	/// with the element found nearest to it, from the run's result list manager.
	/// </summary>
	public class PropertyConnectionsResultsPreviewTableModel : LoadBuilderResultsPrviewTableModelBase
	{
		public PropertyConnectionsResultsPreviewTableModel(IObjectListManager amanager, NumericPresentationManager anpm, InputDataContext acontext)
			: base("PropertyConnectionsResultsPreviewTableModel", amanager, anpm, acontext)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
			foreach (IField field in SupportedFields())
			{
				FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
				((IBindingFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			}
		}
	}
}
