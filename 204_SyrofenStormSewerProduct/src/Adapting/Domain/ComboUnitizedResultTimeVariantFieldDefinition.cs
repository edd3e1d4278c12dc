using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	/// <summary>
	/// Adapts a calculation result that has more than one possible value. For example,
	/// such a result may need to account for particular scenario or time-step. This
	/// class allows the view delegate to access these value(s) accordingly.
	/// </summary>
	public class ComboUnitizedResultTimeVariantFieldDefinition : UnitizedResultTimeVariantFieldDefinitionBase
	{
		#region Constructors
		public ComboUnitizedResultTimeVariantFieldDefinition(IEditorModel aeditorModel, IResultTimeVariantField primaryField, IResultField secondaryField, string name, string label,
			IScenarioManager scenarioManager, NumericFormatter formatter, IField startNodeID, IField stopNodeID) : base(aeditorModel, primaryField, scenarioManager, formatter)
		{
			m_stringName = name;
			m_stringLabel = label;
			m_fieldStartNodeID = startNodeID;
			m_fieldStopNodeID = stopNodeID;

			m_fieldPrimary = primaryField;			//set primary field attribute
			m_fieldSecondary = secondaryField;		//set secondary field attribute

			m_attribute = m_fieldPrimary;			//set current use attribute default to primary
		}
		#endregion

		/// <summary>
		/// Row parity picks the data: even rows (0, 2, 4) read the primary result at the start
		/// node, odd rows (1, 3, 5) the secondary result at the stop node. So rows 0 and 1 are one
		/// link's start/end pair.
		/// </summary>
		public override object GetValueAt(int aposition)
		{
			//set the current use attribute depending on if the row is even or odd
			bool is_primary = (aposition % 2) == 0;
			// This must run before the base call. It swaps the shared m_attribute and
			// m_fieldNodeID that GetFieldValue reads, so the object keeps state per call and reads
			// must not interleave across threads.
			SetAttribute(is_primary);
			
			return base.GetValueAt(aposition);
		}

		#region Properties
		
		public override string Name
		{
			get { return m_stringName; }
		}

		
		public override bool SupportsStatistics
		{
			get{ return false;}
		}
		
		#endregion

		protected override object GetFieldValue( int aid )
		{
			// NodeIDField is only set by SetAttribute. If GetFieldValue is reached before any
			// GetValueAt, it is null and the element id is used directly.
			if( NodeIDField != null )
			{
				// The row's element id is turned into the node id at that end, and the base reads
				// the result for that node.
				int idNode = ( int )NodeIDField.GetValue( aid );
				return base.GetFieldValue( idNode );
			}
			else
			{
				if( base.GetValueDelegate == null )
				{
					int iActiveScenarioId = ScenarioManager.ActiveScenarioID;
			
					if( ResultField.HasResults( iActiveScenarioId ) )
					{
						try
						{
							// NaN stays the value when neither branch assigns, and a NaN result is
							// shown as the default null value, not as a number.
							object ovalue = double.NaN;
							if( ResultField is IResultTimeVariantField )
							{
								ovalue = ResultTimeVariantField.GetValue( aid, iActiveScenarioId, ( ( IScenario )ScenarioManager.Element( ScenarioManager.ActiveScenarioID ) ).ActiveTimeStep );
							}
							else
							{
								ovalue = ( ( IResultNonTimeVariantField )ResultField ).GetValue( aid, iActiveScenarioId );
							}
							
							if( ovalue is double && double.IsNaN( (double)ovalue ) )
								return DefaultNullValue();
                            // This cast assumes a result that is not NaN is a double. Any other
                            // type throws here and is caught below.
                            return NumericConversionHandler.ViewStringFromStorageDouble((double)ovalue);
						}
						catch( Exception ex )
						{
							//we expect this to fail sometimes because some results don't have a context
							TraceLibrary.WriteLine( HmTraceLevel.Caution, this, "GetFieldValue", ex.ToString() );	
							return DefaultNullValue();
						}
					}
					else
						return DefaultNullValue();
				}
				else
				{
					return base.GetValueDelegate( this, aid );
				}
			}
		}

		#region Protected Properties

		//Refers the field value delegate to the current use attribute when determining it's value.
		protected override IResultField ResultField
		{
			// This returns whichever field the last SetAttribute chose, primary or secondary, and
			// is not fixed at construction.
			get{ return m_attribute; }
		}

		protected override string DefaultLabel
		{
			get{ return m_stringLabel; }
		}

		protected IField NodeIDField
		{
			get{ return m_fieldNodeID; }
		}
		protected IField StartNodeIDField
		{
			get{ return m_fieldStartNodeID; }
		}
		protected IField StopNodeIDField
		{
			get{ return m_fieldStopNodeID; }
		}

		#endregion

		#region Private overrides

		private void SetAttribute( bool isPrimary )
		{
			if( isPrimary == true )
			{
				m_attribute = m_fieldPrimary;
				m_fieldNodeID = StartNodeIDField;
			}
			else
			{
				m_attribute = m_fieldSecondary;
				m_fieldNodeID = StopNodeIDField;
			}
		}

		#endregion

		#region Private

		//since this impliemtation is a composite of 2 IResultTimeVariantField, we need to determine which one to use dynamically based on the value of the row
		private IResultTimeVariantField		m_fieldPrimary			= null;
		private IResultField				m_fieldSecondary		= null;
		private IResultField				m_attribute				= null;

		private string						m_stringName			= null;
		private string						m_stringLabel			= null;
		private IField						m_fieldNodeID			= null;

		//these fields are used to get the appropriate node id from the appropriate row to pass to the GetFieldValue method
		private IField						m_fieldStartNodeID		= null;
		private IField						m_fieldStopNodeID		= null;

		#endregion
	}
}
