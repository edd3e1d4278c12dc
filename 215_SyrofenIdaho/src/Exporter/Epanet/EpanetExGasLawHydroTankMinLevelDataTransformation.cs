/*
 * Prepares a level transformation for tank elements. The base class receives the base elevation
 * field name, and the constructor fetches four tank fields of the transformed field's element
 * type: total volume, base elevation, initial elevation and initial liquid volume. Elevations are
 * switched to the EPANET target's length unit and volumes to its volume unit. No transformation
 * step is overridden here, so the value written comes from
 * EpanetExElevationToLevelDataTransformation.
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
	public sealed class EpanetExGasLawHydroTankMinLevelDataTransformation :
		EpanetExElevationToLevelDataTransformation
	{
		IUnitizedField m_totalVolumeField;
		IUnitizedField m_baseElevationField;
		IUnitizedField m_initialElevationField;
		IUnitizedField m_initialLiquidVolumeField;

		#region Constructors

		/// <summary>
		/// Used for overflow tanks and a default constructor.
		/// </summary>
		/// <param name="field"></param>
		/// <param name="fieldAttributes"></param>
		/// <param name="dataExchange"></param>
		public EpanetExGasLawHydroTankMinLevelDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange, "Physical_HydroTankBaseElevation")
		{
			// Throws if the field is not an alternative field; its element type ID scopes every
			// lookup below.
			IAlternativeField alternativeField = (IAlternativeField)field;
			m_totalVolumeField = 
				(IUnitizedField) dataExchange.DomainDataSet.FieldManager.DomainElementField(
					"Physical_HydropneumaticTankVolume", 
					(int)AlternativeType.PhysicalAlternative, 
					alternativeField.DomainElementType.Id);

			// This is the same field name the base constructor receives, fetched here as a
			// unitized field so its working unit can be set.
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

			// Asked of the exporter's data target, so this constructor requires m_importer to be
			// an Exporter with an EpanetExporterDataTarget.
			Unit targetLengthUnit = 
				((EpanetExporterDataTarget)((Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(Dimension.Length);

			m_baseElevationField.WorkingUnitIndex =
				UnitConversionManager.Current.UnitIndexFor(targetLengthUnit);

			m_initialElevationField.WorkingUnitIndex =
				UnitConversionManager.Current.UnitIndexFor(targetLengthUnit);

			// The volume unit comes from the same target; both volume fields get it, just as both
			// elevation fields got the length unit above.
			Unit targetVolumeUnit =	((EpanetExporterDataTarget)((Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(Dimension.Volume); 
			m_totalVolumeField.WorkingUnitIndex = 
				UnitConversionManager.Current.UnitIndexFor(targetVolumeUnit);

			m_initialLiquidVolumeField.WorkingUnitIndex = 
				UnitConversionManager.Current.UnitIndexFor(targetVolumeUnit);

		}
		
		#endregion
	}
}
