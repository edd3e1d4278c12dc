/*
 * Defines one-dimensional functions that map a trial water depth to the uniform-flow velocity in a
 * closed section. FGivenX stores the depth as given, and HydraulicRadius then reads the subclass
 * FlowArea and WettedPerimeter at that depth. A CircularSection created in the base constructor
 * turns that radius into a velocity using the stored slope, roughness, viscosity and friction
 * method. Subclasses compute the geometry from their own section objects, so the base section
 * serves every shape only for the radius and velocity formulas.
 */
using System;

using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
  public abstract class MaxVelocityDepthFunction : IOneDimensionalFunction
  {
    public MaxVelocityDepthFunction(double roughness, double kinematicViscosity, 
      double frictionSlope, IFrictionMethod frictionMethod)
    {
      // Created for every subclass whatever its shape; it is used only for the hydraulic radius
      // and velocity calculations.
      m_UniformFlowSection = new CircularSection();
    
      m_roughness = roughness;
      m_kinematicViscosity = kinematicViscosity;
      m_frictionSlope = frictionSlope;
      m_frictionMethod = frictionMethod;
    }
    
    protected abstract double FlowArea {get;}
    protected abstract double WettedPerimeter {get;}
    public abstract double Rise {get;}

    public double HydraulicRadius
    {
      get
      {
        return m_UniformFlowSection.CalculateHydraulicRadiusGivenFlowArea(FlowArea, WettedPerimeter);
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
      set
      {
        m_depth = value;
      }
    }
    
    /// <summary>
    /// The depth is stored without clamping, so a negative depth, or one above Rise, reaches the
    /// geometry getters unchanged.
    /// </summary>
    public virtual double FGivenX(double depth)
    {
      m_depth = depth;

      return m_UniformFlowSection.
        CalculateVelocityGivenHydraulicRadius(
        m_frictionSlope, m_roughness, HydraulicRadius, 
        m_kinematicViscosity, m_frictionMethod);
    }

    /// <summary>
    /// Protected so that subclasses overriding FGivenX can call the velocity formula with the same
    /// inputs.
    /// </summary>
    protected double m_depth;
    protected double m_roughness;
    protected double m_kinematicViscosity;
    protected double m_frictionSlope;
    protected IFrictionMethod m_frictionMethod;

    FreeSurfaceSection m_UniformFlowSection;
  }

  /// <summary>
  /// ObsoleteAttribute with its error flag set makes any reference to this class a compile error.
  /// </summary>
  [Obsolete("Not sure if I should remove this or not.", true)]
  public class CircularMaxVelocityDepthFunction_Obsolete : MaxVelocityDepthFunction
  {
    public CircularMaxVelocityDepthFunction_Obsolete(double roughness, double kinematicViscosity,
      double frictionSlope, IFrictionMethod frictionMethod, double diameter)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_diameter = diameter;

      m_CircularSection = new CircularSection();
    }

    public override double FGivenX(double depth)
    {
      Depth = depth;

      // The angle is refreshed before HydraulicRadius is read, because FlowArea and
      // WettedPerimeter use m_theta.
      m_theta = m_CircularSection.CalculateTheta(m_diameter, Depth);

      return m_CircularSection.
        CalculateVelocityGivenHydraulicRadius(
        m_frictionSlope, m_roughness, HydraulicRadius, 
        m_kinematicViscosity, m_frictionMethod);
    }
    
    protected override double FlowArea
    {
      get
      {
        return m_CircularSection.CalculateFlowArea(m_diameter, m_theta);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return m_CircularSection.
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
    
    CircularSection m_CircularSection;
  }

  /// <summary>
  /// Any reference to this class is also a compile error; it keeps the base FGivenX, since the
  /// ellipse geometry reads Depth directly.
  /// </summary>
  [Obsolete("Not sure if this should be removed yet.", true)]
  public class EllipseMaxVelocityDepthFunction_Obsolete : MaxVelocityDepthFunction
  {
    public EllipseMaxVelocityDepthFunction_Obsolete (double roughness, double kinematicViscosity, 
      double frictionSlope, IFrictionMethod frictionMethod, double rise, double span)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_rise = rise;
      m_span = span;
      
      m_EllipseSection = new EllipseSection();
    }

    protected override double FlowArea
    {
      get
      {
        return m_EllipseSection.CalculateFlowAreaGivenDepth(Depth, m_rise, m_span);
      }
    }
    
    protected override double WettedPerimeter
    {
      get
      {
        return m_EllipseSection.CalculateWettedPerimeterGivenDepth(Depth, m_rise, m_span);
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

    EllipseSection m_EllipseSection;
  }

  public class PipeArchMaxVelocityDepthFunction : MaxVelocityDepthFunction
  {
    public PipeArchMaxVelocityDepthFunction(double roughness, double kinematicViscosity, 
      double frictionSlope, IFrictionMethod frictionMethod, double riseInInches, double spanInInches, 
      double fullAreaSqFeet, double bottomDistanceInFeet, 
      double bottomRadiusInFeet, double cornerRadiusInFeet, double topRadiusInFeet)
      :base(roughness, kinematicViscosity, frictionSlope, frictionMethod)
    {
      m_riseInInches = riseInInches;

      // Geometry comes from this separate PipeArchSection, while the velocity still uses the base
      // class's CircularSection.
      m_PipeArchSection = 
        new PipeArchSection(spanInInches, riseInInches, fullAreaSqFeet, bottomDistanceInFeet, 
        bottomRadiusInFeet, cornerRadiusInFeet, topRadiusInFeet);
    }
    
    protected override double FlowArea
    {
      get
      {
        double dummy_1, flowArea, dummy_2;

        // The first out value is the wetted perimeter and the second is the flow area; each getter
        // reruns the calculation, so one FGivenX call runs it twice.
        m_PipeArchSection.CalculateAREAAndWPGivenDepth(Depth, out dummy_1, out flowArea, out dummy_2);

        return flowArea;
      }
    }

    protected override double WettedPerimeter
    {
      get
      {
        double wettedPerimeter, dummy_1, dummy_2;

        m_PipeArchSection.CalculateAREAAndWPGivenDepth(Depth, out wettedPerimeter, out dummy_1, out dummy_2);

        return wettedPerimeter;
      }
    }

    public override double Rise
    {
      get
      {
        // Converts inches to feet; for example, 48 inches gives 4 feet.
        return m_riseInInches / 12.0;
      }
    }

    double m_riseInInches;

    PipeArchSection m_PipeArchSection;
  }
}
