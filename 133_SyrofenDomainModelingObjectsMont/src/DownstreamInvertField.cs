using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Montana
{
	/// <summary>
	/// A class for Calculating the Downstream Invert Fields for all alternatives.
	/// </summary>
	public class DownstreamInvertField : DomainElementUnitizedFieldBase
	{
		#region Fields
		private IField m_fieldSlopeParameters = null;
		private IUnitizedField m_fieldSlope = null;
		private IUnitizedField m_fieldUpstreamInvert = null;
		private IField m_fieldIsUserDefinedLength = null;
		private IUnitizedField m_fieldUserDefinedLength = null;
		private IUnitizedField m_fieldScaledLength = null;

		private MontanaFieldManager m_fieldManager;
		#endregion

		/// <summary>
		/// Constructs a new instance of a downstream invert field
		/// </summary>
		/// <param name="fieldManager">The relevant <see cref="MontanaFieldManager"/> instance.</param>
		public DownstreamInvertField(MontanaFieldManager fieldManager, IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker): base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			m_fieldManager = fieldManager;

			// Runs during construction, so an override in a derived class executes before that
			// class's own constructor body has set its fields.
			InitializeFields();
		}

		/// <summary>
		/// This field will automatically compute if possible.
		/// </summary>
		public override double GetDoubleValue(int id)
		{
			return (double)GetValue(id);
		}

		/// <summary>
		/// This field will automatically compute if possible.
		/// </summary>
		public override object GetValue(int elementID)
		{
			// Only the StartInvertSlope setting derives the value; any other setting returns the
			// stored invert unchanged.
			if ((SlopeParametersEnum)SlopeParametersField.GetValue(elementID) == SlopeParametersEnum.StartInvertSlope)
				return Compute(elementID);
			else
				return base.GetValue(elementID);
		}

		public override System.Collections.IDictionary GetValues()
		{
			IDictionary valuesBase = base.GetValues();
			IDictionary values = new Hashtable();
			IDictionaryEnumerator iter = valuesBase.GetEnumerator();

			// Keys come from the stored values, but each value is recomputed through
			// GetDoubleValue, so derived inverts replace the stored ones.
			while(iter.MoveNext())
				values.Add(iter.Key, GetDoubleValue((int)iter.Key));

			return values;
		}

		/// <summary>
		/// Returns a dictionary of values.
		/// </summary>
		public override System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			IDictionary valuesBase = base.GetValues(ids);
			IDictionary values = new Hashtable();
			IDictionaryEnumerator iter = valuesBase.GetEnumerator();

			while(iter.MoveNext())
				values.Add(iter.Key, GetDoubleValue((int)iter.Key));

			return values;
		}

		/// <summary>
		/// Initializes the fields provided with the relevant <see cref="MontanaFieldManager"/> instance.
		/// </summary>
		protected virtual void InitializeFields()
		{
			m_fieldSlopeParameters = GetField("SlopeParameters", "Physical", 0);
			// Slope and upstream invert need the standard field; the flag is reset in finally so
			// an exception does not leave the shared manager switched.
			FieldManager.UseStandardField = true;
			try
			{
				m_fieldSlope = GetField("Physical_Slope", "Physical", 0) as IUnitizedField;
			}
			finally
			{
				FieldManager.UseStandardField = false;
			}

			FieldManager.UseStandardField = true;
			try
			{
				m_fieldUpstreamInvert = GetField("Physical_UpstreamInvert", "Physical", 0) as IUnitizedField;
			}
			finally
			{
				FieldManager.UseStandardField = false;
			}
			m_fieldIsUserDefinedLength = GetField("Physical_IsUserDefinedLength", "Physical", 0);
			m_fieldUserDefinedLength = GetField("Physical_UserDefinedLength", "Physical", 0) as IUnitizedField;
			m_fieldScaledLength = GetField("HMIGeometryScaledLength", "HmiDataSetGeometry", 0) as IUnitizedField;
		}

		/// <summary>
		/// Returns the domain element field for this DownstreamInvertField
		/// </summary>
		/// <param name="fieldName">Name of field in field set.</param>
		/// <param name="alternativeTypeName">HmiDataSetGeometry or Physical</param>
		protected virtual IField GetField(string fieldName, string alternativeTypeName, int alternativeID)
		{
			// The alternative id is ignored here; the derived class uses it to fetch
			// per-alternative fields.
			return DomainDataSet.FieldManager.DomainElementField(fieldName, alternativeTypeName, "Conduit");
		}

		/// <summary>
		/// Sets the slope parameter's field
		/// </summary>
		protected void SetSlopeParametersField(IField slopeParameters)
		{
			m_fieldSlopeParameters = slopeParameters;
		}

		/// <summary>
		/// Sets the slope's field
		/// </summary>
		protected void SetSlopeField(IUnitizedField slope)
		{
			m_fieldSlope = slope;
		}

		/// <summary>
		/// Sets the upstream invert field
		/// </summary>
		protected void SetUpstreamInvertField(IUnitizedField upstreamInvert)
		{
			m_fieldUpstreamInvert = upstreamInvert;
		}

		/// <summary>
		/// Sets the boolean field for isUserDefinedLength
		/// </summary>
		protected void SetIsUserDefinedLength(IField isUserDefinedLength)
		{
			m_fieldIsUserDefinedLength = isUserDefinedLength;
		}

		/// <summary>
		/// Sets the userDefinedLength field
		/// </summary>
		protected void SetUserDefinedLength(IUnitizedField userDefinedLength)
		{
			m_fieldUserDefinedLength = userDefinedLength;
		}

		/// <summary>
		/// Sets the scaled length field
		/// </summary>
		protected void SetScaledLength(IUnitizedField scaledLength)
		{
			m_fieldScaledLength = scaledLength;
		}

		/// <summary>
		/// Returns calculated down stream invert
		/// </summary>
		/// <param name="elementID">The element to compute the downstream invert for.</param>
		protected virtual double Compute(int elementID)
		{
			// Downstream invert = upstream invert - length * slope, e.g. 100.0 - 50 * 0.02 = 99.0.
			return UpstreamInvertField.GetDoubleValue(elementID) - GetLength(elementID)*SlopeField.GetDoubleValue(elementID);
		}

		/// <summary>
		/// Returns the length to consider while calculating the DownstreamInvert in compute method.
		/// </summary>
		/// <param name="elementID">the element id to calculate the downstreamInver</param>
		private double GetLength(int elementID)
		{
			// The flag picks the user length over the scaled geometry length; a non-bool value
			// throws on the cast.
			if ((bool)IsUserDefinedLength.GetValue(elementID))
				return UserDefinedLengthField.GetDoubleValue(elementID);
			else
				return ScaledLengthField.GetDoubleValue(elementID);
		}


		#region Properties

		/// <summary>
		/// Gets SlopeParameter Field.
		/// </summary>
		protected IField SlopeParametersField
		{
			get { return m_fieldSlopeParameters; }
		}

		/// <summary>
		/// Gets Slope Field
		/// </summary>
		protected IUnitizedField SlopeField
		{
			get { return m_fieldSlope; }
		}

		/// <summary>
		/// Gets Upstream Invert Field
		/// </summary>
		protected IUnitizedField UpstreamInvertField
		{
			get { return m_fieldUpstreamInvert; }
		}

		/// <summary>
		/// Gets isUserDefinedLength field for an element
		/// </summary>
		protected IField IsUserDefinedLength
		{
			get { return m_fieldIsUserDefinedLength; }
		}
		/// <summary>
		/// Gets userDefinedLength field
		/// </summary>
		protected IUnitizedField UserDefinedLengthField
		{
			get { return m_fieldUserDefinedLength; }
		}
		/// <summary>
		/// Gets scaled length field.
		/// </summary>
		protected IUnitizedField ScaledLengthField
		{
			get { return m_fieldScaledLength; }
		}

		/// <summary>
		/// Gets the relevant <see cref="MontanaFieldManager"/> instance.
		/// </summary>
		protected MontanaFieldManager FieldManager
		{
			get{return m_fieldManager;}
		}
		#endregion
	}
}
