/*
 * Serves as the base for curve graph models that compute a curve for one element and then build
 * its graph series. Compute runs the derived validation, activity check and computation in that
 * order, and builds the graph only after a successful computation. The constructor keeps the data
 * set, curve element, numerical engine and license for derived classes. Derived classes also set
 * the warning flags and may fill the field arrays and GraphSeriesMap.
 */
using System.Collections.Generic;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
   using Syrofen.LicensingFacade;
   using Syrofen.Water.Forms.Support.Components.Curves;
   #region Class GeneralCurveGraphModelBase

   public abstract class GeneralCurveGraphModelBase : GraphModelBase,  IGeneralCurveGraphModel
   {

       #region Fields (10) 

      private IDomainDataSet m_domainDataSet;
      private GeneralCurvePressureUnitizedField[] m_pressureFields;
      private GeneralCurveFlowUnitizedField[] m_flowFields;
      private GeneralCurveHeadUnitizedField[] m_headFields;
      /// <summary>
      /// Set by derived classes and exposed read-only through the Has properties below.
      /// </summary>
      protected bool m_hasUnbalancedCurvePoints;
      protected bool m_hasNonSolvableCurvePoints;
      private GeneralCurveElementBase m_curveElement;
      private INumericalEngine m_numericalEngine;
      protected bool m_hasPDDWithThresholdPressure;
      private License m_license;

       #endregion Fields 

       #region Constructors (1) 

      /// <summary>
      /// Creates a new instance of the GeneralCurveGraphModelBase class.
      /// </summary>
      /// <param name="domainDataSet"></param>
      /// <param name="npm"></param>
      public GeneralCurveGraphModelBase(IDomainDataSet domainDataSet, NumericPresentationManager npm, GeneralCurveElementBase curveElement, INumericalEngine numericalEngine, License license)
         : base(npm)
      {
         m_domainDataSet = domainDataSet;
         m_curveElement = curveElement;
         m_numericalEngine = numericalEngine;
         m_license = license;
         // Created empty here; derived code fills it with the series lists, keyed by a double.
         GraphSeriesMap = new Dictionary<double, IList<IGraphSeriesModel>>();
      }

       #endregion Constructors 

       #region Properties 

      public bool Compute(int id, double flow, int numberOfIntervals, int[] timeSteps)
      {
         // An id that fails validation returns false without running the computation.
         if (ValidateImpl(id))
         {
            // The && short-circuits, so an inactive id skips ComputeImpl and yields false; the
            // graph is built with invert false only when the computation succeeded.
            bool result = IsActive(id) && ComputeImpl(id, flow, numberOfIntervals, timeSteps);
            if (result)
            {
               InitializeGraph(id, timeSteps, false);               
            }

            return result;
         }
         return false;
      }

      /// <summary>
      /// Does nothing here unless a derived class overrides it.
      /// </summary>
      public virtual void ReinitializeGraph(int id, int[] timeSteps, int numberOfIntervals, 
         GeneralCurveFlowUnitizedField[] flowField, GeneralCurveHeadUnitizedField[] headField)
      {      }      

      public GeneralCurveHeadUnitizedField[] HeadFields
      {
         get { return m_headFields; }
         set { m_headFields = value; }
      }

      public GeneralCurveFlowUnitizedField[] FlowFields
      {
         get { return m_flowFields; }
         set { m_flowFields = value; }
      }

      public bool HasUnbalancedCurvePoints
      {
          get { return m_hasUnbalancedCurvePoints; }
      }

      public bool HasNonSolvableCurvePoints
      {
          get { return m_hasNonSolvableCurvePoints; }
      }

      public bool HasPDDWithThresholdPressure
      {
          get { return m_hasPDDWithThresholdPressure; }
      }

      public IDictionary<double, IList<IGraphSeriesModel>> GraphSeriesMap
      {
         // Only this class can replace the dictionary, but callers can still change its contents
         // through the interface.
         get; private set;
      }

      protected string TimeInDisplayUnits(double timeStepInSeconds)
      {
         // Looks up the minutes formatter so the stored seconds are shown in its display unit; for
         // example, 3600 seconds would display as 60 if that unit is minutes.
         NumericFormatter formatter = NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Minutes)];

         NumericConversionHandler conversion = new NumericConversionHandler(Unit.Seconds, formatter);
         // Fills the TimeInDisplayUnits text with the converted number and the unit label.
         return TextManager.Current["TimeInDisplayUnits", new string[] { conversion.ViewStringFromStorageDouble(timeStepInSeconds), formatter.DisplayUnit.Label }];
      }      

      protected IDomainDataSet DomainDataSet
      {
         get { return m_domainDataSet; }
      }

      protected GeneralCurvePressureUnitizedField[] PressureFields
      {
         get { return m_pressureFields; }
         set { m_pressureFields = value; }
      }

      protected INumericalEngine NumericalEngine
      {
         get { return m_numericalEngine; }
      }

      protected GeneralCurveElementBase CurveElement
      {
         get { return m_curveElement; }
      }

      protected License XMLicense
      {
         get { return m_license; }
      }

       #endregion Properties 

       #region Methods (4) 

       // Protected Methods (4) 

      protected abstract bool ValidateImpl(int id);

      /// <summary>
      /// Returns whether the computation succeeded; a false result stops Compute before the graph
      /// is built.
      /// </summary>
      protected abstract bool ComputeImpl(int id, double flow, int numberOfIntervals, int[] timeSteps);

      protected abstract void InitializeGraph(int id, int[] timeSteps, bool invert);

      protected abstract bool IsActive(int id);

       #endregion Methods 
   }
   #endregion // Class GeneralCurveGraphModelBase
}
