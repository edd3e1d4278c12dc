/*
 * Declares the UI hooks the model builder calls: an Oracle connection form, a password prompt, EC
 * schema selection and a busy animation.
 */
namespace Syrofen.ModelBuilder
{
  using System.Collections.Generic;

  public interface IModelBuilderUICallback
  {
    bool ShowOracleConnectionForm(HmOracleConnectionFormModel formModel);
    string RequestOraclePassword(string userName, string connectionInfoString, bool retrieveOnlyUserTables);
    /// <summary>
    /// The chosen schema comes back through the ref parameter rather than the return value.
    /// </summary>
    bool ShowAvailableECSchemas(IEnumerable<IHmECSchemaAdapter> ecSchemas, ref IHmECSchemaAdapter selectedSchema);
    
    void StartAnimationForm(string task);
    void StopAnimationForm();
  }
}
