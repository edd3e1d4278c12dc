/*
 * Edits one critical storm summary options element through six fields: five colours, one per storm
 * status, and a conduit freeboard length in feet. BeginEdit snapshots the five colour properties
 * named by ElementProperties into a PropertyMap. CancelEdit writes that snapshot back to Element
 * and EndEdit discards it. The freeboard value is not in the snapshot, so cancelling leaves it as
 * edited. Calls must pair BeginEdit with CancelEdit or EndEdit, because CancelEdit uses the
 * snapshot without a null check. The freeboard field turns read-only while the element's analysis
 * type is RENDATIA.
 */
#region Using Directives


using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;

using DrawingColor=Syrofen.Support.Support.DrawingColor;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis
{
	public class CriticalStormSummaryOptionsEditorModel : SingleElementEditorModelBase
	{
		/// <summary>
		/// These names serve as field names, as the element attribute names the fields read and
		/// write, and as the keys the snapshot uses. They differ from the label keys passed beside
		/// them.
		/// </summary>
		private const string UnknownColorFieldName = "CriticalStormStatusUnknownColor";
		private const string OKColorFieldName = "CriticalStormStatusOKColor";
		private const string SurchargedColorFieldName = "CriticalStormStatusSurchargedColor";
		private const string OverflowRiskColorFieldName = "CriticalStormStatusOverflowRiskColor";
		private const string OverflowColorFieldName = "CriticalStormStatusOverflowColor";
		private const string ConduitFreeboardFieldName = "CriticalStormConduitFreeboard";

		/// <summary>
		/// Holds the colour values from BeginEdit until CancelEdit or EndEdit, and is null outside
		/// an edit.
		/// </summary>
		private PropertyMap m_propertymapBefore;

		#region Constructors

		public CriticalStormSummaryOptionsEditorModel(object aoElement, NumericPresentationManager npm) :
				base("CriticalStormSummaryOptionsEditorModel", npm, aoElement) {}

		#endregion

		#region Public Methods

		public override void BeginEdit()
		{
			m_propertymapBefore = new PropertyMap(ElementProperties);
			// Captures the current values of every ElementProperties name from the element at the
			// current position.
			m_propertymapBefore.GetFrom((ElementAt(Position)));
		}

		public override void CancelEdit()
		{
			m_propertymapBefore.RestoreTo(Element);
			// Cleared after restoring, so each edit cycle works from a fresh snapshot taken by its
			// own BeginEdit.
			m_propertymapBefore = null;
		}

		public override void EndEdit()
		{
			m_propertymapBefore = null;
		}

		#endregion

		#region Public Properties

		public CriticalStormSummaryOptionsElement CriticalStormSummaryOptions
		{
			get
			{
				// Uses "as", so this returns null rather than throwing when Element is some other
				// type.
				return Element as CriticalStormSummaryOptionsElement;
			}
		}

		#endregion Public Properties

		protected override void InitializeFieldDefinitions()
		{
			AddColorField(UnknownColorFieldName, "CriticalSummary_CriticalStormStatusUnknownColor");
			AddColorField(OKColorFieldName, "CriticalSummary_CriticalStormStatusOKColor");
			AddColorField(SurchargedColorFieldName, "CriticalSummary_CriticalStormStatusSurchargedColor");
			AddColorField(OverflowRiskColorFieldName, "CriticalSummary_CriticalStormStatusOverflowRiskColor");
			AddColorField(OverflowColorFieldName, "CriticalSummary_CriticalStormStatusOverflowColor");

			// A double shown with three decimals in feet. The last argument is its default value,
			// and it has no choice list.
			IAttributeDefinition freeboardDefinition = new DisconnectedAttributeDefinition(ConduitFreeboardFieldName, typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimal), Unit.Feet,
				ChoiceValidaterFactory.Current.None(), "CriticalSummary_CriticalStormConduitFreeboard",
				string.Empty, string.Empty, 0.492126);
			// Uses a unitized attribute model, unlike the colour fields, so the value carries its
			// Unit.Feet definition.
			IField freeboardField = new UnitizedObjectAttributeModel(freeboardDefinition, Element, freeboardDefinition.Name);
			// The next line reaches this definition as the last entry in the list, so no other
			// field may be added between the two statements.
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, freeboardField));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleFreebaordReadOnly);
		}

		private void AddColorField(string fieldName, string labelKey)
		{
			// Colour fields have no formatter and no unit, and default to the default
			// DrawingColor.
			IAttributeDefinition definition = new DisconnectedAttributeDefinition(fieldName, typeof(DrawingColor),
				string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), labelKey,
				string.Empty, string.Empty, default(DrawingColor));
			IField field = new ObjectAttributeModel(definition, Element, definition.Name);
			FieldDefinitions.Add(new ColorFieldDefinition(default(ColorDisplayFormat), this, field, field.Name));
		}

		/// <summary>
		/// Lists only the five colour names, which is why BeginEdit and CancelEdit do not save or
		/// restore the freeboard.
		/// </summary>
		protected override string[] ElementProperties
		{
			get 
			{ 
				return new string[]
					{
						UnknownColorFieldName,
						OKColorFieldName,
						SurchargedColorFieldName,
						OverflowRiskColorFieldName,
						OverflowColorFieldName
					};
			}
		}

		/// <summary>
		/// Freeboard is locked whenever the element's analysis type is RENDATIA, whatever the row or
		/// field asked about. Throws if Element is not a CriticalStormSummaryOptionsElement.
		/// </summary>
		private bool HandleFreebaordReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
		{
			CriticalStormSummaryOptionsElement cssoe = (CriticalStormSummaryOptionsElement)Element;
			return cssoe.CSAAnalysisType == CSAAnalysisType.RENDATIA;
		}
	}
}
