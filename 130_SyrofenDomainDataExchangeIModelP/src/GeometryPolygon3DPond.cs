/*
 * Works out a pond polygon's elevation from the pond's own settings. GetElevation first reads the
 * starting water surface type. For a volume type it returns either the lowest elevation in an
 * elevation-area or elevation-volume table or a single invert value. For a user-defined surface it
 * returns the initial elevation. The constructor looks up every field once and gives each unitized
 * field the exported field's working unit index, so all elevations share its units.
 * GetPondElevation lets other transformations, such as the catchment one, apply the same rule to
 * any pond id.
 */
using System;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Domain;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///<see cref="IModelPlugIn.GeometryPolygon3DPond"/>
	///</summary>
	///<param name="field">The OpenFlows field</param>
	///<param name="fieldAttributes">XML node attributes</param>
	///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
	public class GeometryPolygon3DPond : GeometryPolygon3DDataTransformation
	{
		/// <summary>
		/// Its value picks the outer switch case: a volume-based or a user-defined starting water
		/// surface.
		/// </summary>
		IField m_wsType;
		IField m_volumeType;
		/// <summary>
		/// Collection fields whose per-pond value is a list manager holding an elevation table.
		/// </summary>
		IField m_elevationAreaField;
		IField m_elevationVolumeField;
		IUnitizedField m_initialElevationField;
		IUnitizedField m_pipeVolumeInvertField;
		IUnitizedField m_pondInvertField;
		IUnitizedField m_chamberInvertField;

		///<param name="field">The OpenFlows field</param>
		///<param name="fieldAttributes">XML node attributes</param>
		///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
		public GeometryPolygon3DPond(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
			m_wsType = m_importer.DomainDataSet.FieldManager.DomainElementField("StartingWSType", "InitialSettings", "Pond");

			m_volumeType = m_importer.DomainDataSet.FieldManager.DomainElementField("VolumeType", "Physical", "Pond");

			m_initialElevationField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("UserDefinedWSElevationType_InitialElevation", "InitialSettings", "Pond");
			// m_field must be an IUnitizedField, and the same cast and unit copy are repeated for
			// each invert and elevation field below.
			m_initialElevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
			m_pipeVolumeInvertField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("PipeVolumeType_UpstreamInvert", "Physical", "Pond");
			m_pipeVolumeInvertField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
			m_pondInvertField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("VolumeFunctionType_PondInvertElevation", "Physical", "Pond");
			m_pondInvertField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
			m_chamberInvertField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("StorageChamberSystemType_StorageSystemElevation", "Physical", "Pond");
			m_chamberInvertField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;

			m_elevationAreaField = m_importer.DomainDataSet.FieldManager.DomainElementField("ElevationAreaListItem", "Physical", "Pond");
			m_elevationVolumeField = m_importer.DomainDataSet.FieldManager.DomainElementField("ElevationVolumeListItem", "Physical", "Pond");
		}
		///<summary>
		///<see cref="IModelPlugIn.GeometryPolygon3DPond"/>
		///</summary>
		///<param name="pondId">Id of the pond whose elevation is requested.</param>
		///<returns>Elevation in OpenFlows storage units</returns>
		public double GetPondElevation(int pondId)
		{
			// The pond id fills both ids of the context, because GetElevation reads only
			// OldElementID.
			return GetElevation(new DataTransformationContext(pondId, pondId));
		}

		#region Utilities

		///<summary>
		///<see cref="IModelPlugIn.GeometryPolygon3DPond"/>
		///</summary>
		///<param name="context"><see cref="Syrofen.Domain.DataExchange.IModelPlugIn.DataTransformationContext"/></param>
		///<returns>Elevation in OpenFlows storage units</returns>
		protected override double GetElevation(DataTransformationContext context)
		{
			// Both switches unbox the stored values as int, so a null or non-int value throws
			// before any case is chosen.
			switch((int)m_wsType.GetValue(context.OldElementID))
			{
				case (int)WSTypeEnum.Volume:
					switch ((int)m_volumeType.GetValue(context.OldElementID))
					{
						case (int)VolumeTypeEnum.ElevationArea:
							// Although its name starts with m_, this is a per-call local. The
							// pond's table is fetched and its elevation column set to the exported
							// field's working unit.
							ICollectionFieldListManager m_elevationAreaLM = (ICollectionFieldListManager)m_elevationAreaField.GetValue(context.OldElementID);
							IUnitizedField elevationAreaField = (IUnitizedField)m_elevationAreaLM.Field("ElevationAreaListItem_PondElevation");
							elevationAreaField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
							double? lowestElevation = null;
							// Scans every row and keeps the smallest elevation. For example, rows
							// of 102.5, 100.0 and 101.0 give 100.0. An empty table leaves the
							// value null, so 0.0 is returned.
							for (int i = 0; i < m_elevationAreaLM.Count; i++)
							{
								double elevation = elevationAreaField.GetDoubleValue(i);
								lowestElevation = lowestElevation != null ? Math.Min((double)lowestElevation, elevation) : elevation;
							}
							return lowestElevation != null ? (double)lowestElevation : 0.0;
						case (int)VolumeTypeEnum.ElevationVolume:
							// Same minimum scan as the elevation-area case, over the
							// elevation-volume table's elevation column.
							ICollectionFieldListManager elevationVolumeLM = (ICollectionFieldListManager)m_elevationVolumeField.GetValue(context.OldElementID);
							IUnitizedField elevationVolumeField = (IUnitizedField)elevationVolumeLM.Field("ElevationVolumeListItem_PondElevation");
							elevationVolumeField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
							double? lowestVolElevation = null;
							for (int i = 0; i < elevationVolumeLM.Count; i++)
							{
								double elevation = elevationVolumeField.GetDoubleValue(i);
								lowestVolElevation = lowestVolElevation != null ? Math.Min((double)lowestVolElevation, elevation) : elevation;
							}
							return lowestVolElevation != null ? (double)lowestVolElevation : 0.0;
						case (int)VolumeTypeEnum.PipeStorage:
							return m_pipeVolumeInvertField.GetDoubleValue(context.OldElementID);
						case (int)VolumeTypeEnum.PondVolume:
							return m_pondInvertField.GetDoubleValue(context.OldElementID);
						// Reservoir setups and ponds with no volume consideration have no invert
						// field, so they get zero.
						case (int)VolumeTypeEnum.ReservoirPhysicalSetup:
							return 0.0;
						case (int)VolumeTypeEnum.NoVolumeConsideration:
							return 0.0;
						case (int)VolumeTypeEnum.StorageChamber:
						// Storage chambers and storage boxes both read the storage system
						// elevation field.
						case (int)VolumeTypeEnum.StorageBox:
							return m_chamberInvertField.GetDoubleValue(context.OldElementID);
						default:
							// Any volume type not listed throws an ArgumentException with no
							// message.
							throw new System.ArgumentException();
					}
				case (int)WSTypeEnum.UserDefinedSurface:
					// A user-defined surface uses the pond's initial water surface elevation.
					return m_initialElevationField.GetDoubleValue(context.OldElementID);
				default:
					// Any other starting water surface type also throws an ArgumentException.
					throw new System.ArgumentException();
			}
		}
		#endregion
	}
}
