/*
 * Registers the configurator for the plugin under the same name, GUID and description that
 * DocumentProcessorPlugin uses. It answers every setup query permissively: it lists no services,
 * always accepts the platform, never asks for the license wizard, and reports success after copy
 * and delete.
 */
using Bentley.Automation.Extension.Configurator;
using Bentley.Automation.Configuration;
using System.Collections.Generic;

namespace Bentley.Map.Mobile.ICS.Plugin
{
  public class Configurator : ASConfigurator
  {
    public Configurator()
      : base(PluginConstants.PluginName, new System.Guid(PluginConstants.PluginGuid), PluginConstants.PluginDescription)
    {
    }

    public override IEnumerable<ASService> RequiredServices
    {
      get
      {
        return null;
      }
    }

    public override bool DoesPlatformMeetRequirements(ref string errorMessage)
    {
      return true;
    }

    public override bool ShouldLaunchLicenseWizard
    {
      get
      {
        return false;
      }
    }

    public override bool OnAfterPluginCopiedToExtDir(string extDir)
    {
      return true;
    }

    public override bool OnAfterPluginDeletedFromExtDir(string extDir)
    {
      return true;
    }
  }
}
