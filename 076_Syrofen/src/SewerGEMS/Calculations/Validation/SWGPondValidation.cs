/*
 * Adapts pond validation for SewerGEMS by swapping in SWGInflowValidation for inflow checks. The
 * base class, which also receives the hydrology and hydraulics runner, does the rest.
 */
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
  public class SWGPondValidation : PondValidation
    {
      private IField sanitaryFlowField;
      private SanitaryLoadValidation sanitaryLoadValidate;

      public SWGPondValidation(DomainNetworkElementInput networkinput,
                                                 SupportElementElementInput supportinput,
                                                 IHydrologyHydraulicsRunner hhRunner,
                                                 InputData inputData,
                                                 IUserNotificationManager userNotificationMan,
                                                 System.Collections.IDictionary numericFormatterMap,
                                                 License license)
        : base(networkinput, supportinput, hhRunner, inputData, userNotificationMan, numericFormatterMap, license)
      {
      }

      protected override void ValidateSanitaryFlow()
      {
      }
      /// <summary>
      /// Built once per instance into the base's inflowValidate field, so inflow checks for ponds
      /// report a base inflow below -0.0001 CFS.
      /// </summary>
      protected override InflowValidation InflowValidation
      {
        get
        {
          if (inflowValidate == null)
            inflowValidate = new SWGInflowValidation(NetworkInput);

          return inflowValidate;
        }
      }

      private SanitaryLoadValidation SanitaryLoadValidation
      {
        get
        {
          // Created on first read and cached; the cast requires NetworkInput to be an
          // IxsalioDomainNetworkElementInput.
          if (sanitaryLoadValidate == null)
            sanitaryLoadValidate = new SanitaryLoadValidation((IxsalioDomainNetworkElementInput)NetworkInput);
          return sanitaryLoadValidate;
        }
      }

      /// <summary>
      /// Looked up once and cached; requires NetworkInput to be a
      /// IxsalioDomainNetworkElementInput.
      /// </summary>
      private IField PondSanitaryFlowField
      {
        get
        {
          if (sanitaryFlowField == null)
          {
            // The field comes from the pond manager of the Ixsalio data set. It uses the same
            // field and category names as the manhole and wet well sanitary load lookups.
            PondElementManager pondMan = ((IxsalioDomainNetworkElementInput)NetworkInput).DomainDataSet.PondElementManager;
            sanitaryFlowField = pondMan.DomainElementField("SanitaryLoads", "SanitaryLoading");
          }
          return sanitaryFlowField;
        }
      }
  }
}
