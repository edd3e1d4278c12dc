using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.Adapting.Components.Hydrology
{
	/// <summary>
	/// Adapts the ScenarioLabel property of a (Hydrology) Reference Hydrograph.
	/// </summary>
	public class HydrographSourceScenarioLabelFieldDefinition : DomainFieldDefinition
	{
		#region Constructors

		/// <summary>
		/// Initiates an instance.
		/// </summary>
		/// <param name="aeditormodel">The DomainEditorModel.</param>
		/// <param name="anattribute">The attribute of IField type</param>
		/// <param name="aname">The string name of the attribute</param>
		public HydrographSourceScenarioLabelFieldDefinition(IElementEditorModel aeditormodel, IField anattribute,
			string aname, object adefaultValue, IField scenarioLabelField, IModelingElementManager scenarioManager, ElementIdentifierFormat identifier ) 
            : base(aeditormodel, anattribute, aname, adefaultValue)
		{
			m_fieldScenarioLabel = scenarioLabelField;
			m_scenarioManager = scenarioManager;
			m_identifier = identifier;			
		}

		#endregion

		/// <summary>
		/// Returns the data-type that this field definition supports. Always FieldDataType.Text.
		/// </summary>
		public override FieldDataType FieldDataType
		{
			get{ return FieldDataType.Text; }
		}

		/// <summary>
		/// Returns ScenarioLabelAttribute.GetValue(aid) Called as property's 'Get' method.
		/// </summary>
		/// <param name="aid">The id of the element that owns the property.</param>
		/// <returns>The actual value of the attribute.</returns>
		protected override object GetAttributeValue(int aid)
		{
			// The attribute holds the source scenario id, and 0 means no source scenario.
			int idSource = (int)base.GetAttributeValue (aid);
			if( idSource == 0 )
				return TextManager.Current[ "Hydrograph_NoSourceScenario" ];
            // The wrapper is built for this one id, so its display label follows the identifier
            // format.
            ModelingElementManagerWrapper source = new ModelingElementManagerWrapper(new HmIDCollection(idSource), ScenarioManager, true, null, ElementIdentifierFormat);
			return source.DisplayLabel(idSource, (string)(m_fieldScenarioLabel.GetValue(idSource)));
		}

		/// <summary>
		/// The source scenario is shown, not edited (the editor makes this definition read-only): the label
		/// its bound text box hands back when it is validated (Mono's binding writes back an unchanged text)
		/// is no scenario id, and is not kept.
		/// </summary>
		public override void SetValue(int aid, object value)
		{
			if (value is string)
				return;
			base.SetValue(aid, value);
		}

		private IField ScenarioLabelField
		{
			get { return m_fieldScenarioLabel; }
		}

		private IModelingElementManager ScenarioManager
		{
			get{ return m_scenarioManager; }
		}

		private ElementIdentifierFormat ElementIdentifierFormat
		{
			get{ return m_identifier; }
		}

		private IField m_fieldScenarioLabel;
		private IModelingElementManager m_scenarioManager;
		private ElementIdentifierFormat m_identifier;
	}
}
