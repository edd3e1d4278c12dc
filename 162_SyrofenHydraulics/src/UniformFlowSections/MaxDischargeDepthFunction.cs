/*
 * Defines one-dimensional functions that map a trial water depth to the uniform-flow discharge of
 * a closed conduit shape, so a routine that takes an IOneDimensionalFunction can evaluate
 * discharge over depth. The abstract base holds the slope, roughness, viscosity, friction method
 * and a shared FreeSurfaceSection created by InitSection. Each subclass supplies FlowArea,
 * WettedPerimeter and Rise for one shape from its stored dimensions and the current Depth. FGivenX
 * clamps and stores the depth before Velocity and FlowArea are read, so every geometric value
 * follows the latest call. FullDepth defaults to Rise, and two subclasses override it.
 */
using System;

using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
  /// <summary>
  /// FlowArea, WettedPerimeter and Rise are abstract; a subclass may also override InitSection to
  /// choose its section object, and FullDepth to widen the depth clamp.
  /// </summary>
  public abstract class MaxDischargeDepthFunction : IOneDimensionalFunction
  {
    public MaxDischargeDepthFunction(double roughness, double kinematicViscosity, 
      double frictionSlope, IFrictionMethod frictionMethod)
    {
      // InitSection is virtual, so this call dispatches to the subclass override before the
      // subclass constructor body runs, when that subclass's fields are still zero or null; this
      // is why the ellipse, irregular and pipe-arch subclasses set the section again in their own
      // constructors.
      m_UniformFlowSection = InitSection();
    
      m_roughness = roughness;
      m_kinematicViscosity = kinematicViscosity;
      m_frictionSlope = frictionSlope;
      m_frictionMethod = frictionMethod;
    }
    
    protected abstract double FlowArea {get;}
    protected abstract double WettedPerimeter {get;}
    public abstract double Rise {get;}

    /// <summary>
    /// Recomputed from FlowArea and WettedPerimeter on every read, with no caching, so it always
    /// follows the current Depth.
    /// </summary>
    public double HydraulicRadius
    {
      get
      {
        return m_UniformFlowSection.CalculateHydraulicRadiusGivenFlowArea(FlowArea, WettedPerimeter);
      }
    }

    /// <summary>
    /// Each read passes the stored slope, roughness, viscosity and friction method to the shared
    /// section, and evaluates FlowArea and WettedPerimeter once through HydraulicRadius.
    /// </summary>
    public double Velocity
    {
      get
      {
        return m_UniformFlowSection.
          CalculateVelocityGivenHydraulicRadius(
          m_frictionSlope, m_roughness, HydraulicRadius, 
          m_kinematicViscosity, m_frictionMethod);
      }
    }
    
    /// <summary>
    /// The water depth underneath the baseline of the channel (usually the invert).
    /// </summary>
    public double Depth
    {
      get
      {
        return m_depth;
      }
      // Stores the value as given, without the 0 to FullDepth clamp that FGivenX applies; the
      // circular subclass does not refresh its angle from this setter.
      set
      {
        m_depth = value;
      }
    }

    /// <summary>
    /// The default returns the field itself, which is still null when the base constructor calls
    /// it, so a subclass that keeps this behaviour must assign m_UniformFlowSection in its own
    /// constructor.
    /// </summary>
    protected virtual FreeSurfaceSection InitSection()
    {
       return m_UniformFlowSection;
    }
    
    /// <summary>
    /// The depth must be stored before Velocity and FlowArea are read, because both derive from it.
    /// With a FullDepth of 3, a trial of 4 becomes 3, a trial of -1 becomes 0, and 1.2 passes
    /// through unchanged. FlowArea is evaluated twice per call: once inside Velocity and once here.
    /// </summary>
    public virtual double FGivenX(double depthTrial_ft)
    {
      m_depth = Math.Min(depthTrial_ft, FullDepth);
      m_depth = Math.Max(m_depth, 0);

      double discharge = 
        m_UniformFlowSection.CalculateDischarge(Velocity, FlowArea);
      
      return discharge;
    }

    /// <summary>
    /// Sets the upper bound of the depth clamp in FGivenX.
    /// </summary>
    virtual public double FullDepth
    {
      get
      {
        return Rise;
      }
    }

    /// <summary>
    /// Private, so subclasses read and write the depth only through Depth.
    /// </summary>
    double m_depth;
    double m_roughness;
    double m_kinematicViscosity;
    double m_frictionSlope;
    IFrictionMethod m_frictionMethod;

    /// <summary>
    /// A shared section object that supplies hydraulic radius, velocity and discharge for every
    /// shape; most subclasses cast it to their own section type to get area and perimeter.
    /// </summary>
    protected FreeSurfaceSection m_UniformFlowSection;
  }

  /// <summary>
  /// The circular geometry is computed from the angle m_theta rather than directly from Depth.
  /// </summary>
  public class CircularMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public CircularMaxDischargeDepthFunction(double roughness, double kinematicViscosity,
      double frictionSlope, IFrictionMethod frictionMethod, double diameter)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_diameter = diameter;
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return new CircularSection();
    }

    /// <summary>
    /// FGivenX
    /// </summary>
    /// <param name="depth">Water depth underneath the baseline of the channel 
    /// (usually the invert).</param>
    public override double FGivenX(double depth)
    {
      // This override replaces the base FGivenX, and clamps the depth to the range 0 to FullDepth
      // in the same way.
      Depth = Math.Max(Math.Min(depth, FullDepth), 0);

      // The angle must be updated before Velocity and FlowArea are read, because both geometry
      // getters use m_theta and not Depth.
      m_theta = ((CircularSection) m_UniformFlowSection).
        CalculateTheta(m_diameter, Depth);

      return 
        ((CircularSection) m_UniformFlowSection).
        CalculateDischarge(Velocity, FlowArea);
    }
    
    /// <summary>
    /// Reflects the angle from the latest FGivenX call; setting Depth alone leaves it unchanged.
    /// </summary>
    protected override double FlowArea
    {
      get
      {
        return 
          ((CircularSection)m_UniformFlowSection).CalculateFlowArea(
          m_diameter, m_theta);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return 
          ((CircularSection) m_UniformFlowSection).
          CalculateWettedPerimeter(m_theta, m_diameter);
      }
    }

    public override double Rise
    {
      get
      {
        return m_diameter;
      }
    }

    double m_diameter;
    double m_theta;
  }
  
  public class EllipseMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public EllipseMaxDischargeDepthFunction(double roughness, double kinematicViscosity, 
      double frictionSlope, IFrictionMethod frictionMethod, double rise, double span)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_rise = rise;
      m_span = span;

      // InitSection already ran from the base constructor while m_span and m_rise were still zero,
      // so it is called again here to build the ellipse with the real dimensions.
      m_UniformFlowSection = InitSection();
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return new EllipseSection(m_span, m_rise);
    }

    protected override double FlowArea
    {
      get
      {
        return 
          ((EllipseSection) m_UniformFlowSection).
          CalculateFlowAreaGivenDepth(Depth, m_rise, m_span);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return 
          ((EllipseSection) m_UniformFlowSection).
          CalculateWettedPerimeterGivenDepth(Depth, m_rise, m_span);
      }
    }

    public override double Rise
    {
      get
      {
        return m_rise;
      }
    }
    
    double m_rise;
    double m_span;
  }

  public class BasketHandleMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public BasketHandleMaxDischargeDepthFunction(double roughness, double kinematicViscosity, 
      double frictionSlope, IFrictionMethod frictionMethod, double rise)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_rise = rise;
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return new BasketHandleSection();
    }

    protected override double FlowArea
    {
      get
      {
        return ((BasketHandleSection)m_UniformFlowSection).CalculateFlowArea(m_rise, Depth);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return ((BasketHandleSection) m_UniformFlowSection).
          CalculateWettedPerimeter(m_rise, Depth);
      }
    }

    public override double Rise
    {
      get
      {
        return m_rise;
      }
    }
    
    double m_rise;
  }
  
  public class CatenaryArchMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public CatenaryArchMaxDischargeDepthFunction(double roughness, 
      double kinematicViscosity, double frictionSlope, 
      IFrictionMethod frictionMethod, double rise)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_rise = rise;
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return new CatenaryArchSection();
    }

    protected override double FlowArea
    {
      get
      {
        // Area and perimeter come from static CatenaryArchSection methods; the instance from
        // InitSection is used only for hydraulic radius, velocity and discharge.
        return CatenaryArchSection.CalculateFlowArea(m_rise, Depth);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return CatenaryArchSection.CalculateWettedPerimeter(m_rise, Depth);
      }
    }

    public override double Rise
    {
      get
      {
        return m_rise;
      }
    }
    
    double m_rise;
  }

  public class EggMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public EggMaxDischargeDepthFunction(double roughness, 
      double kinematicViscosity, double frictionSlope, 
      IFrictionMethod frictionMethod, double rise)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_rise = rise;
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return new EggTableBasedSection();
    }

    protected override double FlowArea
    {
      get
      {
        // Geometry comes from static EggSection methods, while the instance is an
        // EggTableBasedSection that serves only hydraulic radius, velocity and discharge.
        return EggSection.CalculateFlowArea(m_rise, Depth);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return EggSection.CalculateWettedPerimeter(m_rise, Depth);
      }
    }

    public override double Rise
    {
      get
      {
        return m_rise;
      }
    }
    
    double m_rise;
  }
  
  public class HorseshoeArchMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public HorseshoeArchMaxDischargeDepthFunction(double roughness, 
      double kinematicViscosity, double frictionSlope, 
      IFrictionMethod frictionMethod, double rise)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_rise = rise;
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return new HorseshoeArchSection();
    }

    protected override double FlowArea
    {
      get
      {
        return 
          ((HorseshoeArchSection) m_UniformFlowSection).CalculateFlowArea(m_rise, Depth);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return 
          ((HorseshoeArchSection) m_UniformFlowSection).CalculateWettedPerimeter(m_rise, Depth);
      }
    }

    public override double Rise
    {
      get
      {
        return m_rise;
      }
    }
    
    double m_rise;
  }

  public class IrregularClosedMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public IrregularClosedMaxDischargeDepthFunction(double roughness, double kinematicViscosity,
      double frictionSlope, IFrictionMethod frictionMethod, double[] widths, double[] elevations)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_widths = widths;
      m_elevations = elevations;

      // This is run again now that the arrays are set, because during the base constructor
      // m_widths was still null and InitSection returned null.
      m_UniformFlowSection = InitSection();
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      // Handles the call made from the base constructor, before m_widths has been assigned.
      if (m_widths == null) return null;

      return new IrregularClosedSection(m_widths, m_elevations);
    }

    protected override double FlowArea
    {
      get
      {
        return ((IrregularClosedSection)m_UniformFlowSection).
          CalculateFlowArea(m_widths, m_elevations, Depth);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return ((IrregularClosedSection) m_UniformFlowSection).
          CalculateWettedPerimeter(m_widths, m_elevations, Depth);
      }
    }

    public override double Rise
    {
      get
      {
        // The value comes from ComputeMaxRise over m_elevations on every read rather than being
        // stored, and FGivenX uses it as the default depth clamp.
        return ((IrregularClosedSection) m_UniformFlowSection).
          ComputeMaxRise(m_elevations);
      }
    }
    
    double[] m_widths; 
    double[] m_elevations;
  }
  
  public class ModifiedBasketHandleMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public ModifiedBasketHandleMaxDischargeDepthFunction(double roughness, 
      double kinematicViscosity, double frictionSlope, 
      IFrictionMethod frictionMethod, double rise, double span)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_rise = rise;
      m_span = span;
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return new ModifiedBasketHandleSection();
    }

    protected override double FlowArea
    {
      get
      {
        return ((ModifiedBasketHandleSection) m_UniformFlowSection).
          CalculateFlowArea(Depth, m_rise, m_span);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return ((ModifiedBasketHandleSection) m_UniformFlowSection).
          CalculateWettedPerimeter(Depth, m_rise, m_span);
      }
    }

    public override double Rise
    {
      get
      {
        return m_rise;
      }
    }
    
    override public double FullDepth
    {
      get
      {
        // The full depth is the rise plus the crown radius, span/2, so the base clamp allows
        // depths up to that value. For example, a rise of 4 and a span of 4 allow depths up to 6.
        return Rise + 0.5 * m_span;
      }
    }

    double m_rise;
    double m_span;
  }
  
  public class SemiCircleMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public SemiCircleMaxDischargeDepthFunction(double roughness, 
      double kinematicViscosity, double frictionSlope, 
      IFrictionMethod frictionMethod, double rise)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_rise = rise;
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return new ModifiedBasketHandleSection();
    }

    /// <summary>
    /// Area and perimeter come from static SemiCircleSection methods; the instance from InitSection
    /// is used only for hydraulic radius, velocity and discharge.
    /// </summary>
    protected override double FlowArea
    {
      get
      {
        return SemiCircleSection.CalculateFlowArea(m_rise, Depth);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return SemiCircleSection.CalculateWettedPerimeter(m_rise, Depth);
      }
    }

    public override double Rise
    {
      get
      {
        return m_rise;
      }
    }
    
    /// <summary>
    /// Allows depths up to one and a half times the rise; for a rise of 2, FGivenX accepts depths
    /// up to 3.
    /// </summary>
    override public double FullDepth
    {
      get
      {
        return 1.5 * Rise;
      }
    }

    double m_rise;
  }
  
  public class SemiEllipticalMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public SemiEllipticalMaxDischargeDepthFunction(double roughness, 
      double kinematicViscosity, double frictionSlope, 
      IFrictionMethod frictionMethod, double rise)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_rise = rise;
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return new SemiEllipticalSection();
    }

    protected override double FlowArea
    {
      get
      {
        return ((SemiEllipticalSection) m_UniformFlowSection).
          CalculateFlowArea(m_rise, Depth);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return ((SemiEllipticalSection) m_UniformFlowSection).
          CalculateWettedPerimeter(m_rise, Depth);
      }
    }

    public override double Rise
    {
      get
      {
        return m_rise;
      }
    }

    double m_rise;
  }

  public class PipeArchMaxDischargeDepthFunction : MaxDischargeDepthFunction
  {
    public PipeArchMaxDischargeDepthFunction(double roughness, double kinematicViscosity, 
      double frictionSlope, IFrictionMethod frictionMethod, double riseInInches, double spanInInches, 
      double fullAreaSqFeet, double bottomDistanceInFeet, double bottomRadiusInFeet, 
      double cornerRadiusInFeet, double topRadiusInFeet)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_riseInInches = riseInInches;

      // Built here rather than through InitSection, because InitSection ran from the base
      // constructor before these dimensions were available and left the field null; the section
      // also receives the roughness.
      m_UniformFlowSection = 
        new PipeArchSection(spanInInches, riseInInches, fullAreaSqFeet, bottomDistanceInFeet, 
        bottomRadiusInFeet, cornerRadiusInFeet, topRadiusInFeet);
      
      ((PipeArchSection)m_UniformFlowSection).Roughness = roughness;
    }
    
    protected override FreeSurfaceSection InitSection()
    {
      return m_UniformFlowSection;
    }

    /// <summary>
    /// CalculateAREAAndWPGivenDepth returns the wetted perimeter through its first out parameter
    /// and the flow area through its second. Each getter runs the whole calculation, so one FGivenX
    /// call runs it three times: area and perimeter inside Velocity, then area again.
    /// </summary>
    protected override double FlowArea
    {
      get
      {
        double dummy_1, flowArea, dummy_2;

        ((PipeArchSection)m_UniformFlowSection).
          CalculateAREAAndWPGivenDepth(Depth, out dummy_1, out flowArea, out dummy_2);

        return flowArea;
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        double wettedPerimeter, dummy_1, dummy_2;

        ((PipeArchSection)m_UniformFlowSection).
          CalculateAREAAndWPGivenDepth(Depth, out wettedPerimeter, out dummy_1, out dummy_2);

        return wettedPerimeter;
      }
    }

    public override double Rise
    {
      get
      {
        // Converts the rise from inches to feet; for example, 36 inches gives 3 feet, which is
        // also the FullDepth clamp.
        return m_riseInInches/12.0;
      }
    }
    
    double m_riseInInches;
  }
}
