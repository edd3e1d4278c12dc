// RainfallRunoffAlternativeRecordTableEditorModel makes this class for an element's storm event
// column.
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.ScenarioComparison.Support
{
	/// <summary>
	/// A scenario's column of an element's storm event (RainfallRunoff_StormEventID): the stored
	/// value is the id of a storm event (support element), which is shown by its label.
	/// </summary>
	public class StormScenarioComparisonDomainFieldDefinition : ScenarioComparisonDomainFieldDefinition
	{
		private readonly IDomainDataSet m_domainDataSet;

		public StormScenarioComparisonDomainFieldDefinition(IElementEditorModel editorModel, IField field, IDomainDataSet domainDataSet)
			: base(editorModel, field)
		{
			m_domainDataSet = domainDataSet;
		}

		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Text; }
		}

		protected override object GetAttributeValue(int aid)
		{
			return StormEventLabel(m_domainDataSet, base.GetAttributeValue(aid));
		}

		/// <summary>
		/// The label of the storm event whose id is given; no event (null, 0 or one that does not
		/// exist) shows as an empty text.
		/// </summary>
		internal static string StormEventLabel(IDomainDataSet domainDataSet, object stormEventID)
		{
			if (!(stormEventID is int) || (int)stormEventID <= 0)
			{
				return string.Empty;
			}
			ISupportElementManager stormEvents = domainDataSet.SupportElementManager((int)SupportElementType.StormEventElementManager);
			if (!stormEvents.Exists((int)stormEventID))
			{
				return string.Empty;
			}
			return (string)stormEvents.ModelingElementField("Label").GetValue((int)stormEventID);
		}
	}
}
