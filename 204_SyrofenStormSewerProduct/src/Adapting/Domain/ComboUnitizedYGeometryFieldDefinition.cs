using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	/// <summary>
	/// Adapts the Y-Coordinate attribute of a shapeFile Geometry interface.
	/// </summary>
	/// <remarks>Tagging interface resource.</remarks>
	public class ComboUnitizedYGeometryFieldDefinition : DomainYGeometryFieldDefinition
	{
		/// <summary>
		/// Creates an instance where aattribute is a Y-Coordinate attribute of a shapfile geometry
		/// </summary>
		/// <param name="aeditorModel">The model that will own the properties of this field.</param>
		/// <param name="attribute">The actual Y-Coordinate IField.</param>
		/// <param name="name">The unique name by which the Model can reference this set of properties.</param>
		/// <param name="label">The default label that describes this set of properties.</param>
		public ComboUnitizedYGeometryFieldDefinition(DomainElementEditorModelBase aeditorModel, IField attribute,
			string name, string label, object defaultValue, NumericFormatter formatter, IField startNodeID, IField stopNodeID )
			: base(aeditorModel, attribute, name, defaultValue, formatter)
		{
			m_stringLabel = label;
			m_fieldStartNodeID = startNodeID;
			m_fieldStopNodeID = stopNodeID;
		}

		/// <summary>
		/// Even rows show the start node's Y, odd rows the stop node's Y, so each link fills two
		/// rows.
		/// </summary>
		public override object GetValueAt( int aposition )
		{
			//set the current use attribute depending on if the row is even or odd
			bool is_primary = (aposition % 2) == 0;
			// This sets the node id field that GetAttributeValue reads, so it must come before
			// base.GetValueAt.
			SetAttribute( is_primary );
			
			return base.GetValueAt(aposition);
		}

		/// <summary>
		/// Returns the default label for this field.
		/// </summary>
		protected override string DefaultLabel
		{
			get{ return m_stringLabel; }
		}

		/// <summary>
		/// Get must return true.
		/// Set should not do anything.
		/// </summary>
		public override bool ReadOnly
		{
			get{ return true; }
			set {}
		}

		/// <summary>
		/// Returns whether or not this field definition supports SetValues(). StormSewer, Water and Sanitary SupportsSetValues
		/// can have concurrent undo.
		/// </summary>
		public override bool SupportsSetValues
		{
			get{ return false; }
		}

		protected override object GetAttributeValue( int aid )
		{
			// The row's link id is mapped to a node id, and the base reads that node's coordinate.
			int idNode = ( int )NodeIDField.GetValue( aid );
			return base.GetAttributeValue( idNode );
		}



		private void SetAttribute( bool isPrimary )
		{
			if( isPrimary == true )
			{
				m_fieldNodeID = StartNodeIDField;
			}
			else
			{
				m_fieldNodeID = StopNodeIDField;
			}
		}

		private IField NodeIDField
		{
			get{ return m_fieldNodeID; }
		}
		private IField StartNodeIDField
		{
			get{ return m_fieldStartNodeID; }
		}
		private IField StopNodeIDField
		{
			get{ return m_fieldStopNodeID; }
		}

		#region Private

		private string			m_stringLabel		= null;
		private IField			m_fieldNodeID		= null;
		//these fields are used to get the appropriate node id from the appropriate row to pass to the GetAttributeValue method
		private IField			m_fieldStartNodeID	= null;
		private IField			m_fieldStopNodeID	= null;

		#endregion
	}
}
