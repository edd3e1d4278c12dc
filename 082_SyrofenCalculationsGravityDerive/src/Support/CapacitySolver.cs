/*
 * Turns a conduit shape and its parameter array into a uniform-flow section object, then reports
 * either its full-flow area or its normal discharge. For capacity, the public SolveCapacity reads
 * the rise from channelParameters[0] and replaces any slope whose magnitude is below 0.00001,
 * negative ones included, with 0.000001. It then builds the section through GetNewSection and
 * hands it to the private overload, which attaches a friction method, roughness, slope and a depth
 * of rise × fraction full. SolveFullArea uses the same section factory. Empty parameters, shapes
 * without a section model and solver exceptions come back as NaN. KinematicViscosity is copied
 * onto the section only for Darcy-Weisbach, so it should be set before those capacities are
 * solved.
 */
namespace Syrofen.Calculations.GravityDerived.Support
{
  using System;
  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Framework;
  using Syrofen.Framework.Support;
  using Syrofen.Hydraulics.FrictionMethods;
  using Syrofen.Hydraulics.UniformFlowSections;
  using Syrofen.Support.Library;
  using Syrofen.Support.Support;
  using Syrofen.Support.User;
  using ConduitShapeType = Syrofen.Framework.Support.ConduitShapeType;

  public class CapacitySolver
  {
    #region Private Member Variables
    
    /// <summary>
    /// Created on first read of the private CircularSection property and then kept for the life of
    /// this solver.
    /// </summary>
    private CircularSection m_circularSection;
    /// <summary>
    /// Stays 0 until the KinematicViscosity setter is called.
    /// </summary>
    private double m_KinematicViscosity;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a new capacity solver.
    /// </summary>
    public CapacitySolver()
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Solves the Full Flow Capacity of Pipe, given the Shape Parameters From Catalog
    /// and Engine default
    /// </summary>
    /// <param name="condshape">Conduit Shape Type</param>
    /// <param name="channelParameters">Sections Parameters</param>
    /// <param name="slope">Link Slope</param>
    /// <param name="frictionmethod">Determining Friction Method</param>
    /// <param name="darcyFrictionFactorMethod">Friction factor method used with Darcy-Weisbach.</param>
    /// <param name="roughness">Link Roughness</param>
    /// <param name="fractionfull">The fractionfull for depth.</param>
    /// <returns>Flow Capacity</returns>
    public double SolveCapacity(ConduitShapeType condshape, double[] channelParameters, double slope, FrictionMethodTypeEnum frictionmethod, DarcyFrictionFactorMethodEnum darcyFrictionFactorMethod, double roughness, double fractionfull)
    {
      double rise = 0;
      

      // Every shape reads its rise from index 0, so an empty array has nothing to build from and
      // yields NaN.
      if (channelParameters.Length != 0)
      {
        rise = channelParameters[0];
      }
      else
      {
        return double.NaN;
      }

      //Fix for defect: 4170 avoid extremely small slope.
      if (Math.Abs(slope) < 0.00001)
        slope = 0.000001;

      UniformFlowSectionBase section = GetNewSection(condshape, channelParameters, rise);

      // Null comes from virtual, irregular channel, irregular closed and unknown shapes. Otherwise
      // the depth passed on is rise × fractionfull; for example, a rise of 2.0 and a fractionfull
      // of 0.5 give a flow depth of 1.0.
      if (section == null)
        return double.NaN;

      //Reset the depths based on the fraction full slider.
      return SolveCapacity(section, frictionmethod, darcyFrictionFactorMethod, slope, roughness, (double)rise * fractionfull);
    }


    /// <summary>
    /// Takes matching depth and width arrays with at least two points, otherwise it returns NaN.
    /// The constructor below takes widths before depths.
    /// </summary>
    public double SolveFullAreaForIrregularClosed(double[] depths, double[] widths)
    {
      //Error Check
      if (depths.Length != widths.Length || depths.Length <= 1)
        return double.NaN;

      IrregularClosedSection section = new IrregularClosedSection(widths, depths);
      return section.ComputeFullArea();
    }


    /// <summary>
    /// Returns the full flow area for a given conduit.
    /// </summary>
    /// <param name="condshape"></param>
    /// <param name="channelParameters"></param>
    /// <returns></returns>
    public double SolveFullArea(ConduitShapeType condshape, double[] channelParameters)
    {
      double rise = 0;

      // Same parameter handling as SolveCapacity, but without slope, friction or fraction full,
      // because the full area depends only on the section's geometry.
      if (channelParameters.Length != 0)
      {
        rise = channelParameters[0];
      }
      else
      {
        return double.NaN;
      }

      // Shapes with no section model give null here, which is reported as NaN.
      UniformFlowSectionBase section = GetNewSection(condshape, channelParameters, rise);

      if (section == null)
        return double.NaN;

      return section.ComputeFullArea();
    }



    /// <summary>
    /// Gets a new uniform flow section for the given shape.
    /// </summary>
    /// <param name="condshape">Conduit Shape Type</param>
    /// <param name="channelParameters">Section Parameters</param>
    /// <param name="rise">Rise of the section</param>
    /// <returns>UniformFlowSectionBase</returns>
    public UniformFlowSectionBase GetNewSection(ConduitShapeType condshape, double[] channelParameters, double rise)
    {
      // channelParameters holds the rise at [0] and the span or width at [1]. Some shapes also
      // read [3] to [7]. No case reads [2]. A shape whose extra indexes are missing from the array
      // throws IndexOutOfRangeException instead of returning null.
      UniformFlowSectionBase section = null;

        switch (condshape)
      {
        case ConduitShapeType.Arch:
          section = new GenericArchTableBasedSection((double)rise, channelParameters[1]);
          break;
        case ConduitShapeType.BasketHandlePipeType:
          section = new BasketHandleSection((double)rise);
          break;
        case ConduitShapeType.BoxPipeType:
          section = new BoxSection(channelParameters[1], (double)rise); //dWidth
          break;
        case ConduitShapeType.CatenaryPipeType:
          section = new CatenaryArchTableBasedSection((double)rise);
          break;
        case ConduitShapeType.CircularPipeType:
          section = new CircularSection((double) rise);
          break;
        case ConduitShapeType.EggPipeType:
          section = new EggTableBasedSection((double)rise);
          break;
        case ConduitShapeType.EllipticalPipeType:
          section = new EllipseSection(channelParameters[1], (double)rise);
          break;
        case ConduitShapeType.GothicPipeType:
          section = new GothicTableBasedSection((double)rise);
          break;
        case ConduitShapeType.HorseshoePipeType:
          section = new HorseshoeArchSection((double)rise);
          break;
        case ConduitShapeType.VirtualType:
          section = null;
          break;
        case ConduitShapeType.IrregularChannelType:
          section = null; //They should be using the full flow area function that takes in arrays.
          break;
        case ConduitShapeType.ModBasketHandlePipeType:
          section = new ModifiedBasketHandleSection();
          ((ModifiedBasketHandleSection)section).Rise = (double)rise;
          ((ModifiedBasketHandleSection)section).Span = channelParameters[1];
          break;
        case ConduitShapeType.ParabolicChannel:
          section = new ParabolicSection((double)rise, channelParameters[1]);
          break;
        case ConduitShapeType.PipeArchType:
          // Only the width and rise are multiplied by 12 before construction, so a width of 5.0
          // becomes 60.0. Entries [3] to [7] are passed as they are.
          double dWidth = channelParameters[1] * Convert.ToDouble(12);
          double dRise = (double)rise * Convert.ToDouble(12);
          section = new PipeArchSection(dWidth, dRise, channelParameters[3],
            channelParameters[4], channelParameters[5], channelParameters[6], channelParameters[7]);
          break;
        

        case ConduitShapeType.PowerChannelType:
          section = new PowerFunctionSection((double)rise, channelParameters[1], channelParameters[3]);
          break;
        case ConduitShapeType.RectangularChannel:
          // The height passed is twice the rise, so a rise of 3.0 builds a box 6.0 high, with the
          // width as the first argument.
          section = new BoxSection(channelParameters[1], ((double)rise * Convert.ToDouble(2)));
          break;
        case ConduitShapeType.RectRoundChannelType:
          section = new RectangularRoundBottomSection((double)rise, channelParameters[1], channelParameters[3]);
          break;
        case ConduitShapeType.RectTriangleChannelType:
          section = new RectangularTriangularBottomSection((double)rise, channelParameters[1], channelParameters[3]);
          break;
        case ConduitShapeType.SemiCircularPipeType:
          section = new SemiCircularTableBasedSection((double)rise);
          break;
        case ConduitShapeType.SemiEllipsePipeType:
          section = new SemiEllipticalTableBasedSection((double)rise);
          break;
        case ConduitShapeType.TrapezoidalChannel:
          // The rise is not used for this shape; the arguments come from [3], [5] and [4], in that
          // order.
          section = new TrapezoidalSection(channelParameters[3], channelParameters[5], channelParameters[4]);
          break;
        case ConduitShapeType.TriangularChannel:
          double dSpan = channelParameters[1];
          // Half the span divided by the rise; for example, a span of 4.0 and a rise of 2.0 give
          // 1.0. That value is passed as both of the last two arguments, with 0 first. A rise of 0
          // gives an infinite value.
          double dTheta = 0.5 * dSpan / (double)rise;
          section = new TrapezoidalSection(0, dTheta, dTheta);
          break;
        case ConduitShapeType.IrregularClosedSectionType:
          section = null;
          break;
        default:
          // Unrecognised shapes are traced as a non-critical error and return null, which the
          // public callers turn into NaN.
          TraceLibrary.WriteLine(HmTraceLevel.NonCriticalError, this, "GetNewSection", "ConduitShapeType undefined");
          section = null;
          break;
      }

      return section;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Calculates the capacity of the uniformflow section
    /// </summary>
    /// <param name="section"></param>
    /// <param name="frictionMethod"></param>
    /// <param name="darcyFrictionFactorMethod"></param>
    /// <param name="slope"></param>
    /// <param name="roughness"></param>
    /// <param name="depth"></param>
    /// <returns></returns>
    private double SolveCapacity(UniformFlowSectionBase section, FrictionMethodTypeEnum frictionMethod, DarcyFrictionFactorMethodEnum darcyFrictionFactorMethod, double slope, double roughness, double depth)
    {

      // Darcy-Weisbach uses Colebrook-White only for the ColeB factor method and Swamee-Jain for
      // any other, and it is the only branch that copies the kinematic viscosity. Any friction
      // method not listed leaves the section's friction method as constructed.
      switch (frictionMethod)
      {
        case FrictionMethodTypeEnum.DarcyWeisbach:
          if (darcyFrictionFactorMethod != DarcyFrictionFactorMethodEnum.ColeB)
            section.FrictionMethod = new DarcyWeisbach(new SwameeJain(section.SectionType));
          else
            section.FrictionMethod = new DarcyWeisbach(new ColeBrookWhite(true));
          section.KinematicViscosity = this.KinematicViscosity;
          break;
        case FrictionMethodTypeEnum.Manning:
          section.FrictionMethod = Mannings.Instance;
          break;
        case FrictionMethodTypeEnum.HazenWilliams:
          section.FrictionMethod = HazenWilliams.Instance;
          break;
        case FrictionMethodTypeEnum.Kutter:
          section.FrictionMethod = Kutters.Instance;
          break;
      }

      // These four settings must be in place before the discharge is computed. The critical slope
      // is set equal to the channel slope.
      section.Roughness = roughness;
      section.ChannelSlope = slope;
      section.FlowDepth = depth;
      section.CriticalSlope = slope;

      if (section is ModifiedBasketHandleSection)
      {
        section.CriticalSlope = slope;
      }

      // Make sure capacity calculation is in the valid range.
      double calcCapacity = double.NaN;

      try
      {
        // The absolute value makes adverse slopes report a positive capacity. Any exception thrown
        // by the section's solver is turned into NaN rather than passed on.
        calcCapacity = Math.Abs(section.ComputeNormalDischargeGivenDepth());
      }
      catch
      {
        calcCapacity = double.NaN;
      }

      return calcCapacity;
    }

    /// <summary>
    /// Initialized the uniformflow section
    /// </summary>
    private void InitializeIrregularSection()
    {
    }

    #endregion

    #region Public and Private Properties

    /// <summary>
    /// Gets or sets the Kinematic Viscosity property.
    /// </summary>
    public double KinematicViscosity
    {
      get
      {
        return m_KinematicViscosity;
      }
      set
      {
        m_KinematicViscosity = value;
      }
    }

    /// <summary>
    /// Gets the CircularSection property.
    /// </summary>
    private CircularSection CircularSection
    {
      get
      {
        // Built with the parameterless constructor on first access, so all later reads return the
        // same instance.
        if (m_circularSection == null)
        {
          m_circularSection = new CircularSection();
        }

        return m_circularSection;
      }
    }
    #endregion
  }
}
