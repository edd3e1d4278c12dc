/*
 * Static helpers for the load build editors. They check that a field exists on a layer and compare
 * spatial references across layers. They also build the field choice list for a layer and decide
 * whether a customer row maps to an existing domain element.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Adapting
{
  /// <summary>
	/// Contains static methods for interfacing with the LoadBuilder adapters.
	/// </summary>
  public class LoadBuildLibrary
  {
    public static bool VerifyFeatureClassIDs(IDataLayer dataLayer, string field)
    {
      return dataLayer.FieldExists(field);
    }

    public static bool VerifySpatialReferences(IDataLayer[] dataLayers)
    {
      return ValidationLibrary.VerifySpatialReferences(dataLayers,false);
    }

    public static object[] FieldsForLayer(string strLayer, FieldDataType[] types, IDataSet dataSet)
    {
      return FieldsForLayer(strLayer, types, false, dataSet);
    }

    /// <summary>
    /// With isOptional set, the array is one slot longer and slot 0 holds the localized none text.
    /// Three matching fields then give four entries, with the fields at indices 1 to 3.
    /// </summary>
    public static object[] FieldsForLayer(string strLayer, FieldDataType[] types, bool isOptional, IDataSet dataSet)
    {
      IList listFields = LoadBuilderLibrary.Fields(strLayer, types, dataSet);
      int iCount = listFields.Count;
      if(isOptional) iCount++;

      object[] pv = new object[iCount];
      if(isOptional)
      {
        string strNone = TextManager.Current["noneComboBox"];

        pv.SetValue(strNone,0);
        listFields.CopyTo(pv,1);
      }
      else
      {
        listFields.CopyTo(pv,0);
      }
      return pv;
    }

    /// <summary>
    /// Returns true unless the customer maps to a known domain element. It reads the customer's
    /// integer ID from the layer and passes it to the associated element field. The customer counts
    /// as assigned only when the result is an int that exists in the domain data set and has the
    /// DomainElement type; a null or non-int result returns true.
    /// </summary>
    public static bool IsCustomerUnassigned(IDomainDataSet domainDataSet, IDataLayer dataLayer, IField associatedElementField, string CustomerIDField)
    {
      bool isAssignedCustomer = false;

      object oAssociatedElementID = associatedElementField.GetValue(dataLayer.GetInt32Value(CustomerIDField));
      if(oAssociatedElementID != null && oAssociatedElementID is int)
      {
        int iAssociatedElementID = (int)oAssociatedElementID;
        isAssignedCustomer = (domainDataSet.Exists(iAssociatedElementID) && domainDataSet.ModelingElementType(iAssociatedElementID) == ModelingElementType.DomainElement);
      }
      return !isAssignedCustomer;
    }
  }
}
