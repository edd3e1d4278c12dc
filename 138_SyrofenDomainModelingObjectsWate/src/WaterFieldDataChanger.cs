using Syrofen.Domain;
using Syrofen.Support.Support;


namespace Syrofen.Domain.ModelingObjects.Water
{
	/// <summary>
	/// Has only a private constructor, so it cannot be created from outside.
	/// </summary>
	internal class WaterFieldDataChanger
	{
		private WaterFieldDataChanger()
		{
		}

		/// <summary>
		/// In every alternative of the given type, replaces the stored value oldValue of an integer
		/// field with newValue for each element of the given type; values an alternative inherits
		/// from its parent are left to follow the parent. A data set without the element type is
		/// left as it is.
		/// </summary>
		internal static void ModifyDomainElementInt32FieldValue(IDomainDataSet domainDataSet, int domainElementTypeID, int alternativeTypeID, string fieldName, int oldValue, int newValue)
		{
			IDomainDataSetType dataSetType = domainDataSet.DomainDataSetType();
			if (!dataSetType.DomainElementTypeExists(domainElementTypeID) || !dataSetType.AlternativeTypeExists(alternativeTypeID))
			{
				return;
			}

			HmIDCollection elementIDs = domainDataSet.DomainElementManager(domainElementTypeID).ElementIDs();
			HmIDCollection alternativeIDs = domainDataSet.AlternativeManager(alternativeTypeID).ElementIDs();
			for (int i = 0; i < alternativeIDs.Count; i++)
			{
				IEditField field = (IEditField)domainDataSet.FieldManager.AlternativeField(fieldName, alternativeTypeID, domainElementTypeID, alternativeIDs[i]);
				IField isLocalField = domainDataSet.FieldManager.AlternativeField("IsLocal", alternativeTypeID, domainElementTypeID, alternativeIDs[i]);
				for (int j = 0; j < elementIDs.Count; j++)
				{
					if ((bool)isLocalField.GetValue(elementIDs[j]) && (int)field.GetValue(elementIDs[j]) == oldValue)
					{
						field.SetValue(elementIDs[j], newValue);
					}
				}
			}
		}
	}
}
