namespace Syrofen.Calculations.GravityDerived.Support
{
  using System.Collections.Generic;
  using Syrofen.Domain;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Framework.Support;
  using ConduitShapeType = Syrofen.Framework.Support.ConduitShapeType;
  using Syrofen.Hydraulics.UniformFlowSections;
  using Syrofen.Support.Support;

  /// <summary>
  /// Derived Element Conduit result calculator.  Performs calculations
  /// related to capacity with respect to conduit elements for the Storm engine.
  /// </summary>
  public class ConduitHelper : LinkHelper
  {

    #region Member Variables

    // Capacity Solver used for calculations
    //
    private CapacitySolver _capSolver = new CapacitySolver();


    private string _currentEngine;
    private IField _isRevesedField;
    #endregion

    #region Constructors

    /// <summary>
    /// Conduit Helper constructor
    /// </summary>
    /// <param name="dataSet">The current active domain dataset.</param>
    public ConduitHelper(IDomainDataSet dataSet)
      : base(dataSet)
    {
      DerivedEngineLibrary library = DerivedEngineLibrary.Instance(dataSet);
      _currentEngine = library.CurrenCalcEngine;
    }
    #endregion

    #region Abstract/Virtual Methods of Base Class

    /// <summary>
    /// Initializes the Fields for the Conduit
    /// </summary>
    protected override void InitializeFields()
    {
      base.InitializeFields();
      AddField("Physical_NumberOfBarrels", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
    }

    /// <summary>
    /// The rise is element 0 of the shape parameters, or NaN when the array is empty.
    /// </summary>
    public override double GetLinkRise(int elementID, int physID, int scenarioID)
    {
      //Get the shape parameters of the link
      DerivedEngineLibrary library = DerivedEngineLibrary.Instance(DataSet);
      Syrofen.Framework.Support.ConduitShapeType shapetype;
      double[] shapeParams = library.GetShapeParameters(elementID, physID, out shapetype);

      if (shapeParams.Length != 0)
      {
        return shapeParams[0];
      }
      else
      {
        return double.NaN;
      }
    }

    /// <summary>
    /// Calculates the Full Flow Area of the Link
    /// </summary>
    /// <param name="elementID">ElementID for this Link</param>
    /// <param name="physID">Active PhysScenario</param>
    /// <param name="scenarioID">ScenarioID for this Link</param>
    /// <returns>Full Flow Area</returns>
    public override double GetFullFlowArea(int elementID, int physID, int scenarioID)
    {
      //Get the shape parameters of the link
      DerivedEngineLibrary library = DerivedEngineLibrary.Instance(DataSet);
      Syrofen.Framework.Support.ConduitShapeType shapetype;
      double[] shapeParams = library.GetShapeParameters(elementID, physID, out shapetype);
      // The full area scales with the barrel count, so two barrels of area 0.5 give 1.0.
      int numberOfBarrels = (int)GetValue(elementID, "Physical_NumberOfBarrels", physID);

      // Irregular shapes have no parametric section, so their area comes from the depth and width
      // lists instead.
      if (shapetype == ConduitShapeType.IrregularChannelType)
      {
        GenericPair<List<double>, List<double>> irregularData = library.GetIrregularClosedSectionData(elementID, physID);
        return numberOfBarrels * _capSolver.SolveFullAreaForIrregularClosed(irregularData.First.ToArray(), irregularData.Second.ToArray());
      }
      else
      {
        return numberOfBarrels * _capSolver.SolveFullArea(shapetype, shapeParams);
      }
    }
    #endregion

    /// <summary>
    /// Returns 1 for normal direction and -1 for reversed, and the reversal flag is consulted only
    /// for the GVFPressureEngine engine.
    /// </summary>
    protected override int IsReversed(int elementID)
    {
      if (_currentEngine == "GVFPressureEngine")
      {
        object reverseObj = IsReversedField.GetValue(elementID);
        if (reverseObj is bool)
        {
          // Reversed Field returns true if the field is reversed by user.
          return (bool)reverseObj == false ? 1 : -1;
        }
        else
        {
          return 1;
        }
      }
      else
      {
        return 1;
      }
    }

    protected override DomainElementType LinkType
    {
      get { return DomainElementType.ConduitElementManager; }
    }


    /// <summary>
    /// Gets the <see cref="IField"/> that represents 
    /// the IsReversed field.
    /// </summary>
    private IField IsReversedField
    {
      get
      {
        // The result field is looked up once per engine name and then cached.
        if (_isRevesedField == null)
        {
          _isRevesedField = DataSet.FieldManager.ResultField("ReversibleLinkResults_IsReversed", _currentEngine, "ReversibleLinkResults");
        }
        return _isRevesedField;
      }
    }
  }
}
