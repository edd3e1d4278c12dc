/*
 * Computes the flows that a graph of an element's sanitary loads plots, instead of reading stored
 * curve points. GetGraphFlows converts the requested times from hours to seconds and picks an id.
 * That is the field's active alternative when the field is an alternative field, otherwise the
 * data set's active scenario. It then has a CalculatedSanitaryLoadsResult, built for the element's
 * type, solve for that element. The constructor passes the shared managers to the base class,
 * stores the element id, the field and two support managers, and then calls PopulateFieldValues.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections
{
  /// <summary>
  /// Used by the grapher to regenerate the curve on the fly for
  /// pattern types.
  /// </summary>
   public class SanitaryLoadsCollectionGraphModel : SanitaryCollectionGraphModelBase
   {
      private ISupportElementManager m_UnitSanitaryLoadElementManager;
      private ISanitaryLoadsCollectionField m_sanitaryLoadsCollectionField;
      /// <summary>
      /// Element whose loads are solved; its id also selects the element type used to build the
      /// result.
      /// </summary>
      private int m_intElementID;
      /// <summary>
      /// Source of the domain data set for the scenario id, the element type lookup and the result
      /// calculation.
      /// </summary>
      private ISupportElementManager m_PatternSetupElementManager;

      public SanitaryLoadsCollectionGraphModel(NumericPresentationManager numericPresentationManager,
         ICalculationOptionsManager calculationOptionsManager, ISanitaryLoadsCollectionField sanitaryLoadsCollectionField,
         ICollectionFieldListManager acollectionFieldManager, ISupportElementManager apatternElementManager,
         ISupportElementManager apatternSetupElementManager, ISupportElementManager aunitSanitaryLoadElementManager,
         Int32 calculationOptionsId, Int32 elementID, IDomainProject project)
         : base(numericPresentationManager, calculationOptionsManager, acollectionFieldManager, apatternElementManager, calculationOptionsId, project)
      {
         m_intElementID = elementID;
         m_sanitaryLoadsCollectionField = sanitaryLoadsCollectionField;
         m_UnitSanitaryLoadElementManager = aunitSanitaryLoadElementManager;
         m_PatternSetupElementManager = apatternSetupElementManager;
         // Called only after every field of this class has been assigned.
         PopulateFieldValues();
      }

      protected override double[] GetGraphFlows(double[] times)
      {
         // New array with one slot per requested time, so the incoming times array is left
         // unchanged.
         double[] flots = new double[times.Length];

         for (int i = 0; i < times.Length; i++)
         {
            // Hours become seconds, so 1.5 h becomes 5400 s before being handed to the solver.
            flots[i] = Unit.Seconds.ConvertFrom(times[i], Unit.Hours);
         }

         int alternativeId = 0;
         // Alternative fields are solved against their active alternative; any other field is
         // solved against the active scenario. The same test is passed to Solve to say which kind
         // of id it gets.
         if (m_sanitaryLoadsCollectionField is IAlternativeField)
         {
            alternativeId = ((IAlternativeField)m_sanitaryLoadsCollectionField).ActiveAlternativeID;
         }
         else {
            alternativeId = m_PatternSetupElementManager.DomainDataSet.ScenarioManager.ActiveScenarioID;
         }

         // The result is built for the element type that the data set reports for this element's
         // id.
         CalculatedSanitaryLoadsResult result = new CalculatedSanitaryLoadsResult(m_PatternSetupElementManager.DomainDataSet,
            (DomainElementType)m_PatternSetupElementManager.DomainDataSet.DomainElementTypeID(m_intElementID));

         return result.Solve(m_intElementID, alternativeId, flots, (m_sanitaryLoadsCollectionField is IAlternativeField));
      }

      /// <summary>
      /// Private typed accessors for the stored field and element id.
      /// </summary>
      private ISanitaryLoadsCollectionField SanitaryLoadsCollectionField
      {
         get
         {
            return m_sanitaryLoadsCollectionField;
         }
      }
      private Int32 ElementID {
         get {
            return m_intElementID;
         }
      }
   }
}
