/*
 * Adapts manhole validation for SewerGEMS. Sanitary loads are checked through a
 * SanitaryLoadValidation, and inflow checks go through SWGInflowValidation. Every helper it needs
 * is resolved on first use and cached for the life of the instance: the Ixsalio manhole manager,
 * the load count field, the loads field and the validators. Repeated calls for different manhole
 * IDs reuse them.
 */
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
  public class SWGManholeValidation : ManholeValidation
    {
      private IxsalioManholeElementManager manholeMan;
      private IField sanitaryFlowField;
      private SanitaryLoadValidation sanitaryLoadValidate;
      private IField sanitaryLoadCountField;

      public SWGManholeValidation(DomainNetworkElementInput networkinput,
                                              SupportElementElementInput supportinput,
                                              InputData inputData,
                                              IUserNotificationManager userNotificationMan,
                                              System.Collections.IDictionary numericFormatterMap,
                                              License license)
        : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
      {
      }

      protected override void ValidateSanitaryFlow()
      {
        // A manhole whose load count is zero skips the check entirely, so no collection is read
        // for it.
        if ((int)SanitaryLoadCountField.GetValue(ID) > 0)
        {
          // For this manhole ID, the loads field holds a collection manager with its individual
          // load rows.
          ICollectionFieldListManager sanitaryLoadsMan = (ICollectionFieldListManager)ManholeSanitaryFlowField.GetValue(ID);
          // The collection field definition comes from the manhole manager, not the
          // Ixsalio-specific one used for the values.
          ISanitaryLoadsCollectionField sanitaryLoadsCollection = (ISanitaryLoadsCollectionField)networkinput.DomainDataSet.ManholeElementManager.DomainElementField("SanitaryLoads", "SanitaryLoading");
          // Checks the load rows of the manhole currently being validated, identified by ID,
          // within the current scenario.
          SanitaryLoadValidation.Validate(ScenarioId, sanitaryLoadsCollection, sanitaryLoadsMan,
                                                            ID, UserNotifications, NumericFormatterMap, false);
        }
      }

      /// <summary>
      /// Storing SWGInflowValidation in the base's inflowValidate field makes the inflow checks use
      /// its ValidatePatternLoad override, which reports negative base inflow. It is built once per
      /// instance.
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
          // The cast requires NetworkInput to be an IxsalioDomainNetworkElementInput.
          if (sanitaryLoadValidate == null)
            sanitaryLoadValidate = new SanitaryLoadValidation((IxsalioDomainNetworkElementInput)NetworkInput);
          return sanitaryLoadValidate;
        }
      }

      private IxsalioManholeElementManager IxsalioManholeElementManager
      {
        get
        {
          // Both casts must hold: the input must be Ixsalio, and its manhole manager must be an
          // IxsalioManholeElementManager.
          if (manholeMan == null)
            manholeMan = (IxsalioManholeElementManager)((IxsalioDomainNetworkElementInput)NetworkInput).DomainDataSet.ManholeElementManager;
          return manholeMan;
        }
      }

      private IField ManholeSanitaryFlowField
      {
        get
        {
          if (sanitaryFlowField == null)
          {
            sanitaryFlowField = IxsalioManholeElementManager.SanitaryLoadingField;
          }
          return sanitaryFlowField;
        }
      }

      private IField SanitaryLoadCountField
      {
        get
        {
          // Read from the generic manhole manager, unlike the loads field, which comes from the
          // Ixsalio manager.
          if (sanitaryLoadCountField == null)
            sanitaryLoadCountField = NetworkInput.DomainDataSet.ManholeElementManager.DomainElementField("SanitaryLoadsCount", "SanitaryLoading");

          return sanitaryLoadCountField;
        }
      }
  }
}
