using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Montana
{
	/// <summary>
	/// A concrete implementation of data field for the Conduit elements' DownstreamInvert field.
	/// </summary>
	public class DownstreamInvertAlternativeField : DownstreamInvertField, IAlternativeField 
	{
		/// <summary>
		/// Stored before the base constructor's call to InitializeFields can use it, so that call
		/// sees zero and returns early; the constructor calls it again once both ids are set.
		/// </summary>
		private int m_intPhysicalAlternativeId;
		private int m_intGeometryAlternativeId;

		/// <summary>
		/// Constructs a new instance of a downstream invert alternative field.
		/// </summary>
		/// <param name="fieldManager">The relevant <see cref="MontanaFieldManager"/> instance.</param>
		public DownstreamInvertAlternativeField(MontanaFieldManager fieldManager, 
			IDomainDataSet domainDataSet, 
			IFieldType fieldType, 
			IDomainElementType domainElementType, 
			DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, 
			int physicalAlternativeId, 
			int geometryAlternativeId): 
			base(fieldManager, domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			// Both ids must be assigned before InitializeFields runs, because a zero id makes it
			// return without fetching any fields.
			m_intPhysicalAlternativeId = physicalAlternativeId;
			m_intGeometryAlternativeId = geometryAlternativeId;
			InitializeFields();
		}

		#region IAlternativeField Members
		/// <summary>
		/// Gets/sets the id of the physical alternative to be used by this <see cref="DownstreamInvertAlternativeField"/>.
		/// </summary>
		public int ActiveAlternativeID
		{
			get{return m_intPhysicalAlternativeId;}
			// Changing this id refetches the fields for the new physical alternative.
			set
			{
				m_intPhysicalAlternativeId = value;
				InitializeFields();
			}
		}
		#endregion

		/// <summary>
		/// Initializes the fields provided by this DownstreamInvertAlternativeField with alternative fields from the relevant <see cref="MontanaFieldManager"/> instance.
		/// </summary>
		protected override void InitializeFields()
		{
			//don't initialize unless we have a valid physical and geometry alternative
			if (PhysicalAlternativeId == 0 || GeometryAlternativeId == 0)
				return;

			SetSlopeParametersField(GetField("SlopeParameters", "Physical", PhysicalAlternativeId));

			// Slope and upstream invert are fetched as standard fields; the flag is reset in
			// finally so later lookups on the shared manager return to the default.
			FieldManager.UseStandardField = true;
			try
			{
				SetSlopeField(GetField("Physical_Slope", "Physical", PhysicalAlternativeId) as IUnitizedField);
			}
			finally
			{
				FieldManager.UseStandardField = false;
			}

			FieldManager.UseStandardField = true;
			try
			{
				SetUpstreamInvertField(GetField("Physical_UpstreamInvert", "Physical", PhysicalAlternativeId) as IUnitizedField);
			}
			finally
			{
				FieldManager.UseStandardField = false;
			}

			SetIsUserDefinedLength(GetField("Physical_IsUserDefinedLength", "Physical", PhysicalAlternativeId));

			SetUserDefinedLength(GetField("Physical_UserDefinedLength", "Physical", PhysicalAlternativeId) as IUnitizedField);

			// Scaled length comes from the geometry alternative, not the physical one, so it
			// follows GeometryAlternativeId.
			SetScaledLength(GetField("HMIGeometryScaledLength", "HmiDataSetGeometry", GeometryAlternativeId) as IUnitizedField);
		}

		/// <summary>
		/// Override from <see cref="DownstreamInvertField"/>.  Returns the conduit alternative field for the given alternative from the <see cref="FieldManager"/>.
		/// </summary>
		/// <param name="fieldName">Name of the field in the set of fields.</param>
		/// <param name="alternativeTypeName">HmiDataSetGeometry or Physical</param>
		/// <param name="alternativeID">The ID of the current alternative set that the <see cref="FieldManager"/> provides fields for.</param>
		protected override IField GetField(string fieldName, string alternativeTypeName, int alternativeID)
		{
			return FieldManager.AlternativeField(fieldName, alternativeTypeName, "Conduit", alternativeID);
		}
	
		private int PhysicalAlternativeId
		{
			get{return m_intPhysicalAlternativeId;}
		}
		private int GeometryAlternativeId
		{
			get{return m_intGeometryAlternativeId;}
		}
	}
}
