/*
 * Prepares, for one element type, four tank fields: total volume, base elevation, initial
 * elevation and initial liquid volume. Each field is switched to the EPANET target's unit for its
 * dimension, so values later read through it come out in file units. All the work happens in the
 * constructor: the element type comes from the transformed field, and the target units come from
 * the exporter's data target. No transformation step is overridden, so values pass through
 * DataTransformationBase.
 */
#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExGasLawHydroTankDepthVolumeCurveDataTransformation : DataTransformationBase
	{
		private IUnitizedField m_totalVolumeField;
		private IUnitizedField m_baseElevationField;
		private IUnitizedField m_initialElevationField;
		private IUnitizedField m_initialLiquidVolumeField;
		private IDictionary m_collectionFldAttributes;
		private EpanetExporterDataSource m_dataSource;		
		#region Constructors

		public EpanetExGasLawHydroTankDepthVolumeCurveDataTransformation
			(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : 
			base(field, fieldAttributes, dataExchange)				
		{
			m_collectionFldAttributes = new Hashtable();
			m_dataSource = (EpanetExporterDataSource)m_importer.ImporterDataSource;
			// The field must be an alternative field, or this cast throws. Its element type ID
			// picks the element type for all four lookups below.
			IAlternativeField alternativeField = (IAlternativeField)field;
			m_totalVolumeField = 
				(IUnitizedField) dataExchange.DomainDataSet.FieldManager.DomainElementField(
					"Physical_HydropneumaticTankVolume", 
					(int)AlternativeType.PhysicalAlternative, 
					alternativeField.DomainElementType.Id);

			m_baseElevationField =
				(IUnitizedField)dataExchange.DomainDataSet.FieldManager.DomainElementField(
					"Physical_HydroTankBaseElevation",
					(int)AlternativeType.PhysicalAlternative,
					alternativeField.DomainElementType.Id);

			m_initialElevationField =
				(IUnitizedField)dataExchange.DomainDataSet.FieldManager.DomainElementField(
					"InitialSettings_HydropneumaticTankInitialElevation",
					(int)AlternativeType.InitialSettingsAlternative,
					alternativeField.DomainElementType.Id);


			m_initialLiquidVolumeField =
				(IUnitizedField)dataExchange.DomainDataSet.FieldManager.DomainElementField(
					"InitialSettings_HydropneumaticTankInitialLiquidVolume",
					(int)AlternativeType.InitialSettingsAlternative,
					alternativeField.DomainElementType.Id);

			// The target unit depends on the exporter's settings, so m_importer must be an
			// Exporter whose data target is an EpanetExporterDataTarget; otherwise either cast
			// throws.
			Unit targetLengthUnit = 
				((EpanetExporterDataTarget)((Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(Dimension.Length);

			// Both elevations share the target length unit and both volumes below share the target
			// volume unit, so values read together are in the same units.
			m_baseElevationField.WorkingUnitIndex =
				UnitConversionManager.Current.UnitIndexFor(targetLengthUnit);

			m_initialElevationField.WorkingUnitIndex =
				UnitConversionManager.Current.UnitIndexFor(targetLengthUnit);

			Unit targetVolumeUnit =	((EpanetExporterDataTarget)((Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(Dimension.Volume); 
			m_totalVolumeField.WorkingUnitIndex = 
				UnitConversionManager.Current.UnitIndexFor(targetVolumeUnit);

			m_initialLiquidVolumeField.WorkingUnitIndex = 
				UnitConversionManager.Current.UnitIndexFor(targetVolumeUnit);
		}
		#endregion
		#region Private Methods
				
		#endregion
	}//End class.
}//End namespace.
