/*
 * Shows, for one scenario, which calculation options element is set for each numerical engine
 * type, as text in a comparison table. The engine type collection is given at construction, and
 * GetValue reads it by position, so row i of the table maps to engine type i.
 */
using Syrofen.Domain;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public class ComparisonCalculationOptionField: ComparisonFieldBase
   {
      private NumericalEngineTypeCollection numericalEngineTypes;

      #region Overriden Methods
      /// <summary>
      /// The argument is a position in NumericalEngineTypes, not an element id, and it must be
      /// within that collection's range.
      /// </summary>
      public override object GetValue(int index)
      {
         INumericalEngineType engineType = NumericalEngineTypes[index];  
         IModelingElement element = Scenario.Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager(engineType.Name).Element(Scenario.CalculationOptionsID(engineType.Name)); 
         return TextManager.Current["hfe.AlternativeRecordTableRowLabelAtElementIDValue", element.Id.ToString(), element.Label];
      }
      #endregion

      #region Constructor
      public ComparisonCalculationOptionField(IScenario scenario,  NumericalEngineTypeCollection numericalEngineTypes): base(scenario)
      {
         this.numericalEngineTypes = numericalEngineTypes;
      }
      #endregion

      #region Public Properties
      protected NumericalEngineTypeCollection NumericalEngineTypes
      {
         get {return numericalEngineTypes;}
      }
      #endregion
   }
}
