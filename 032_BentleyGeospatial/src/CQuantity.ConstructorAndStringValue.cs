namespace Bentley.Geospatial
{
	public partial class CQuantity
	{
		public CQuantity()
		{
		}

		/// <summary>
		/// Sets the value from its text (invariant culture); the text is kept as the quantity's
		/// string value when the value passes the quantity type's limitation.
		/// </summary>
		public virtual bool SetStringValue(string stringValue)
		{
			if (!SetValue(NumericUtilities.ParseDouble(stringValue)))
				return false;
			m_StringValue = stringValue;
			m_StringUpToDate = true;
			return true;
		}
	}
}
