/*
 * Stores a text support element field encrypted as hex strings under a fixed key and decrypts
 * values when they are read. GetValue and SetValue are the only ways to read or write it; all bulk
 * reads, unique-value queries and bulk writes throw NotSupportedException. Blank values are stored
 * and returned without encryption.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	public class GenericEncryptedStringField  : SupportElementFieldBase
	{
		#region Constructors

		public GenericEncryptedStringField(IDomainDataSet domainDataSet,
			IFieldType attributeType, ISupportElementManagerDataBroker  supportElementManagerDataBroker)
			: base(domainDataSet, attributeType, supportElementManagerDataBroker)
		{
			// Only Text and LongText field types are accepted; any other type makes the
			// constructor throw.
			if (attributeType.FieldDataType() != FieldDataType.Text
				&& attributeType.FieldDataType() != FieldDataType.LongText)
			{
				throw new Exception("ConnectionStringField: attributeType must be a string type.");
			}
		}

		#endregion

		#region IField Members

		public override IDictionary GetValues()
		{
			throw new NotSupportedException();
		}

		public override IDictionary GetValues(HmIDCollection ids)
		{
			throw new NotSupportedException();
		}

		public override Array GetUniqueValues()
		{
			throw new NotSupportedException();
		}

		public override void SetValues(SetValuesOperation operation, object value)
		{
			throw new NotSupportedException();
		}

		public override void SetValues(SetValuesOperation operation, object value,
			FilterContextCollection filterContextCollection)
		{
			throw new NotSupportedException();
		}

		public override object GetValue(int elementID)
		{
			object obj = base.GetValue(elementID);

			string value = (string)obj;
			// A blank stored value reads back as an empty string without any attempt to decrypt
			// it.
			if (StringLibrary.IsBlank(value))
			{
				return string.Empty;
			}

			// If decryption throws, the stored text is returned unchanged instead of raising an
			// error.
			try
			{
				return CryptographyLibrary.DecryptFromHexString(value , PASSWORD);
			}
			catch
			{
				return value;
			}
		}

		public override void SetValue(int elementID, object value)
		{
			string stringValue = (string)value;
			// Blank input is stored as given rather than encrypted, which matches GetValue's blank
			// check.
			if (StringLibrary.IsBlank(stringValue))
			{
				base.SetValue(elementID, stringValue);
			}
			else
			{
                base.SetValue(elementID, CryptographyLibrary.EncryptToHexString(stringValue, PASSWORD));
			}
		}

		#endregion

		#region Fields

		private const string PASSWORD = "<encryption-password>";

		#endregion
	}
}
