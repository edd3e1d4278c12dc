/*
 * Reads one flow–headloss curve from the generic headloss support elements and returns it as a
 * list of points. The curve is fetched by its ID as a collection field, and its flow and headloss
 * columns are read in cubic feet per second and feet. The table is then checked with error-level
 * notifications, and the rows are paired into Point objects. The element manager and the
 * validation helper are both created lazily, and the validator reuses that same manager.
 */
using System.Collections;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Melrevik
{
   public class FlowHeadlossCurveDataReader : MelrevikElementDataReaderBase
   {
      private Syrofen.Domain.ISupportElementManager m_genericHeadlossElementManager;
      #region Constructors
      public FlowHeadlossCurveDataReader(MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput)
         : base(engineDataReader, engineInput)
      {
      }
      #endregion Constructors

      /// <summary>
      /// Returns an ArrayList of Point(flow, headloss), one per row of the curve's flow column. The
      /// validation calls run before the list is built, and isValidating is forwarded to each of
      /// them unchanged.
      /// </summary>
      public ArrayList GetHeadlossCurveCurve(int curveId, bool isValidating)
      {
         Syrofen.Support.Support.IField flowField_Fields = GenericHeadlossElementManager.SupportElementField("GenericFlowHeadlossCurve");
         Syrofen.Domain.ICollectionFieldListManager curveFields = (Syrofen.Domain.ICollectionFieldListManager)flowField_Fields.GetValue(curveId);

         // The working units are assigned before GetValues is called below, so the returned
         // numbers come back as cubic feet per second for flow and feet for headloss, whatever
         // units are set elsewhere.
         Syrofen.Support.Support.IField flowField = curveFields.Field("GenericFlowHeadlossCurve_Flow");
         ((Syrofen.Domain.IUnitizedField)flowField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicFeetPerSecond;
         Syrofen.Support.Support.IField headlossField = curveFields.Field("GenericFlowHeadlossCurve_Headloss");
         ((Syrofen.Domain.IUnitizedField)headlossField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;

         IDictionary flows = flowField.GetValues();
         IDictionary headlosses = headlossField.GetValues();
      
         string curveLabel = GetElementLabel(curveId);
         NotificationLevel notificationLevel = NotificationLevel.Error;
         // This label is built from localized text plus the curve's element label, and it names
         // the table in every notification raised below.
         string curveText = Syrofen.Support.Support.TextManager.Current["Flow-HeadlossCurve"] + " " + curveLabel + " " + Syrofen.Support.Support.TextManager.Current["Flow-Headloss"];
         // Passes 2 as the item-count argument for the flow table, at error level.
         ElementValidation.ValidateNumberOfItemsInTable(notificationLevel, 0, curveText, 2, flows, isValidating);
         
         string flowColumnName = Syrofen.Support.Support.TextManager.Current["Flow"];
         // Flows are checked for ascending order and non-negativity; headlosses are checked only
         // for non-negativity.
         ElementValidation.ValidateDataInAscendingOrder(notificationLevel, 0, flowColumnName, curveText, flows, isValidating);
         ElementValidation.ValidateDataNonNegative(notificationLevel, 0, flowColumnName, curveText, flows, isValidating);
         
         string headlossColumnName = Syrofen.Support.Support.TextManager.Current["Headloss"];
         ElementValidation.ValidateDataNonNegative(notificationLevel, 0, headlossColumnName, curveText, headlosses, isValidating);

         int curveDataCount = flows.Count;
         ArrayList curveData = new ArrayList(curveDataCount);
         // Rows are looked up by integer keys 0 to Count-1 of the flow dictionary, so both columns
         // are expected to use the same contiguous row keys. For example, three flow rows give
         // (flow[0], headloss[0]), (flow[1], headloss[1]), (flow[2], headloss[2]).
         for (int i = 0; i < curveDataCount; i++)
         {
            double flow = (double)flows[i];
            double headloss = (double)headlosses[i];
            Point pt = new Point(flow, headloss);
            curveData.Add(pt);
         }
         return curveData;
      }
      public bool ContainsFlowHeadlossCurve(int curveId)
      {
         return GenericHeadlossElementManager.Exists(curveId);
      }
      #region Properties

      /// <summary>
      /// Fetched from the domain data set on first use and cached for the reader's lifetime;
      /// ElementValidation depends on it as well.
      /// </summary>
      private Syrofen.Domain.ISupportElementManager GenericHeadlossElementManager
      {
         get
         {
            if (m_genericHeadlossElementManager == null) m_genericHeadlossElementManager = EngineInput.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.GenericHeadlossElementManager);
            return m_genericHeadlossElementManager;
         }
      }

      private ElementValidationBase m_elementValidation;
      /// <summary>
      /// Created once, on first use, with the active scenario and the headloss element manager;
      /// notifications go to the engine data reader's shared validation list.
      /// </summary>
      private ElementValidationBase ElementValidation
      {
         get
         {
            if (m_elementValidation == null)
               m_elementValidation = new ElementValidationBase(EngineInput.ActiveScenario, GenericHeadlossElementManager, EngineDataReader.ValidationUserNotifications);
            return m_elementValidation;
         }
      }

      #endregion Properties
   }
}
