/*
 * Builds a transformer for one data source and value type from the transform records stored on
 * that data source element. Normal values get null, meaning no transformation applies. For status
 * types the records are filtered to the matching target element type, and each record becomes a
 * threshold or substitute rule. The rules are then handed in a fixed order to
 * SignalValueTransformer. Valve and GPV statuses share one output column.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Syrofen.Domain;

using Syrofen.Support.Support;
using Syrofen.SCADA.Domain.Application.Resources;

namespace Syrofen.SCADA.Domain.Application
{
  /// <summary>
  /// Helper class that creates signal transformers.
  /// </summary>
  public static class SignalValueTransformerFactory
  {
    public static ISignalValueTransformer NewSignalValueTransformer(IDomainDataSet domainDataSet,
        int dataSourceId, ScadaValueType scadaValueType)
    {
      // no transformations needed for these types
      if (ScadaValueType.Normal == scadaValueType) { return null; }

      // Reads the data source's SignalTransforms collection as a list manager whose fields act as
      // columns over its transform records.
      ICollectionFieldListManager signalTransforms = (ICollectionFieldListManager)domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource).SupportElementField("SignalTransforms").GetValue(dataSourceId);
      IEditField transformTargetElementType = (IEditField)signalTransforms.Field(@"TransformTargetElementType");
      IEditField relationalOperator = (IEditField)signalTransforms.Field(@"RelationalOperator");
      IEditField transformType = (IEditField)signalTransforms.Field(@"TransformType");

      IEditField thresholdTransformType_thresholdValue =
          (IEditField)signalTransforms.Field(@"ThresholdTransformType_ThresholdValue");
      IEditField substituteTransformType_matchingValue =
          (IEditField)signalTransforms.Field(@"SubstituteTransformType_MatchingValue");

      IField transformValue;
      // Chooses the column that holds each rule's output value. Any type other than the four
      // status types throws, since Normal has already returned.
      switch (scadaValueType)
      {
        case ScadaValueType.PipeStatus:
          transformValue = (IEditField)signalTransforms.Field("TransformPipeStatus");
          break;

        case ScadaValueType.PumpStatus:
          transformValue = (IEditField)signalTransforms.Field("TransformPumpStatus");
          break;

        case ScadaValueType.ValveStatus:
        case ScadaValueType.GPVStatus:
          transformValue = (IEditField)signalTransforms.Field("TransformValveStatus");
          break;

        default:
          throw new InvalidOperationException(SyrofenStrings.ScadaValueTypeNotHandledException);
      }

      var sortContext = new SortContextCollection();
      var filterContext = new FilterContextCollection();

      var targetElementType = GetTransformationElementType(scadaValueType);
      filterContext.Add(transformTargetElementType, ComparisonOperator.EqualTo, (int)targetElementType);
      // Valve and GPV map to the same target type, so for GPV the records are further narrowed to
      // those whose valve status column is not 1.
      if (scadaValueType == ScadaValueType.GPVStatus)
      {
        IField transformValveToGpv = (IEditField)signalTransforms.Field("TransformValveStatus");
        filterContext.Add(transformValveToGpv, ComparisonOperator.NotEqualTo, 1);
      }
      // No sort criteria are added, so rules follow the order in which SelectElementIDs returns
      // the records.
      HmIDCollection idsOfFilteredAndSortedElements =
          (HmIDCollection)((ISelectableManager)signalTransforms).SelectElementIDs(sortContext, filterContext);

      int n = idsOfFilteredAndSortedElements.Count;
      // Only the first filtered record is checked for NoTransform; a NoTransform on any later
      // record reaches the default case below and throws.
      if (n == 0 || ((TransformType)transformType.GetValue(idsOfFilteredAndSortedElements[0]) == TransformType.NoTransform))
      {
        return null;
      }

      var transformations = new List<ISignalRule>(n);
      bool ascendingRuleFound = false;

      for (int i = 0; i < n; i++)
      {
        int recordId = idsOfFilteredAndSortedElements[i];

        TransformType currentTransformType = (TransformType)transformType.GetValue(recordId);
        RelationalOperator currentRelationalOperator = (RelationalOperator)relationalOperator.GetValue(recordId);
        double thresholdValue = Convert.ToDouble(transformValue.GetValue(recordId));
        ISignalRule newTransformRule = null;
        switch (currentTransformType)
        {
          case TransformType.ThresholdTransform:
            {
              // A threshold not stored as a boxed double, null included, becomes 0.0.
              object theTransformThresholdValue = thresholdTransformType_thresholdValue.GetValue(recordId);
              newTransformRule = new ThresholdRule(currentRelationalOperator,
                  theTransformThresholdValue is double ? (double)theTransformThresholdValue : 0.0, thresholdValue);
              break;
            }
          case TransformType.SubstituteTransform:
            {
              // The matching value is compared as text formatted with the invariant culture, so it
              // does not vary with the user's locale.
              string matchingString = Convert.ToString(substituteTransformType_matchingValue.GetValue(recordId), CultureInfo.InvariantCulture);
              newTransformRule = new SubstituteRule(currentRelationalOperator, matchingString, thresholdValue);
              break;
            }
          default:
            throw new InvalidOperationException(SyrofenStrings.TransformationTypeNotHandledException);
        }
        // Once a Default-operator rule is added it stays last, because each later rule is inserted
        // at i - 1, just before it. Example: records A(<), B(Default), C(>), D(=) give [A], [A,B],
        // [A,C,B], [A,C,D,B].
        if (ascendingRuleFound)
        {
          transformations.Insert(i - 1, newTransformRule);
        }
        else
        {
          transformations.Add(newTransformRule);
          ascendingRuleFound = currentRelationalOperator == RelationalOperator.Default;
        }
      }
      return new SignalValueTransformer(transformations);
    }

    /// <summary>
    /// Gets the <see cref="TransformTargetElementType"/> for the specified <paramref name="scadaValueType"/>
    /// </summary>
    /// <param name="scadaValueType">The SCADA value type.</param>
    /// <returns>The appropriate <see cref="TransformTargetElementType"/> for the specified <paramref name="scadaValueType"/></returns>
    /// <exception cref="System.NotSupportedException">Occurs when the <paramref name="scadaValueType"/> is not supported.</exception>
    private static TransformTargetElementType GetTransformationElementType(ScadaValueType scadaValueType)
    {
      // GPV shares the valve target type. Normal and other types throw, which the public method
      // avoids for Normal by returning first.
      switch (scadaValueType)
      {
        case ScadaValueType.PipeStatus:
          return TransformTargetElementType.Pipe;
        case ScadaValueType.PumpStatus:
          return TransformTargetElementType.Pump;
        case ScadaValueType.ValveStatus:
        case ScadaValueType.GPVStatus:
          return TransformTargetElementType.Valve;
        default:
          throw new NotSupportedException(SyrofenStrings.ScadaValueTypeNotHandledException);
      }
    }
  }
}
