/*
 * Exposes the message manager and the project definitions manager of a settings file.
 */
namespace Syrofen.DesignStandards
{
  public interface IDesignStandardSettingsFile
  {
    IDesignStandardMessageManager DesignStandardMessagesManager { get; }
    IDesignStandardManager ProjectDesignStandardDefinitionsManager { get; }
  }
}
