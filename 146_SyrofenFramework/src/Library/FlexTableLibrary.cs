using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;


namespace Syrofen.Framework.Library
{
  public static class FlexTableLibrary
  {
    /// <summary>
    /// Filters a collection of <cref>FlexTableColumnDefinition</cref> using given <cref>FieldFilterDelegate</cref>.
    /// </summary>
    /// <param name="fields">
    /// Collection of elements in <see cref="FlexTableColumnDefinition"/> form to filter.
    /// </param>
    /// <param name="fieldFilter">
    /// Defines filter for fields on which <see cref="FlexTableColumnDefinition"/> elements are made off.
    /// Filter returns <c>true</c> if a field can pass the filter, <c>false</c> otherwise.
    /// </param>
    public static IEnumerable<FlexTableColumnDefinition> FilterFields(IEnumerable fields, FieldFilterDelegate fieldFilter)
    {
      foreach (FlexTableColumnDefinition flexColumnDefinition in fields)
      {
        if (fieldFilter(flexColumnDefinition.Field))
        {
          yield return flexColumnDefinition;
        }
      }
    }

    public static IEnumerable<FlexTableColumnDefinition> FilterFields(
      IEnumerable<FlexTableColumnDefinition> fields, FieldFilterDelegate fieldFilter)
    {
      foreach (FlexTableColumnDefinition flexColumnDefinition in fields)
      {
        if (fieldFilter(flexColumnDefinition.Field))
        {
          yield return flexColumnDefinition;
        }
      }
    }

    /// <summary>
    /// Keeps a column when its field is not an IDomainField, when its field type has no UI part, or
    /// when it names no engines. Otherwise the column is kept only if the given engine name is in
    /// that list, matched exactly.
    /// </summary>
    public static FlexTableColumnDefinitionCollection FilterFieldsByNumericalEngineType
      (FlexTableColumnDefinitionCollection fields, string numericalEngineTypeName)
    {
      // The result is a new collection; the input is left unchanged.
      FlexTableColumnDefinitionCollection filteredList = new FlexTableColumnDefinitionCollection(fields.Count);

      // The cast picks the non-generic overload.
      foreach (FlexTableColumnDefinition flexColumnDefinition in FilterFields(fields,
        field =>
        {
          IDomainField domainField = field as IDomainField;
          if (domainField == null)
          {
            return true;
          }
          
          if (!(domainField.FieldType is IFieldTypeUI))
          {
            return true;
          }            

          IList<string> numericalEngineTypeNames = 
            ((IFieldTypeUI)domainField.FieldType).GetFilteringByNumericalEngineType();

          if (numericalEngineTypeNames == null || numericalEngineTypeNames.Count == 0)
          {
            return true;
          }

          return numericalEngineTypeNames.IndexOf(numericalEngineTypeName) > -1;
        }))
      {
        filteredList.Add(flexColumnDefinition);
      }

      return filteredList;
    }

    /// <summary>
    /// A composite engine is asked which engine is active for this scenario; any other engine falls
    /// back to the main engine's name.
    /// </summary>
    public static string GetActiveNumericalEngineName(IDomainDataSet domainDataSet, int scenarioID)
    {
      string fallbackEngineName = domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
      ICompositeNumericalEngine engine = domainDataSet.NumericalEngine(fallbackEngineName) as ICompositeNumericalEngine;

      if (engine != null)
      {
        return engine.GetActiveNumericalEngine(scenarioID).NumericalEngineTypeName;
      }

      return fallbackEngineName;
    }

    public static bool SupportsFieldFiltering(IDomainDataSet domainDataSet)
    {
      // Filtering is always off while a test unit is running.
      if (TestUnitPermission.IsTestUnitRunning())
      {
        return false;
      }

      //Given domainDataSet will support filtering if it has any products (other then workspace), so that these 
      //products can register its filter fields with the engine.
      IDomainDataSetType domainDataSetType = domainDataSet.DomainDataSetType();
      IList<string> products = domainDataSetType.Products();

      int productCount = 0;
      if (products != null)
      {
        productCount = products.Count;
      }

      // The workspace plus at least one other product must be registered for filtering to apply.
      return productCount > 1;
    }
  }
}
