/*
 * Converts a tank's minimum, initial or maximum elevation into a level above the tank base for
 * EPANET export. Each constructor looks up the base elevation, the three stored level fields and
 * the operating range type for the bound field's element type. It sets every length field to the
 * export's length unit and records, from the field name, which level the field stands for. At
 * transform time the operating range type on the active alternative decides whether to return the
 * stored level or subtract the base elevation from the source elevation.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Transforms an elevation to a level by subtracting the level from the base elevation.
	/// 
	/// </summary>
	public class EpanetExElevationToLevelDataTransformation : DataTransformationBase
	{
		/// <summary>
		/// Base elevation field whose name the first constructor receives; the second constructor
		/// fixes it to Physical_TankBaseElevation.
		/// </summary>
		private IField m_groundElevationFld;
		private IField m_minLevelFld;
		private IField m_maxLevelFld;
		private IField m_initialLevelFld;
		/// <summary>
		/// Operating range type of the tank; a stored value of 1 makes TransformValueImpl return a
		/// level field instead of subtracting.
		/// </summary>
		private IField m_operationRangeTypeField;
		/// <summary>
		/// Set only for Physical_TankMinimumElevation; when neither flag is set, the maximum level
		/// field is used.
		/// </summary>
		private bool m_boolIsMinimum=false;
		private bool m_boolIsInitialLevel=false;
     
		public EpanetExElevationToLevelDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange, string baseTankElevationFieldName)
			:base(field, fieldAttributes, dataExchange)
		{	
			IAlternativeField alternativeField  = (IAlternativeField)field;
			m_groundElevationFld = dataExchange.DomainDataSet.FieldManager.DomainElementField( baseTankElevationFieldName , 
				WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);

			// The bound field and the base elevation share this length unit, so the subtraction in
			// TransformValueImpl mixes no units; the level fields get it too.
			Unit targetUnit = ((EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(Support.Units.Dimension.Length);
			((IUnitizedField)field).WorkingUnitIndex =  UnitConversionManager.Current.UnitIndexFor(targetUnit);
			((IUnitizedField)m_groundElevationFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(targetUnit);

			m_minLevelFld = dataExchange.DomainDataSet.FieldManager.DomainElementField("Physical_TankMinimumLevel", 
				WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
			((IUnitizedField)m_minLevelFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(targetUnit);		

			m_maxLevelFld = dataExchange.DomainDataSet.FieldManager.DomainElementField("Physical_TankMaximumLevel", 
				WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
			((IUnitizedField)m_maxLevelFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(targetUnit);

			m_initialLevelFld = dataExchange.DomainDataSet.FieldManager.DomainElementField("InitialSettings_TankInitialLevel", 
				WaterDataExchangeConstants.kInitialSettings, alternativeField.DomainElementType.Id);
			((IUnitizedField)m_initialLevelFld).WorkingUnitIndex =UnitConversionManager.Current.UnitIndexFor(targetUnit);  

			m_operationRangeTypeField = dataExchange.DomainDataSet.FieldManager.DomainElementField("OperatingRangeType", 
				WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
			
			// string.Equals is an ordinal, case-sensitive match here, and the two names differ, so
			// at most one flag is set.
			if (field.Name.Equals("Physical_TankMinimumElevation"))
				m_boolIsMinimum=true;

			if (field.Name.Equals("InitialSettings_TankInitialElevation"))
				m_boolIsInitialLevel=true;
		}


				/// <summary>
				/// Same setup as the constructor above, with the base elevation field fixed to
				/// Physical_TankBaseElevation; changes to one must be mirrored in the other.
				/// </summary>
				public EpanetExElevationToLevelDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
				:base(field, fieldAttributes, dataExchange)
				{	
					IAlternativeField alternativeField  = (IAlternativeField)field;
					m_groundElevationFld = dataExchange.DomainDataSet.FieldManager.DomainElementField("Physical_TankBaseElevation", 
						WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);

					Unit targetUnit = ((EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(Support.Units.Dimension.Length);
					((IUnitizedField)field).WorkingUnitIndex =  UnitConversionManager.Current.UnitIndexFor(targetUnit);
					((IUnitizedField)m_groundElevationFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(targetUnit);

					m_minLevelFld = dataExchange.DomainDataSet.FieldManager.DomainElementField("Physical_TankMinimumLevel", 
						WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
					((IUnitizedField)m_minLevelFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(targetUnit);		

					m_maxLevelFld = dataExchange.DomainDataSet.FieldManager.DomainElementField("Physical_TankMaximumLevel", 
						WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
					((IUnitizedField)m_maxLevelFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(targetUnit);

					m_initialLevelFld = dataExchange.DomainDataSet.FieldManager.DomainElementField("InitialSettings_TankInitialLevel", 
						WaterDataExchangeConstants.kInitialSettings, alternativeField.DomainElementType.Id);
					((IUnitizedField)m_initialLevelFld).WorkingUnitIndex =UnitConversionManager.Current.UnitIndexFor(targetUnit);  

					m_operationRangeTypeField = dataExchange.DomainDataSet.FieldManager.DomainElementField("OperatingRangeType", 
						WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
			
					if (field.Name.Equals("Physical_TankMinimumElevation"))
						m_boolIsMinimum=true;

					if (field.Name.Equals("InitialSettings_TankInitialElevation"))
						m_boolIsInitialLevel=true;
				}

		/// <summary>
		/// A tank's minimum, initial or maximum elevation as the level above its base that the
		/// file takes: the tank's own level when its operating range is given in levels, else the
		/// elevation less the base elevation.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			int tankID = context.OldElementID;
			// Read on the active alternative for this tank; null or DBNull leaves the elevation
			// path below in force.
			object rangeType = EpanetExLibrary.OnActiveAlternative(m_importer, m_operationRangeTypeField).GetValue(tankID);
			// Convert.ToInt32 accepts boxed numbers or numeric strings; any value other than 1
			// falls through to the subtraction.
			if (rangeType != null && rangeType != DBNull.Value && Convert.ToInt32(rangeType) == 1)
			{
				// Minimum wins over initial, and anything else maps to the maximum level; the
				// source value is ignored in this branch.
				IField levelField = m_boolIsMinimum ? m_minLevelFld : m_boolIsInitialLevel ? m_initialLevelFld : m_maxLevelFld;
				return ((IUnitizedField)EpanetExLibrary.OnActiveAlternative(m_importer, levelField)).GetDoubleValue(tankID);
			}
			// A missing elevation stays missing instead of becoming a negative level.
			if (sourceValue == null || sourceValue == DBNull.Value)
				return null;
			// Example: an elevation of 120 m on a tank whose base is at 100 m exports as a level
			// of 20 m.
			return Convert.ToDouble(sourceValue) - ((IUnitizedField)EpanetExLibrary.OnActiveAlternative(m_importer, m_groundElevationFld)).GetDoubleValue(tankID);
		}


	}
}
