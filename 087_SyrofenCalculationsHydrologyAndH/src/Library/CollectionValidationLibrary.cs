using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library
{
  /// <summary>
  /// Order checks for table-like collections, where each row pairs an ascending key column with one
  /// or two dependent columns.
  /// </summary>
  public static class CollectionValidationLibrary
  {
    /// <summary>
    /// Validates the field order and the order of the two counter fields.
    /// </summary>
    /// <param name="cflm">The collection field list manager.</param>
    /// <param name="ascendingField">The ascending field.</param>
    /// <param name="counterField1">The counter field1.</param>
    /// <param name="counterField2">The counter field2.</param>
    /// <returns>True if the ascending field and both counter fields increase from row to row - false otherwise.</returns>
    public static bool ValidateSortedFieldCounterFieldsCollectionSortOrder(ICollectionFieldListManager cflm, Syrofen.Support.Support.IField ascendingField, Syrofen.Support.Support.IField counterField1, Syrofen.Support.Support.IField counterField2)
    {
      SortContextCollection scc = new SortContextCollection();
      scc.Add(ascendingField, SortOrder.Ascending);

      // Rows are compared in stored order: entry i maps to row i.
      HmIDCollection idMap = new HmIDCollection();
      for (int i = 0; i < cflm.Count; i++)
      {
        idMap.Add(i);
      }

      IDictionary ascendingFieldDict = ascendingField.GetValues();
      IDictionary counterFieldDict1 = counterField1.GetValues();
      IDictionary counterFieldDict2 = counterField2.GetValues();

      // Each row is compared with the row before it. With zero or one row the loop never runs and
      // the result is true.
      for (int i = 1; i < idMap.Count; i++)
      {
        double currentAscValue = (double)ascendingFieldDict[idMap[i]];
        double currentDescValue1 = (double)counterFieldDict1[idMap[i]];
        double currentDescValue2 = (double)counterFieldDict2[idMap[i]];

        double previousAscValue = (double)ascendingFieldDict[idMap[i - 1]];
        double previousDescValue1 = (double)counterFieldDict1[idMap[i - 1]];
        double previousDescValue2 = (double)counterFieldDict2[idMap[i - 1]];

        // The key column must strictly increase, so an equal pair such as 2 then 2 fails.
        if (currentAscValue <= previousAscValue)
        {
          return false;
        }

        // Both counter columns must also strictly increase. For example, rows (1, 5, 5) and (2, 6,
        // 4) fail on the second counter.
        if (currentAscValue > previousAscValue && currentDescValue1 <= previousDescValue1)
        {
          return false;
        }

        if (currentAscValue > previousAscValue && currentDescValue2 <= previousDescValue2)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Validates whether the sorted field collection order is ascending and whether the counter fields is descending.
    /// </summary>
    /// <param name="cflm">The collection field list manager.</param>
    /// <param name="ascendingField">The ascending field.</param>
    /// <param name="counterDescendingField">The descending colum.</param>
    /// <returns>True if sorted ascending - false otherwise</returns>
    public static bool ValidateSortedFieldDescendingCounterFieldCollectionOrder(ICollectionFieldListManager cflm, Syrofen.Support.Support.IField ascendingField, Syrofen.Support.Support.IField counterDescendingField)
    {
      // Rows are read by index, so the dictionaries are expected to be keyed 0 to Count-1.
      IDictionary ascendingFieldDict = ascendingField.GetValues();

      IDictionary counterFieldDict = null;
      // With no counter field, only the key column is checked.
      if (counterDescendingField != null)
      {
        counterFieldDict = counterDescendingField.GetValues();
      }

      for (int i = 1; i < cflm.Count; i++)
      {
        double currentAscValue = (double)ascendingFieldDict[i];
        double currentDescValue = double.NaN;
        if (counterFieldDict != null)
          currentDescValue = (double)counterFieldDict[i];

        double previousAscValue = (double)ascendingFieldDict[i - 1];
        double previousDescValue = double.NaN;
        if (counterFieldDict != null)
          previousDescValue = (double)counterFieldDict[i - 1];

        if (currentAscValue <= previousAscValue)
        {
          return false;
        }

        // The counter must not rise; equal values are allowed. So 10 then 10 passes, and 10 then
        // 11 fails.
        if (counterFieldDict != null)
          if (currentAscValue > previousAscValue && currentDescValue > previousDescValue)
          {
            return false;
          }
      }

      return true;
    }

    /// <summary>
    /// Validates whether the sorted field collection order is ascending and whether the counter fields is descending.
    /// </summary>
    /// <param name="cflm">The collection field list manager.</param>
    /// <param name="ascendingField">The ascending field.</param>
    /// <param name="counterField">The descending colum.</param>
    /// <returns>True if sorted ascending - false otherwise</returns>
    public static bool ValidateSortedFieldCounterFieldCollectionOrder(ICollectionFieldListManager cflm, Syrofen.Support.Support.IField ascendingField, Syrofen.Support.Support.IField counterField)
    {
      SortContextCollection scc = new SortContextCollection();
      scc.Add(ascendingField, SortOrder.Ascending);

      // With a counter field, rows are visited in the order SelectElementIDs returns for a sort on
      // the key column. Without one, they are visited in stored order.
      HmIDCollection idMap = null;
      if (counterField != null)
      {
        idMap =
            (HmIDCollection)((ISelectableManager)cflm).SelectElementIDs(scc, new FilterContextCollection());
      }
      else
      {
        idMap = new HmIDCollection();
        for (int i = 0; i < cflm.Count; i++)
        {
          idMap.Add(i);
        }
      }

      IDictionary ascendingFieldDict = ascendingField.GetValues();
      IDictionary counterFieldDict = null;
      if (counterField != null)
      {
        counterFieldDict = counterField.GetValues();
      }

      for (int i = 1; i < idMap.Count; i++)
      {
        double currentAscValue = (double)ascendingFieldDict[idMap[i]];
        double currentDescValue = double.NaN;
        if (counterFieldDict != null)
          currentDescValue = (double)counterFieldDict[idMap[i]];

        double previousAscValue = (double)ascendingFieldDict[idMap[i - 1]];
        double previousDescValue = double.NaN;
        if (counterFieldDict != null)
          previousDescValue = (double)counterFieldDict[idMap[i - 1]];

        if (currentAscValue <= previousAscValue)
        {
          return false;
        }

        // Here the counter must strictly fall, so 10 then 10 fails and 10 then 9 passes.
        if (counterFieldDict != null)
          if (!(currentAscValue > previousAscValue && currentDescValue < previousDescValue))
          {
            return false;
          }
      }

      return true;
    }
  }
}
