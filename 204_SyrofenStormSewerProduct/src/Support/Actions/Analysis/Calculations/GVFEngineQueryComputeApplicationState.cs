namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations {
  using Syrofen.Calculations.Melrevik.Domain;
  using Syrofen.Domain;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Support;
  using Syrofen.Support.User;

  /// <summary>
  /// GVF query engine compute application state.
  /// </summary>
  public class GVFEngineQueryComputeApplicationState : IQueryComputeApplicationState {

    /// <summary>
    /// Initializes a new instance of the <see cref="GVFEngineQueryComputeApplicationState"/> class.
    /// </summary>
    /// <param name="isValidating">if set to <c>true</c> [is validating].</param>
    /// <param name="queryApplicationState">State of the query application.</param>
    public GVFEngineQueryComputeApplicationState(
        bool isValidating, 
        IQueryApplicationState queryApplicationState) {
      IsValidating = isValidating;
      QueryApplicationState = queryApplicationState;
    }

    #region Query methods

    /// <summary>
    /// Queries the engine feedback.
    /// </summary>
    /// <typeparam name="IProcessType">The type of process to return.</typeparam>
    /// <returns>The progress adapter for the engine as the requested type.</returns>
    public virtual IProcessType QueryEngineFeedback<IProcessType>() where IProcessType : class, IProcessInProgress {

      // A current project is required; without one, project is null and the next line throws.
      IDomainProject project = QueryApplicationState.QueryCurrentProject<IDomainProject>();
      INumericalEngine numericEngine = project.DomainDataSet.NumericalEngine(
          "GVFEngine");

      // The cast requires the registered "GVFEngine" to implement IMelrevikNumericalEngine,
      // otherwise it throws InvalidCastException.
      IProcessInProgress result = new GVFEngineNumericalEngineProgressAdapter(
          (IMelrevikNumericalEngine)numericEngine,
          IsValidating,
          QueryApplicationState.QueryCurrentProject<IProject>().NumericPresentationManager);

      // Returns null rather than throwing when the requested type is not implemented by the
      // adapter.
      return result as IProcessType;
    }

    #endregion Query methods

    #region Properties

    /// <summary>
    /// Gets or sets the state of the query application.
    /// </summary>
    /// <value>The state of the query application.</value>
    private IQueryApplicationState QueryApplicationState {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is validating.
    /// </summary>
    /// <value><c>true</c> if this instance is validating; otherwise, <c>false</c>.</value>
    private bool IsValidating {
      get;
      set;
    }

    #endregion
  }
}
