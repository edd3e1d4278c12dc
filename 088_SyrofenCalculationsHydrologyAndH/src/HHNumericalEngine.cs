/*
 * Checks, runs and reports hydrology and hydraulics calculations over a collection of modeling
 * elements, and raises events around engine loading, simulation, result persistence and each
 * calculation. ValidateImpl and RunImpl follow the same path: save the active scenario ID, build a
 * GenericNumericalEngineInput, walk the elements while switching the active scenario, and hand
 * each element to an adapter made by NewEngineAdapter. Per-element notification exceptions are
 * caught so the loop continues. Afterwards the input is disposed, the saved scenario is restored,
 * and CheckUserNotifications rethrows the gathered notifications. License checks compare the pond
 * element count with the size the stored license allows.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain
{
   /// <summary>
   /// A numerical engine with a substance-specific interface, but no substance-specific 
   /// functionality.
   /// </summary>
   public class HHNumericalEngine : ValidatingNumericalEngineBase, IHHNumericalEngine
   {
      #region Constructors

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="domainDataSet"></param>
      /// <param name="numericalEngineTypeName"></param>
      public HHNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
			: base(domainDataSet, numericalEngineTypeName)
      {}
      #endregion

      #region Public Methods And Properties

      /// <summary>
      /// Stores the license that CheckApplicationLicense validates; until this is called
      /// ApplicationLicense is null, and ValidateLicensingInfo returns false for a null license.
      /// </summary>
      public void SetLicensingInfo(License license)
      {
         ApplicationLicense = license;
      }

      public event EventHandler EngineLoadStarted;

      /// <summary>
      /// Handlers are invoked only when at least one is subscribed; the same null-check pattern is
      /// used by every engine event raiser below.
      /// </summary>
      public void OnEngineLoadStarted()
      {
         if (this.EngineLoadStarted != null)
            EngineLoadStarted(this, System.EventArgs.Empty);
      }

      public event EngineLoadStepStartedEventHandler EngineLoadStepStarted;

      /// <summary>
      /// Returns the Cancel flag a handler set on the shared event args, so the caller can abandon
      /// loading; with no subscribers it returns false.
      /// </summary>
      public bool OnEngineLoadStepStarted(string description)
      {
         EngineLoadStepStartedEventArgs e = new EngineLoadStepStartedEventArgs(description);
         bool ret = false;
         if (this.EngineLoadStepStarted != null)
         {
            this.EngineLoadStepStarted(this, e);
            ret = e.Cancel;
         }

         return ret;
      }

      public event EngineLoadProgressEventHandler EngineLoadProgress;

      public void OnEngineLoadProgress(int progress)
      {
         if (this.EngineLoadProgress != null)
            EngineLoadProgress(this, new EngineLoadProgressEventArgs(progress));
      }

      public event EventHandler EngineLoadFinished;

      public void OnEngineLoadFinished()
      {
         if (this.EngineLoadFinished != null)
            EngineLoadFinished(this, System.EventArgs.Empty);
      }


      public event EventHandler EngineSimulationStarted;

      public void OnEngineSimulationStarted()
      {
         if (this.EngineSimulationStarted != null)
            EngineSimulationStarted(this, System.EventArgs.Empty);
      }

      public event EventHandler EngineSimulationFinished;

      /// <summary>
      /// These parameterless wrappers forward to the EventArgs overloads with EventArgs.Empty.
      /// </summary>
      public void OnCalculationStarted()
      {
         OnCalculationStarted(EventArgs.Empty);
      }

      public void OnCalculationStepStarted()
      {
         OnCalculationStepStarted(EventArgs.Empty);
      }

      /// <summary>
      /// Reports calculation step progress.
      /// </summary>
      /// <param name="args"></param>
      public void OnCalculationProgress(CalculationStepProgressEventArgs args)
      {
         OnCalculationStepProgress(args);
      }

      public void OnCalculationStepFinished()
      {
         OnCalculationStepFinished(EventArgs.Empty);
      }

      public void OnCalculationFinished()
      {
         OnCalculationFinished(EventArgs.Empty);
      }

      public void OnEngineSimulationFinished()
      {
         if (this.EngineSimulationFinished != null)
            EngineSimulationFinished(this, System.EventArgs.Empty);
      }

      public event EventHandler EngineResultsPersistStarted;

      public void OnEngineResultsPersistStarted()
      {
         if (this.EngineResultsPersistStarted != null)
            EngineResultsPersistStarted(this, System.EventArgs.Empty);
      }

      public event EventHandler EngineResultsPersistFinished;

      public void OnEngineResultsPersistFinished()
      {
         if (this.EngineResultsPersistFinished != null)
            EngineResultsPersistFinished(this, System.EventArgs.Empty);
      }

      /// <summary>
      /// Reset to false at the start of ValidateImpl and RunImpl; no code in this class sets it to
      /// true.
      /// </summary>
      public bool IsCanceled { get; set; }

      public IProcessInProgress ProcessInProgress { get; set; }

      #endregion

      #region Protected Methods and Properties

      /// <summary>
      /// Validates each element in turn; a failure in one element is recorded and the remaining
      /// elements are still validated.
      /// </summary>
      protected override void ValidateImpl(ModelingElementCollection scenarios)
      {
         IsCanceled = false;
         OnCalculationStarted();

         INumericalEngineInput engineInput = null;
         List<IUserNotification> masterUserNotifications = new List<IUserNotification>();

         // Saved so the finally block can put it back after the loop has switched scenarios.
         int currentActiveScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;

         try
         {
            engineInput = new GenericNumericalEngineInput(DomainDataSet);
            engineInput.SetErrorSource("HydrologyValidationSource");
            for (int index = 0; index < scenarios.Count; index++)
            {
               IHHModelingElement element = scenarios[index] as IHHModelingElement;
               if (element.ModelingElementType == ModelingElementType.Scenario)
               {
                  // The ID is made positive before use, so an element Id of -5 makes scenario 5
                  // active both in the engine input and in the data set.
                  engineInput.SetActiveScenario(Math.Abs(element.Id), null);
                  DomainDataSet.ScenarioManager.ActiveScenarioID = Math.Abs(element.Id);
               }
               else
               {
                  // Non-scenario elements are validated against whichever scenario is currently
                  // active, which may be one set by an earlier iteration.
                  engineInput.SetActiveScenario(DomainDataSet.ScenarioManager.ActiveScenarioID, null);
               }

               OnScenarioCalculationStarted(new ScenarioCalculationEventArgs(engineInput.ActiveScenario));
               try
               {
                  ValidateElement(element, engineInput);
               }
               catch (EngineWarningsException warningsException)
               {
                  // Warnings go into the same list as fatal errors here, so during validation any
                  // warning ends in an EngineFatalErrorException from CheckUserNotifications.
                  List<IUserNotification> warnings = new List<IUserNotification>();
                  // Iterating to GetUpperBound(0) inclusive copies every entry of the notification
                  // array.
                  for (int n = 0; n <= warningsException.UserNotifications.GetUpperBound(0); n++)
                  {
                     warnings.Add(warningsException.UserNotifications[n]);
                  }
                  masterUserNotifications.AddRange(warnings);
               }
               catch (EngineFatalErrorException exception)
               {
                  List<IUserNotification> errors = new List<IUserNotification>();
                  for (int n = 0; n <= exception.UserNotifications.GetUpperBound(0); n++)
                  {
                     errors.Add(exception.UserNotifications[n]);
                  }
                  masterUserNotifications.AddRange(errors);
               }
               finally
               {
                  // Raised in finally so every ScenarioCalculationStarted is matched by a finished
                  // event even when validation throws.
                  OnScenarioCalculationFinished(new ScenarioCalculationEventArgs(engineInput.ActiveScenario));
               }
            }
         }
         finally
         {
            engineInput.DisposeCaches();
            DisposeLibrary.SafeDispose<INumericalEngineInput>(ref engineInput);
            engineInput = null;
            // Restores the saved scenario whether validation succeeded or threw, so the data set
            // is not left on the last scenario processed.
            DomainDataSet.ScenarioManager.ActiveScenarioID = currentActiveScenarioID;
            OnCalculationFinished();
         }

         // Runs only after cleanup and OnCalculationFinished, so notifications surface after all
         // scenarios were tried and resources released.
         CheckUserNotifications(masterUserNotifications, new List<IUserNotification>());
      }

      /// <summary>
      /// Unlike ValidateImpl, the license is checked once up front, the engine input is built with
      /// an extra true argument, and warnings are collected apart from fatal errors.
      /// </summary>
      protected override void RunImpl(ModelingElementCollection scenarios)
      {
         IsCanceled = false;
         OnCalculationStarted(System.EventArgs.Empty);

         // Initialize engine input object...
         INumericalEngineInput engineInput = null;
         List<IUserNotification> masterUserNotifications = new List<IUserNotification>();
         List<IUserNotification> masterWarningUserNotifications = new List<IUserNotification>();

         //Keep a backup of the current scenario
         int currentActiveScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
         try
         {
            //Only perform the application license check if not in unit test.
            if (!TestUnitPermission.IsTestUnitRunning())
               CheckApplicationLicense(scenarios);

            engineInput = new GenericNumericalEngineInput(DomainDataSet, true);
            engineInput.SetErrorSource("HydrologyValidationSource");
            for (int index = 0; index < scenarios.Count; index++)
            {
               // Scenario events here carry EventArgs.Empty rather than the active scenario.
               OnScenarioCalculationStarted(System.EventArgs.Empty);
               try
               {
                  //Data Validation.  Check to see if the scenario passed in is an active scenario.  If it is an active scenario, save the id of 
                  //the active scenario in a variable, set the active scenario id of the domaindataset to the incoming scenario and then run the 
                  //calculation.  Restore the active scenario id in the domaindataset to the orignial id once the calculation is complete. 
                  if (scenarios[index].ModelingElementType == ModelingElementType.Scenario)
                  { 
                     // Only scenario elements change the active scenario, and it is not reset
                     // between iterations, so a later non-scenario element runs under the last
                     // scenario set.
                     DomainDataSet.ScenarioManager.ActiveScenarioID = Math.Abs(scenarios[index].Id);
                  }

                  RunCalculation(engineInput, scenarios[index]);
               }
               catch (EngineFatalErrorException exception)
               {

                  List<IUserNotification> errors = new List<IUserNotification>();
                  for (int n = 0; n <= exception.UserNotifications.GetUpperBound(0); n++)
                  {
                     errors.Add(exception.UserNotifications[n]);
                  }
                  masterUserNotifications.AddRange(errors);
               }
               catch (EngineWarningsException warningsException)
               {
                  // Kept separate so that in a run, warnings alone raise EngineWarningsException
                  // rather than a fatal error.
                  List<IUserNotification> warnings = new List<IUserNotification>();
                  for (int n = 0; n <= warningsException.UserNotifications.GetUpperBound(0); n++)
                  {
                     warnings.Add(warningsException.UserNotifications[n]);
                  }
                  masterWarningUserNotifications.AddRange(warnings); 
               }
               finally
               {
                   OnScenarioCalculationFinished(System.EventArgs.Empty);
               }
            }
         }
         finally
         {
            // engineInput is still null if the license check or the constructor threw, so caches
            // are released only when the input exists.
            if (engineInput != null)
               engineInput.DisposeCaches();
            DisposeLibrary.SafeDispose<INumericalEngineInput>(ref engineInput);
            engineInput = null;
            //Restore the current scenario id to the regualr active scenario prior to exiting the method out.  
            DomainDataSet.ScenarioManager.ActiveScenarioID = currentActiveScenarioID;
            OnCalculationFinished(System.EventArgs.Empty);
         }

         CheckUserNotifications(masterUserNotifications, masterWarningUserNotifications);
      }

      /// <summary>
      /// Gives results access bound to both this engine and its data set.
      /// </summary>
      protected override IResultDataConnection NewResultDataConnection()
      {
         return new HHResultDataConnection(DomainDataSet, this);
      }

      /// <summary>
      /// True only when the license exists, its product ID is in GetAllowProductIds, analysis is
      /// enabled, and the size is unlimited or at least elementCount; for example SizeEnabled 100
      /// passes 100 elements but fails 120.
      /// </summary>
      protected bool ValidateLicensingInfo(License license, int elementCount)
      {
         if (license != null)
         {
            int[] productIds = GetAllowProductIds();
            if (Array.IndexOf(productIds, license.Product.ID) > -1 && license.IsAnalysisEnabledMessage(false))
            {
               //
               // Add support for unlimited models
               //
               if (((license.SizeEnabled == ProductRelease.UnlimitedSize)) ||
                  ((license.SizeEnabled >= elementCount)))
               {
                  return true;
               }
               else
               {
                  return false;
               }
            }
            else
            {
               return false;
            }
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// Subclasses override this to accept other product IDs; ValidateLicensingInfo matches with
      /// Array.IndexOf.
      /// </summary>
      protected virtual int[] GetAllowProductIds()
      {
         return new int[] { 1233 };
      }

      #endregion

      #region private methods and properties

      /// <summary>
      /// The element is wrapped in a one-item collection because CheckApplicationLicense inspects
      /// only the first entry of its argument.
      /// </summary>
      private void ValidateElement(IHHModelingElement element, INumericalEngineInput engineInput)
      {
         ModelingElementCollection scenarios = new ModelingElementCollection();
         scenarios.Add(element);

         IHHSolverEngineAdapter engineAdapter = NewEngineAdapter(engineInput, element);

         CheckApplicationLicense(scenarios);

         try
         {
            // The adapter is closed and disposed in finally whether Validate returns or throws.
            engineAdapter.Validate();
         }
         finally
         {
            engineAdapter.Close();
            engineAdapter.Dispose();
            engineAdapter = null;
         }
      }

      /// <summary>
      /// Errors take precedence: if any exist, warnings are appended and a single
      /// EngineFatalErrorException carries both; otherwise warnings alone throw
      /// EngineWarningsException; with both lists empty nothing is thrown.
      /// </summary>
      private void CheckUserNotifications(List<IUserNotification> masterUserNotifications, List<IUserNotification> masterWarningUserNotifications)
      {
         if (masterUserNotifications.Count > 0)
         {
            masterUserNotifications.AddRange(masterWarningUserNotifications);
            throw new EngineFatalErrorException(masterUserNotifications.ToArray());
         }

         if (masterWarningUserNotifications.Count > 0)
            throw new EngineWarningsException(masterWarningUserNotifications.ToArray());
      }

      /// <summary>
      /// Skipped when CheckLicense is false or a unit test is running, and only applied when the
      /// first element is a scenario; the count compared against the license is the number of
      /// elements in the pond element manager.
      /// </summary>
      private void CheckApplicationLicense(ModelingElementCollection scenarios)
      {
         if (CheckLicense && !TestUnitPermission.IsTestUnitRunning())
         {
            int elementCount = int.MaxValue;
            if (scenarios[0].ModelingElementType == ModelingElementType.Scenario)
            {
               IDomainElementManager mgr = DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
               elementCount = mgr.Count;
               if (!ValidateLicensingInfo(ApplicationLicense, elementCount))
               {
                  // The notification uses the absolute scenario ID for both element references and
                  // the fixed key "AnalysisNotEnabled" for lookup.
                  IUserNotification userMsg = new CalculationUserNotification((int)scenarios[0].ModelingElementType,
                     NotificationLevel.Error, "AnalysisNotEnabled", "PreCalculationSource", Math.Abs(scenarios[0].Id), string.Empty, Math.Abs(scenarios[0].Id));
                  throw new EngineFatalErrorException(new IUserNotification[] { userMsg });
               }
            }
         }
      }

      /// <summary>
      /// Override and return false to skip the license check.
      /// </summary>
      protected virtual bool CheckLicense
      {
         // When this returns false CheckApplicationLicense does nothing, so neither RunImpl nor
         // ValidateElement reaches ValidateLicensingInfo.
         get { return true; }
      }

      /// <summary>
      /// Raises EngineLoadStarted, builds an adapter, then loads and runs it; subclasses may
      /// override this to change how a single element is calculated.
      /// </summary>
      protected virtual void RunCalculation(INumericalEngineInput engineInput, IModelingElement element)
      {
         OnEngineLoadStarted();

         IHHSolverEngineAdapter engineAdapter = NewEngineAdapter(engineInput, element);

         // The start time is taken after the adapter is built but before Load, and handed to Run.
         long startTicks = DateTime.Now.Ticks;

         try
         {
            engineAdapter.Load(false);
            engineAdapter.Run(startTicks);
         }
         finally
         {
            // Close then Dispose happen even when Load or Run throws, so the adapter never
            // outlives one element.
            engineAdapter.Close();
            engineAdapter.Dispose();
         }

      }

      //Return an engine adapter
      protected virtual IHHSolverEngineAdapter NewEngineAdapter(INumericalEngineInput engineInput, IModelingElement element)
      {
         // Shared factory for RunCalculation and ValidateElement; overriding it swaps the solver
         // adapter for both paths.
         return new HHSolverEngineAdapter(DomainDataSet, this, engineInput, element);
      }

      /// <summary>
      /// Only SetLicensingInfo assigns this, and the private setter keeps subclasses from replacing
      /// it directly.
      /// </summary>
      protected License ApplicationLicense { get; private set; }
      #endregion
   }   
}
