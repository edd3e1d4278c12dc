/*
 * Adapts wet well validation for SewerGEMS in the same way as the manhole version. A wet well with
 * at least one sanitary load has its load collection checked by SanitaryLoadValidation, and inflow
 * checks run through SWGInflowValidation. The managers, fields and validators are resolved on
 * first use and cached per instance.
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
  public class SWGWetWellValidation : WetWellValidation
  {
    private IxsalioWetWellElementManager wetWellMan;
    private IField sanitaryFlowField;
    private SanitaryLoadValidation sanitaryLoadValidate;
    private IField sanitaryLoadCountField;

    public SWGWetWellValidation(DomainNetworkElementInput networkinput,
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
      // A load count of zero skips the check, so no collection is read for that wet well.
      if ((int)SanitaryLoadCountField.GetValue(ID) > 0)
      {
        // The values come from the Ixsalio wet well manager's loading field. The collection
        // definition on the next line comes from the generic wet well manager.
        ICollectionFieldListManager sanitaryLoadsMan = (ICollectionFieldListManager)WetWellSanitaryFlowField.GetValue(ID);
        ISanitaryLoadsCollectionField sanitaryLoadsCollection = (ISanitaryLoadsCollectionField)networkinput.DomainDataSet.WetWellElementManager.DomainElementField("SanitaryLoads", "SanitaryLoading");
        SanitaryLoadValidation.Validate(ScenarioId, sanitaryLoadsCollection, sanitaryLoadsMan,
                                                          ID, UserNotifications, NumericFormatterMap, false);
      }
    }

    /// <summary>
    /// Stored in the base's inflowValidate field, so inflow checks for wet wells report a base
    /// inflow below -0.0001 CFS.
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
        if (sanitaryLoadValidate == null)
          sanitaryLoadValidate = new SanitaryLoadValidation((IxsalioDomainNetworkElementInput)NetworkInput);
        return sanitaryLoadValidate;
      }
    }

    private IxsalioWetWellElementManager IxsalioWetWellElementManager
    {
      get
      {
        // Both casts must hold: the input must be Ixsalio, and its wet well manager must be an
        // IxsalioWetWellElementManager.
        if (wetWellMan == null)
          wetWellMan = (IxsalioWetWellElementManager)((IxsalioDomainNetworkElementInput)NetworkInput).DomainDataSet.WetWellElementManager;
        return wetWellMan;
      }
    }

    private IField WetWellSanitaryFlowField
    {
      get
      {
        if (sanitaryFlowField == null)
        {
          sanitaryFlowField = IxsalioWetWellElementManager.SanitaryLoadingField;
        }
        return sanitaryFlowField;
      }
    }

    private IField SanitaryLoadCountField
    {
      get
      {
        // Read from the generic wet well manager rather than the Ixsalio one that supplies the
        // loads field.
        if (sanitaryLoadCountField == null)
          sanitaryLoadCountField = NetworkInput.DomainDataSet.WetWellElementManager.DomainElementField("SanitaryLoadsCount", "SanitaryLoading");

        return sanitaryLoadCountField;
      }
    }
  }
}
