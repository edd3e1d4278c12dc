namespace Syrofen.ModelBuilder
{
  using System.Collections.Generic;

  public interface IModelBuilderUICallback
  {
    /// <summary>
    /// Returns true when the user confirms the form, false when it is cancelled.
    /// </summary>
#if EC_STORAGE // the Oracle and EC sources wait for 017/019/020/021/068
    bool ShowOracleConnectionForm(HmOracleConnectionFormModel formModel);
    string RequestOraclePassword(string userName, string connectionInfoString, bool retrieveOnlyUserTables);
#endif
    /// <summary>
    /// The chosen schema comes back through the ref parameter; the return value says whether the
    /// choice was confirmed.
    /// </summary>
#if EC_STORAGE // the Oracle and EC sources wait for 017/019/020/021/068
    bool ShowAvailableECSchemas(IEnumerable<IHmECSchemaAdapter> ecSchemas, ref IHmECSchemaAdapter selectedSchema);
#endif
    
    /// <summary>
    /// Each StartAnimationForm call should be paired with a StopAnimationForm call, so the progress
    /// form is not left open.
    /// </summary>
    void StartAnimationForm(string task);
    void StopAnimationForm();
  }
}
