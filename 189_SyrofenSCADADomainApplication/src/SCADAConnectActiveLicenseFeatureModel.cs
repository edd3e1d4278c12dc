using System;

using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application
{
  /// <summary>
  /// Provides the licensing restrictions that apply to the use of SCADA signals.
  /// </summary>
  public class SCADAConnectActiveLicenseFeatureModel : ActiveLicenseFeatureModel
  {
    /// <summary>
    /// Constructor of a ActiveLicenseFeatureModel.
    /// This intializes any expected license restrictions and features.
    /// </summary>
    /// <param name="windowOwner">Window handle which is used as a parent for the license user interface (if any).</param>
    /// <param name="emptyProject"> A project which is empty in the EmptyProject State</param>
    /// <param name="shouldCheckForLicense">Input True if the license validation should be performed.
    /// This should only be False when debugging (i.e. writing the code and need to turn off license testing temporarily).</param>
    /// <param name="productId">Integer ID for the product this application manages.</param>
    /// <param name="displayVersion">String form of the application version, as seen by the user.
    /// This is a way of obtaining version text from a constant, as opposed to hard-coding.</param>
    /// <param name="messageHandler">Handles messages to the user.</param>
    public SCADAConnectActiveLicenseFeatureModel(int windowOwner, bool shouldCheckForLicense, int productId,
        string displayVersion, IMessageHandler messageHandler, IProject emptyProject)
      : base(windowOwner, emptyProject, shouldCheckForLicense, productId, displayVersion, messageHandler)
    {
      // Resource key for the warning shown when the signal count reaches the licensed limit.
      ExceedLicenseKey = @"scadaNumberOfSignalsExceededMsgKey";
    }

    #region Properties
    public int ProductID
    {
      get { return XMLicense.Product.ID; }
    }

    /// <summary>
    /// Exposes the protected plural key so ScadaAdapter can format its license-exceeded message.
    /// </summary>
    public string PluralElementKey
    {
      get { return PluralElementTypeKey; }
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Resource key for the plural element name used in license messages.
    /// </summary>
    protected override string PluralElementTypeKey
    {
      get
      {
        return @"scadaSignalsLicenseKey";
      }
    }
    #endregion
  }
}
