/*
 * Loads headwall ground and invert elevations, in the elevation unit, and the inlet description
 * from the active physical alternative. It also exposes the culvert inlet coefficients Label
 * field, a boundary-type result field fetched on first use, and a check for whether a support
 * element exists. Its private AddDictionary overloads fix the domain element type to Headwall.
 */
using Syrofen.StormSewer.Support.Profiling;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain;
using Syrofen.NetworkBuilder;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	public class HeadwallDataLoader : NodeDataLoader
	{
		private IField _BoundaryConditionTypeField;

		public HeadwallDataLoader( IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults,
			string calcEngine ) : base( dataSet, units, hasResults, calcEngine )
		{ }

		private IField _CulvertCoefficientLabel;

		/// <summary>
		/// The NodeDataLoader override is not called, so only the fields added here and through
		/// AddIsActiveFieldForType are registered for this loader.
		/// </summary>
		protected override void InitializeFieldsAndReaders()
		{
			int altID = GetAlternativeID(AlternativeType.PhysicalAlternative);
			AddDictionary("Physical_GroundElevation", AlternativeType.PhysicalAlternative, altID, Units.ElevationUnit);
			AddDictionary("Physical_InvertElevation", AlternativeType.PhysicalAlternative, altID, Units.ElevationUnit);
			AddDictionary("Physical_InletDescription", AlternativeType.PhysicalAlternative, altID);

			AddIsActiveFieldForType( DomainElementType.Headwall );

			_CulvertCoefficientLabel
				= DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.SupportElement, (int)SupportElementType.CulvertInletCoefficients );			
		}

		public IField CulvertInletLabelField
		{
			get{ return _CulvertCoefficientLabel; }
		}

		private IField BoundaryConditionTypeField
		{
			get
			{
				// The field is fetched from the field manager on first use and cached; later calls
				// reuse the same field object.
				if ( null == _BoundaryConditionTypeField )
				{
					_BoundaryConditionTypeField = DomainDataSet.FieldManager.ResultField( "HeadwallBoundaryType", "GravityDerivedEngine", "HeadwallNodeDerivedResults" );
				}
				return _BoundaryConditionTypeField;
			}
		}
		
		public bool SupportElementExists( SupportElementType elType, int id )
		{
			return DomainDataSet.SupportElementManager( (int)elType ).Exists( id );
		}

		internal HeadwallNetworkConnectionType GetBoundaryType( int headwallID )
		{
			// Reads the value straight from the result field rather than from a registered
			// dictionary, then casts it to the connection type.
			return (HeadwallNetworkConnectionType)BoundaryConditionTypeField.GetValue( headwallID );
		}

		#region internal methods

		private void AddDictionary( string fieldName, AlternativeType altType, int altID )
		{
			IField field = DomainDataSet.FieldManager.AlternativeField( fieldName, (int)altType, (int)DomainElementType.Headwall, altID );
			IDictionary dict = field.GetValues();
			AddDictionary( fieldName, dict );
		}	

		private void AddDictionary( string fieldName, AlternativeType altType, int altID, UnitConversionManager.UnitIndex unit )
		{
			IField field = DomainDataSet.FieldManager.AlternativeField( fieldName, (int)altType, (int)DomainElementType.Headwall, altID );
			( (IUnitizedField)field ).WorkingUnitIndex = unit;
			IDictionary dict = field.GetValues();
			AddDictionary( fieldName, dict );
		}

		#endregion
	}
}
