/*
 * Models a rectangular box channel on a worksheet. It solves for whichever quantity the
 * worksheet's solve-for mode selects and derives the other hydraulic results from it. Each double
 * property caches its value in a private field that starts as NaN. On the first read the getter
 * either loads the value from the element manager's field for this Id or computes it through the
 * BoxSection calculator, then stores it in the cache and, through its own setter, in the manager's
 * field. Properties read one another, so the mode decides which values are inputs and which are
 * solved, and invalid inputs throw localized exceptions before a solve. Solve reads every result
 * property to force this chain, and a direct-step calculator builds the gradually varied flow
 * profile on demand; later properties read that calculator's state back.
 */
namespace Syrofen.FlowMaster.Domain
{
   using System;
   using System.Collections;
   using Syrofen.Domain;
   using Syrofen.Domain.ModelingObjects;
   using Syrofen.Support.Support;
   using Syrofen.FlowMaster.Domain.RatingElements;
   using Syrofen.Hydraulics.FrictionMethods;
   using Syrofen.Hydraulics.UniformFlowSections;
   using Syrofen.Hydraulics.GraduallyVariedFlowElements;
   using Syrofen.Domain.DataObjects;
   
   /// <summary>
   /// Represents a box section worksheet element.
   /// </summary>
   public class BoxWorksheetElement : LinkWorksheetElement
   {
      #region Class Members

      /// <summary>
      /// Geometry and hydraulics calculator used by the getters for every box-specific formula; it
      /// is created once with the element and never reassigned.
      /// </summary>
      private BoxSection m_BoxSection = new BoxSection();
      /// <summary>
      /// List returned by the RatingTableSetupCollection getter, which clears and refills it from
      /// the manager on every read; the setter replaces it with the caller's own list.
      /// </summary>
      private ArrayList m_RatingTableSetupCollection = new ArrayList();

      #endregion

      #region Constructor

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="id">Id of the element manager the element belongs to.</param>
      /// <param name="manager">The element manager the element belongs to.</param>
      /// <param name="dataBroker">The element manager's data broker.</param>
      public BoxWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker) {}

      #endregion

      #region Public Interface

      /// <summary>
      /// Gets and sets the roughness coefficient User Data field value.
      /// </summary>
      /// <exception cref="Exception">Thrown when the inputs needed to solve for the roughness are invalid.</exception>
      public double RoughnessCoefficient
      {
         // The value is solved only in the two roughness solve-for modes. In every other mode it
         // is loaded from the manager field that matches the friction method, and the result is
         // kept for later reads.
         get
         {
            if(double.IsNaN(m_RoughnessCoefficient))
            {
               if(this.WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
               {
                  // Inputs are checked before solving, each with its own localized message. In
                  // this mode none of Depth, Height, Discharge or ChannelSlope is the solve
                  // target, so reading them here loads them from the manager.
                  if(Depth > Height)
                  {
                     throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToHeight"]);
                  }

                  if (Height <= 0)
                  {
                     throw new Exception(TextManager.Current["fmHeightMustBeGreaterThanZero"]);
                  }

                  if(Depth <= 0)
                  {
                     throw new Exception(TextManager.Current["fmDepthCannotBeZero"]);
                  }

                  if(Discharge <= 0)
                  {
                     throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                  }

                  if(ChannelSlope <= 0)
                  {
                     throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                  }

                  // Velocity and HydraulicRadius are taken at the given depth. The result goes to
                  // the cache and through the setter, which writes the roughness height field for
                  // Darcy-Weisbach methods and the coefficient field otherwise.
                  this.RoughnessCoefficient = m_RoughnessCoefficient = m_BoxSection.CalculateRoughnessCoefficient(ChannelSlope, Velocity, HydraulicRadius, this.FrictionMethod, FrictionFactor, KinematicViscosity);
               }                      
               else if(this.WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness)
               {
                  // There is no depth check in this branch, because in FullFlowRoughness mode
                  // Depth returns Height.
                  if (Height <= 0)
                  {
                     throw new Exception(TextManager.Current["fmHeightMustBeGreaterThanZero"]);
                  }

                  if(Discharge <= 0)
                  {
                     throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                  }

                  if(ChannelSlope <= 0)
                  {
                     throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                  }

                  // Hydraulics are taken over the full section: Depth equals Height in this mode,
                  // and DischargeFull returns the given Discharge. The hydraulic radius is formed
                  // inline as area over perimeter rather than through the HydraulicRadius
                  // property.
                  double flowArea = m_BoxSection.CalculateFlowAreaGivenDepthGivenBottomWidth(Depth, Height, BottomWidth);                  
                  double velocity = m_BoxSection.CalculateVelocityGivenDischarge(DischargeFull, flowArea);
                  double wettedPerimeter = m_BoxSection.CalculateWettedPerimeterGivenDepthGivenBottomWidth(Height, BottomWidth, Height);
                  this.RoughnessCoefficient = m_RoughnessCoefficient = m_BoxSection.CalculateRoughnessCoefficient(ChannelSlope, velocity, flowArea / wettedPerimeter, this.FrictionMethod, FrictionFactor, KinematicViscosity);
               }
               else if(this.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || this.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
               {
                  // Darcy-Weisbach methods keep a roughness height rather than a coefficient, so
                  // the value comes from a separate manager field.
                  m_RoughnessCoefficient = (double)((BoxWorksheetElementManager)this.Manager).RoughnessHeightField.GetValue(this.Id);
               }
               else
               {
                  m_RoughnessCoefficient = (double)((BoxWorksheetElementManager)this.Manager).RoughnessCoefficientField.GetValue(this.Id);
               }
            }

            return m_RoughnessCoefficient;
         }

         // Writes only to the manager field and leaves m_RoughnessCoefficient as it is, so once a
         // value has been cached, a later set does not change what this instance's getter returns.
         set
         {
            if(this.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || this.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
            {
               ((BoxWorksheetElementManager)this.Manager).RoughnessHeightField.SetValue(this.Id, value);
            }
            else
            {
               ((BoxWorksheetElementManager)this.Manager).RoughnessCoefficientField.SetValue(this.Id, value);
            }
         }
      }

      /// <summary>
      /// Gets and sets the slope User Data field value.
      /// </summary>
      public double ChannelSlope
      {
         // Solved in the ChannelSlope and FullFlowSlope modes and loaded from the slope field in
         // every other mode.
         get
         {
            if(double.IsNaN(m_ChannelSlope))
            {
               if(this.WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
               {
                  if(this.WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness || this.WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient)
                  {
                     if(RoughnessCoefficient <= 0)
                     {
                        throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
                     }
                  }
                  
                  // Depth is compared with Height before Height is checked for a positive value,
                  // so a non-positive height with a larger depth reports the depth message first.
                  if(Depth > Height)
                  {
                     throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToHeight"]);
                  }

                  if (Height <= 0)
                  {
                     throw new Exception(TextManager.Current["fmHeightMustBeGreaterThanZero"]);
                  }

                  if(Discharge <= 0)
                  {
                     throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                  }

                  if(Depth <= 0)
                  {
                     throw new Exception(TextManager.Current["fmDepthMustBeGreaterThanZero"]);
                  }

                  // Friction slope at the given depth, computed from Velocity,
                  // RoughnessCoefficient and HydraulicRadius; each of those loads or derives its
                  // own value on first read.
                  this.ChannelSlope = m_ChannelSlope = m_BoxSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, HydraulicRadius, this.FrictionMethod, KinematicViscosity);
               }
               else if(this.WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
               {
                  if(this.WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness || this.WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient)
                  {
                     if(RoughnessCoefficient <= 0)
                     {
                        throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
                     }
                  }
                  
                  if(Discharge <= 0)
                  {
                     throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                  }

                  if(Depth > Height)
                  {
                     throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToHeight"]);
                  }

                  if (Height <= 0)
                  {
                     throw new Exception(TextManager.Current["fmHeightMustBeGreaterThanZero"]);
                  }

                  // Depth equals Height in FullFlowSlope mode, so FlowArea and WettedPerimeter are
                  // full-section values here, and DischargeFull is the given Discharge.
                  this.ChannelSlope = m_ChannelSlope = m_BoxSection.CalculateSlopeFull(Height, FlowArea, WettedPerimeter, DischargeFull, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
               }
               else
               {
                  m_ChannelSlope = (double)((BoxWorksheetElementManager)this.Manager).SlopeField.GetValue(this.Id);
               }
            }

            return m_ChannelSlope;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).SlopeField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the height User Data field value.
      /// </summary>
      public double Height
      {
         get
         {
            // Height is always an input: it is loaded once from the manager and never solved.
            if (double.IsNaN(m_Height))
            {
               m_Height = (double)((BoxWorksheetElementManager)this.Manager).HeightField.GetValue(this.Id);
            }

            return m_Height;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).HeightField.SetValue(this.Id, value);
         }
      }
      
      /// <summary>
      /// Gets and sets the depth User Data field value.
      /// </summary>
      /// <exception cref="Exception">Thrown when the depth solved for is greater than the height.</exception>
      public double Depth
      {
         get
         {
            // Solved for NormalDepth, forced to Height in the three full-flow modes, and loaded
            // from the depth field otherwise.
            if(double.IsNaN(m_Depth))
            {
               if(this.WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
               {                  
                  if(this.WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness || this.WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient)
                  {
                     if(RoughnessCoefficient <= 0)
                     {
                        throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
                     }
                  }

                  // Inputs are checked in the order roughness, height, discharge, slope; each read
                  // may itself load that value from the manager.
                  if(Height <= 0)
                  {
                     throw new Exception(TextManager.Current["fmHeightMustBeGreaterThanZero"]);
                  }

                  if(Discharge <= 0)
                  {
                     throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);                    
                  }

                  if(ChannelSlope <= 0)
                  {
                     throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);                  
                  }

                  // For a box, TopWidth returns the bottom width. The solved depth is checked only
                  // after it has been cached and written to the manager, so a normal depth above
                  // the height still raises an exception.
                  this.Depth = m_Depth = m_BoxSection.CalculateDepth(Height, RoughnessCoefficient, ChannelSlope, TopWidth, Discharge, KinematicViscosity, this.FrictionMethod);

                  if(Depth > Height)
                  {
                     throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToHeight"]);
                  }
               }
               else if(this.WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity || this.WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope || this.WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness)
               {
                  // Full-flow modes treat the box as flowing full, so every property that reads
                  // Depth sees the box height; this is also persisted to the depth field.
                  this.Depth = m_Depth = Height;
               }
               else
               {
                  m_Depth = (double)((BoxWorksheetElementManager)this.Manager).DepthField.GetValue(this.Id);
               }
            }

            return m_Depth;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).DepthField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the discharge User Data field value.
      /// </summary>
      public double Discharge
      {
         get
         {
            if(double.IsNaN(m_Discharge))
            {
               // Solved in Discharge and FullFlowCapacity modes. In FullFlowCapacity, Depth
               // returns Height, so the result is the discharge for the full section.
               if(this.WorksheetSolveFor == WorksheetSolveFor.Discharge || this.WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
               {
                  if(this.WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness || this.WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient)
                  {
                     if(RoughnessCoefficient <= 0)
                     {
                        throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
                     }
                  }
                  
                  // In FullFlowCapacity mode Depth equals Height, so this depth check only rejects
                  // a depth above the height in Discharge mode.
                  if(Depth > Height)
                  {
                     throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToHeight"]);
                  }

                  if (Height <= 0)
                  {
                     throw new Exception(TextManager.Current["fmHeightMustBeGreaterThanZero"]);
                  }
                  
                  if(ChannelSlope <= 0)
                  {
                     throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);                  
                  }
                  
                  // In these two modes Velocity comes from the friction formula rather than from
                  // Discharge. Deriving discharge from it and FlowArea therefore avoids the two
                  // properties reading each other.
                  this.Discharge = m_Discharge = m_BoxSection.CalculateDischarge(Velocity, FlowArea);
               }
               else
               {
                  m_Discharge = (double)((BoxWorksheetElementManager)this.Manager).DischargeField.GetValue(this.Id);
               }
            }

            return m_Discharge;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).DischargeField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the bottomWidth User Data field value.
      /// </summary>
      public double BottomWidth
      {
         get
         {
            if(double.IsNaN(m_BottomWidth))
            {
               // Solved only in BottomWidth mode. FlowArea, WettedPerimeter and TopWidth all read
               // this property, so a solved width feeds every geometric result.
               if(this.WorksheetSolveFor == WorksheetSolveFor.BottomWidth)
               {
                  if(this.WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness || this.WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient)
                  {
                     if(RoughnessCoefficient <= 0)
                     {
                        throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
                     }
                  }
                  
                  if(Depth > Height)
                  {
                     throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToHeight"]);
                  }

                  if (Height <= 0)
                  {
                     throw new Exception(TextManager.Current["fmHeightMustBeGreaterThanZero"]);
                  }

                  if(Discharge <= 0)
                  {
                     throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);                  
                  }
                  
                  if(ChannelSlope <= 0)
                  {
                     throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);                  
                  }

                  // Depth and Discharge are inputs in this mode and are combined with roughness,
                  // slope and viscosity to find the width.
                  this.BottomWidth = m_BottomWidth = m_BoxSection.CalculateBottomWidth(RoughnessCoefficient, ChannelSlope, Depth, Discharge, KinematicViscosity, this.FrictionMethod);
               }
               else
               {
                  // Any mode other than BottomWidth treats the width as a user input.
                  m_BottomWidth = (double)((BoxWorksheetElementManager)this.Manager).BottomWidthField.GetValue(this.Id);
               }
            }

            return m_BottomWidth;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).BottomWidthField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the flow area User Data field value.
      /// </summary>
      public double FlowArea
      {
         get
         {
            // Never loaded from the manager: always derived from Depth, Height and BottomWidth on
            // first read.
            if(double.IsNaN(m_FlowArea))
            {
               // A depth above the height is treated as a full closed box. Example: width 2 and
               // height 1.5 with depth 2 give an area of 2 × 1.5 = 3.
               if(Depth > Height)
               {
                  this.FlowArea = m_FlowArea = BottomWidth * Height;
               }
               else
               {
                  this.FlowArea = m_FlowArea = m_BoxSection.CalculateFlowAreaGivenDepthGivenBottomWidth(Depth, Height, BottomWidth);
               }
            }

            return m_FlowArea;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).FlowAreaField.SetValue(this.Id, value);
         }
      }
      
      /// <summary>
      /// Gets and sets the Wet Perimeter User Data field value.
      /// </summary>
      public double WettedPerimeter
      {
         get
         {            
            if(double.IsNaN(m_WettedPerimeter))
            {
               // Above the height, the perimeter is the whole box outline. Example: width 2 and
               // height 1.5 give 2 × (2 + 1.5) = 7.
               if(Depth > Height)
               {
                  this.WettedPerimeter = m_WettedPerimeter = 2 * (BottomWidth + Height);
               }
               else
               {
                  this.WettedPerimeter = m_WettedPerimeter = m_BoxSection.CalculateWettedPerimeterGivenDepthGivenBottomWidth(Depth, BottomWidth, Height);
               }
            }

            return m_WettedPerimeter;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).WettedPerimeterField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the Hydraulic Radius User Data field value.
      /// </summary>
      public double HydraulicRadius
      {
         get
         {
            if(double.IsNaN(m_HydraulicRadius))
            {
               // Example: area 3 over perimeter 7 gives about 0.4286.
               this.HydraulicRadius = m_HydraulicRadius = FlowArea / WettedPerimeter;

               // Zero area forces a radius of 0. If the perimeter is also zero, 0/0 gives NaN,
               // which the cache check would treat as not computed; this override replaces it.
               if(FlowArea == 0)
               {
                  this.HydraulicRadius = m_HydraulicRadius = 0.0;
               }
            }

            return m_HydraulicRadius;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).HydraulicRadiusField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the Top width User Data field value.
      /// </summary>
      public double TopWidth
      {
         get
         {
            // Not cached. Every read copies BottomWidth into the top-width field, since a
            // rectangular section's top width equals its bottom width at any depth.
            this.TopWidth = BottomWidth;

            return BottomWidth;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).TopWidthField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the critical depth User Data field value.
      /// </summary>
      public double CriticalDepth
      {
         get
         {
            if(double.IsNaN(m_CriticalDepth))
            {
               // Uses discharge, top width and height, with Depth passed as well; computed once
               // and persisted.
               this.CriticalDepth = m_CriticalDepth = m_BoxSection.CalculateCriticalDepth(Depth, Discharge, TopWidth, Height);
            }

            return m_CriticalDepth;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).CriticalDepthField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the percent full User Data field value.
      /// </summary>
      public double PercentFull
      {
         get
         {            
            if(double.IsNaN(m_PercentFull))
            {
               // A depth above the height is reported as 1.0 rather than being passed to the
               // percent calculation.
               if(Depth > Height)
               {
                  this.PercentFull = m_PercentFull = 1.0;
               }
               else
               {
                  this.PercentFull = m_PercentFull = m_BoxSection.CalculatePercentFull(Depth, Height);
               }
            }

            return m_PercentFull;
         }

         set
         {
            ((BoxWorksheetElementManager)this.Manager).PercentFullField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the critical slope User Data field value.
      /// </summary>
      public double CriticalSlope
      {
         get
         {
            if(double.IsNaN(m_CriticalSlope))
            {
               // Area and perimeter are evaluated at the critical depth, not at the normal depth,
               // before the critical slope is solved.
               double wettedPerimeter = m_BoxSection.CalculateWettedPerimeterGivenDepthGivenBottomWidth(CriticalDepth, BottomWidth, Height);
               double flowArea = m_BoxSection.CalculateFlowAreaGivenDepthGivenBottomWidth(CriticalDepth, Height, BottomWidth);

               this.CriticalSlope = m_CriticalSlope = m_BoxSection.CalculateCriticalSlope(RoughnessCoefficient, CriticalDepth, Depth, ChannelSlope, FrictionMethod, flowArea, TopWidth, wettedPerimeter, KinematicViscosity);
            }

            return m_CriticalSlope;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).CriticalSlopeField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the velocity User Data field value.
      /// </summary>
      public double Velocity
      {
         get
         {
            if(double.IsNaN(m_Velocity))
            {
               // In Discharge and FullFlowCapacity modes velocity comes from slope, roughness and
               // hydraulic radius, so that Discharge can be derived from it. In all other modes
               // Discharge is known and velocity comes from it and FlowArea. Swapping the two
               // branches would make Velocity and Discharge read each other.
               if(this.WorksheetSolveFor == WorksheetSolveFor.Discharge || this.WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
               {
                  this.Velocity = m_Velocity = m_BoxSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, this.FrictionMethod);
               }
               else
               {
                  this.Velocity = m_Velocity = m_BoxSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
               }
            }

            return m_Velocity;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).VelocityField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the velocity head User Data field value.
      /// </summary>
      public double VelocityHead
      {
         get
         {         
            if(double.IsNaN(m_VelocityHead))
            {
               // Depends only on Velocity, which may trigger the velocity calculation first.
               this.VelocityHead = m_VelocityHead = m_BoxSection.CalculateVelocityHead(Velocity);
            }

            return m_VelocityHead;
         }

         set
         {
            ((BoxWorksheetElementManager)this.Manager).VelocityHeadField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the specific energy User Data field value.
      /// </summary>
      public double SpecificEnergy
      {
         get
         {         
            if(double.IsNaN(m_SpecificEnergy))
            {
               // Combines Depth with VelocityHead, so the first read here can cascade through
               // VelocityHead, Velocity and FlowArea.
               this.SpecificEnergy = m_SpecificEnergy = m_BoxSection.CalculateSpecificEnergy(Depth, VelocityHead);
            }

            return m_SpecificEnergy;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).SpecificEnergyField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the froude number User Data field value.
      /// </summary>
      public double FroudeNumber
      {
         get
         {            
            if(double.IsNaN(m_FroudeNumber))
            {
               // Uses depth, discharge, top width and flow area; the result later drives FlowType.
               this.FroudeNumber = m_FroudeNumber = m_BoxSection.CalculateFroudeNumberGivenDepth(Depth, Discharge, TopWidth, FlowArea);
            }

            return m_FroudeNumber;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).FroudeNumberField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the full flow capacity User Data field value.
      /// </summary>
      public double DischargeFull
      {
         get
         {         
            if(double.IsNaN(m_DischargeFull))
            {
               // In the full-flow roughness and slope modes the user's Discharge is the full-flow
               // discharge, so it is copied. Otherwise the full-section area and perimeter are
               // built from Height and TopWidth. Example: height 1 and width 2 give area 2 and
               // perimeter 2 × (1 + 2) = 6.
               if(this.WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness || this.WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
               {
                  this.DischargeFull = m_DischargeFull = Discharge;
               }
               else
               {
                  double flowAreaFull = Height * TopWidth;
                  double wettedPerimeterFull = 2 * (Height + TopWidth);
                  this.DischargeFull = m_DischargeFull = m_BoxSection.CalculateDischargeFull(Height, flowAreaFull, wettedPerimeterFull, ChannelSlope, RoughnessCoefficient, KinematicViscosity, this.FrictionMethod);
               }
            }

            return m_DischargeFull;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).DischargeFullField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the full flow slope User Data field value.
      /// </summary>
      public double SlopeFull
      {
         get
         {         
            if(double.IsNaN(m_SlopeFull))
            {
               // Uses the same full-section area and perimeter as DischargeFull, with
               // DischargeFull as the flow.
               double flowAreaFull = Height * TopWidth;
               double wettedPerimeterFull = 2 * (Height + TopWidth);

               this.SlopeFull = m_SlopeFull = m_BoxSection.CalculateSlopeFull(Height, flowAreaFull, wettedPerimeterFull, DischargeFull, RoughnessCoefficient, KinematicViscosity, this.FrictionMethod);
            }

            return m_SlopeFull;
         }

         set
         {
            ((BoxWorksheetElementManager)this.Manager).SlopeFullField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the FlowType User Data field value.
      /// </summary>
      public string FlowType
      {
         get
         {            
            // Each matching case writes its localized label through the setter, and the stored
            // field is then returned. Any other result leaves whatever label the field already
            // held.
            switch(m_BoxSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, Depth, CriticalDepth))
            {
               case Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical:
                  FlowType = TextManager.Current["fmFlowTypeSubCritical"];
                  break;
               case Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical:
                  FlowType = TextManager.Current["fmFlowTypeCritical"];
                  break;
               case Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical:
                  FlowType = TextManager.Current["fmFlowTypeSuperCritical"];
                  break;
            }

            return (string)((BoxWorksheetElementManager)this.Manager).FlowTypeField.GetValue(this.Id);
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).FlowTypeField.SetValue(this.Id, value);
         }
      }
      
      /// <summary>
      /// Gets the friction method being used in calculations.
      /// </summary>
      public IFrictionMethod FrictionMethod
      {
         get
         {
            // Darcy-Weisbach variants build a new instance on every read, while the other methods
            // return shared instances. Any value not listed falls back to Mannings.
            switch (this.SelectedFrictionMethod)
            {
               case SelectedFrictionMethod.Mannings:
                  return Mannings.Instance;
               case SelectedFrictionMethod.HazenWilliams:
                  return HazenWilliams.Instance;
               case SelectedFrictionMethod.Kutters:
                  return Kutters.Instance;
               case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
                  return new DarcyWeisbach(new ColeBrookWhite(false));
               case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
                  return new DarcyWeisbach(new SwameeJain(false));
            }

            return Mannings.Instance;
         }
      }

      /// <summary>
      /// Gets the kinematic viscosity User Data field value. 
      /// </summary>
      public double KinematicViscosity
      {
         get
         {
            // Read-only input, loaded once from the manager field.
            if(double.IsNaN(m_KinematicViscosity))
            {
               m_KinematicViscosity = (double)((BoxWorksheetElementManager)this.Manager).KinematicViscosityField.GetValue(this.Id);
            }

            return m_KinematicViscosity;
         }
      }

      /// <summary>
      /// Gets and sets the Reynolds Number User Data field value. 
      /// </summary>
      public double ReynoldsNumber
      {
         get
         {
            // Only Darcy-Weisbach uses a Reynolds number. Other methods report 0, and the setter
            // ignores writes.
            if(this.FrictionMethod is DarcyWeisbach)
            {
               if(double.IsNaN(m_ReynoldsNumber))
               {
                  // Each read of FrictionMethod builds a new DarcyWeisbach, so the type test and
                  // the cast act on separate instances.
                  this.ReynoldsNumber = m_ReynoldsNumber = ((DarcyWeisbach)this.FrictionMethod).SolveForReynoldsNumber(Velocity, HydraulicRadius, KinematicViscosity);
               }

               return m_ReynoldsNumber;
            }

            return 0;
         }
         set
         {
            if(this.FrictionMethod is DarcyWeisbach)
            {
               ((BoxWorksheetElementManager)this.Manager).ReynoldsNumberField.SetValue(this.Id, value);
            }
         }
      }

      /// <summary>
      /// Gets and sets the Friction Factor User Data field value. 
      /// </summary>
      public double FrictionFactor
      {
         get
         {
            // The friction factor needs ReynoldsNumber, which reuses the cached Velocity and
            // HydraulicRadius. Methods other than Darcy-Weisbach report 0 and store nothing.
            if(this.FrictionMethod is DarcyWeisbach)
            {
               if(double.IsNaN(m_FrictionFactor))
               {
                  this.FrictionFactor = m_FrictionFactor = ((DarcyWeisbach)this.FrictionMethod).SolveForFrictionFactor(Velocity, HydraulicRadius, ChannelSlope, ReynoldsNumber);
               }

               return m_FrictionFactor;
            }

            return 0;
         }
         set
         {
            if(this.FrictionMethod is DarcyWeisbach)
            {
               ((BoxWorksheetElementManager)this.Manager).FrictionFactorField.SetValue(this.Id, value);
            }
         }
      }

      /// <summary>
      /// Gets and sets the selected friction method used in calculations.
      /// </summary>
      public override SelectedFrictionMethod SelectedFrictionMethod
      {
         get
         {
            // The method is stored as an int and cast back to the enum on return; -1 marks a field
            // that has not yet been given a method.
            int userDataValue = (int)((BoxWorksheetElementManager)this.Manager).SelectedFrictionMethodField.GetValue(this.Id);
            
            if(userDataValue == -1)
            {
               //then this has been initialized and needs to get a real value
               this.SelectedFrictionMethod = SelectedFrictionMethod.Mannings;
               // The local is set directly, so this read returns without reading the manager field
               // again.
               userDataValue = 0;
            }
            
            return (SelectedFrictionMethod)userDataValue;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).SelectedFrictionMethodField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the rating table setups of an object.
      /// </summary>
      public override ArrayList RatingTableSetupCollection
      {
         get
         {
            // Rebuilt on every read: the shared list is cleared and refilled with one
            // RatingTableSetupElement per row of the manager's collection field. A list obtained
            // from an earlier read changes in place.
            m_RatingTableSetupCollection.Clear();

            ICollectionFieldListManager ratingTableSetupListManager = (ICollectionFieldListManager)((BoxWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id);

            for(int i = 0; i < ratingTableSetupListManager.Count; i++)
            {
               RatingTableSetupElement ratingTableSetupData = new RatingTableSetupElement();
               // Each column is fetched by name and its row value cast to double, FieldID
               // included.
               ratingTableSetupData.FieldID = (double)ratingTableSetupListManager.Field("FieldID").GetValue(i);
               ratingTableSetupData.Minimum = (double)ratingTableSetupListManager.Field("Minimum").GetValue(i);
               ratingTableSetupData.Maximum = (double)ratingTableSetupListManager.Field("Maximum").GetValue(i);
               ratingTableSetupData.Increment = (double)ratingTableSetupListManager.Field("Increment").GetValue(i);
               m_RatingTableSetupCollection.Add(ratingTableSetupData);
            }
            return m_RatingTableSetupCollection;            
         }
         set
         {
            // The caller's list becomes the cached list, so the getter's next Clear empties the
            // caller's own list as well.
            m_RatingTableSetupCollection = value;
            ICollectionFieldListManager ratingTableSetupListManager = (ICollectionFieldListManager)((BoxWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id);

            // Rows are deleted from index 0 until none remain, then re-added in list order; an
            // empty list leaves the collection empty.
            while(ratingTableSetupListManager.Count != 0)
            {
               ratingTableSetupListManager.Delete(0);
            }
            
            // The column editors are fetched once and reused; Add returns the row index that the
            // values are then written at.
            IEditField fieldID = (IEditField)ratingTableSetupListManager.Field("FieldID");
            IEditField minimum = (IEditField)ratingTableSetupListManager.Field("Minimum");
            IEditField maximum = (IEditField)ratingTableSetupListManager.Field("Maximum");
            IEditField increment = (IEditField)ratingTableSetupListManager.Field("Increment");

            for(int i = 0; i < m_RatingTableSetupCollection.Count; i++)
            {
               int index = ratingTableSetupListManager.Add();
               
               fieldID.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
               minimum.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
               maximum.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
               increment.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
            }

            ((BoxWorksheetElementManager)this.Manager).RatingTableSetupField.SetValue(this.Id, ratingTableSetupListManager);
         
         }
      }

      /// <summary>
      /// Gets and sets the SelectedGVFBackwater User Data field value.
      /// </summary>
      public GVFBackwater SelectedGVFBackwater
      {
         get
         {
            // Plain pass-through of the stored enum; not cached.
            return (GVFBackwater)((BoxWorksheetElementManager)this.Manager).SelectedGVFBackwaterField.GetValue(this.Id);
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).SelectedGVFBackwaterField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the SelectedGVFMethod User Data field value.
      /// </summary>
      public GVFMethod SelectedGVFMethod
      {
         get
         {
            return (GVFMethod)((BoxWorksheetElementManager)this.Manager).SelectedGVFMethodField.GetValue(this.Id);
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).SelectedGVFMethodField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the downstream depth User Data field value.
      /// </summary>
      public double DownstreamDepth
      {    
         get
         {
            // Not cached. When the profile starts upstream, ProfilePoints overwrites this field
            // with the depth the calculator returns.
            return (double)((BoxWorksheetElementManager)this.Manager).DownstreamDepthField.GetValue(this.Id);
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).DownstreamDepthField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the upstream depth User Data field value.
      /// </summary>
      public double UpstreamDepth
      {
         get
         {
            return (double)((BoxWorksheetElementManager)this.Manager).UpstreamDepthField.GetValue(this.Id);
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).UpstreamDepthField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets the profile points.
      /// </summary>
      public ArrayList ProfilePoints
      {
         get
         {
            // An empty list means the profile has not been built. If the calculator returns no
            // points, the next read builds it again.
            if(m_ProfilePoints.Count == 0)
            {
               // The subreach is built from current worksheet values, so this line forces slope,
               // critical values, depth, discharge, roughness and friction factor to be resolved
               // first.
               m_SubReach = new BoxGraduallyVariedFlowSubreach(Length, ChannelSlope, CriticalSlope, CriticalDepth, Depth, Height, BottomWidth, 0, 0, 0, Discharge, RoughnessCoefficient, FrictionFactor, FrictionMethod, KinematicViscosity);
               string message = "";

               // Station1 is seeded with the known boundary depth. For a downstream start it takes
               // DownstreamDepth. Otherwise it takes UpstreamDepth, and the calculator returns the
               // downstream depth through m_DownstreamDepth, which is stored as DownstreamDepth.
               if(SelectedGVFBackwater == GVFBackwater.Backwater)
               {
                  m_SubReach.Station1.Depth = this.DownstreamDepth;
                  m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenDownstream(m_SubReach, this.NumberOfSteps, out message);
               }
               else
               {
                  m_SubReach.Station1.Depth = this.UpstreamDepth;
                  m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenUpstream(m_SubReach, ref m_DownstreamDepth, this.NumberOfSteps, out message);
                  this.DownstreamDepth = m_DownstreamDepth;
               }               
               
               // Whatever message the calculator returned, empty or not, replaces
               // CalculationMessages.
               this.CalculationMessages = message;

               // These results are read from the calculator immediately after the run, so they
               // describe this subreach.
               this.NormalDepthOverRise = m_DirectStepProfileCalculator.CalculateNormalDepthOverRise(m_SubReach);
               this.AverageEndDepthOverRise = m_DirectStepProfileCalculator.CalculateAverageEndDepthOverRise(m_SubReach);
               this.GVFProfileType = m_DirectStepProfileCalculator.ProfileDescription;
               m_GVFProfileStationCollection = m_DirectStepProfileCalculator.GVFProfileStationCollection;
               m_IsZone3Profile = m_DirectStepProfileCalculator.IsZone3Profile(m_SubReach);
            }

            return m_ProfilePoints;               
         }
      }

      /// <summary>
      /// Gets the gvf profile station collection.
      /// </summary>
      public ArrayList GVFProfileStationCollection
      {
         get
         {
            // Null until ProfilePoints has built the profile, since only that getter assigns the
            // field.
            return m_GVFProfileStationCollection;   
         }
      }

      /// <summary>
      /// Gets the sub reach.
      /// </summary>
      public BoxGraduallyVariedFlowSubreach SubReach
      {
         get
         {
            // Builds the profile on demand; the points are discarded, and the build's side effect
            // sets m_SubReach.
            if(m_SubReach == null)
            {
               ArrayList profilePoints = this.ProfilePoints;
            }

            return m_SubReach;
         }
      }

      /// <summary>
      /// Gets the flag that determines if the profile was calculated Zone 3 style.
      /// </summary>
      public bool IsZone3Profile
      {
         // Reads ProfilePoints first so the flag reflects a built profile.
         get{ ArrayList profilePoints = this.ProfilePoints; return m_IsZone3Profile; }         
      }

      /// <summary>
      /// Gets and sets the Length User Data field value.
      /// </summary>
      public double Length
      {
         get
         {
            // Plain pass-through; used as the reach length when the subreach is built.
            return (double)((BoxWorksheetElementManager)this.Manager).LengthField.GetValue(this.Id);
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).LengthField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the NumberOfSteps User Data field value.
      /// </summary>
      public double NumberOfSteps
      {
         get
         {
            // Stored as a double and passed as the step count to the profile calculator.
            return (double)((BoxWorksheetElementManager)this.Manager).NumberOfStepsField.GetValue(this.Id);
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).NumberOfStepsField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the profile headloss User Data field value.
      /// </summary>
      public double ProfileHeadloss
      {
         get
         {
            // Not cached: recomputed from SubReach on every read and written back to the manager.
            this.ProfileHeadloss = m_ProfileHeadloss = m_DirectStepProfileCalculator.CalculateHeadloss(this.SubReach);            
            return m_ProfileHeadloss;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).ProfileHeadlossField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the average end depth over rise User Data field value.
      /// </summary>
      public double AverageEndDepthOverRise
      {
         get
         {
            // Written by ProfilePoints from the calculator. Before the profile is built, this
            // returns whatever the field already holds.
            return (double)((BoxWorksheetElementManager)this.Manager).AverageEndDepthOverRiseField.GetValue(this.Id);
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).AverageEndDepthOverRiseField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the normal depth over rise User Data field value.
      /// </summary>
      public double NormalDepthOverRise
      {
         get
         {
            return (double)((BoxWorksheetElementManager)this.Manager).NormalDepthOverRiseField.GetValue(this.Id);
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).NormalDepthOverRiseField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the downstream velocity User Data field value.
      /// </summary>
      public double DownstreamVelocity
      {
         get
         {
            // Recomputed from SubReach on every read, with the backwater selection passed as its
            // int value.
            this.DownstreamVelocity = m_DownstreamVelocity = m_DirectStepProfileCalculator.CalculateDownstreamVelocity(this.SubReach, (int)this.SelectedGVFBackwater);
            return m_DownstreamVelocity;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).DownstreamVelocityField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// Gets and sets the upstream velocity User Data field value.
      /// </summary>
      public double UpstreamVelocity
      {
         get
         {
            // Same pattern as DownstreamVelocity: recomputed each read and persisted.
            this.UpstreamVelocity = m_UpstreamVelocity = m_DirectStepProfileCalculator.CalculateUpstreamVelocity(this.SubReach, (int)this.SelectedGVFBackwater);
            return m_UpstreamVelocity;
         }
         set
         {
            ((BoxWorksheetElementManager)this.Manager).UpstreamVelocityField.SetValue(this.Id, value);
         }
      }

      public double ConjugateNormalDepth
      {
         get{return 0.0;}  
      }

      /// <summary>
      /// Solves the for the properties of the worksheet.
      /// </summary>
      public override void Solve()
      {
         // Base solving runs first. Each property read below computes any uncached value and,
         // through its setter, stores it in the manager; the values themselves are discarded.
         base.Solve();

         // Reads the method once up front so that a stored -1 is replaced with Mannings before the
         // dependent properties are computed.
         SelectedFrictionMethod sfr = this.SelectedFrictionMethod;


         // Each getter pulls in its own inputs. The profile is first built at the
         // DownstreamVelocity read through SubReach, after UpstreamDepth and DownstreamDepth have
         // already been read.
         double dummyValue = this.FlowArea;
         dummyValue = this.WettedPerimeter;
         dummyValue = this.HydraulicRadius;
         dummyValue = this.TopWidth;
         dummyValue = this.CriticalDepth;
         dummyValue = this.PercentFull;
         dummyValue = this.CriticalSlope;
         dummyValue = this.Velocity;
         dummyValue = this.VelocityHead;
         dummyValue = this.SpecificEnergy;
         dummyValue = this.FroudeNumber;
         dummyValue = this.DischargeFull;
         dummyValue = this.SlopeFull;
         // FrictionFactor and ReynoldsNumber return 0 without storing anything unless the method
         // is Darcy-Weisbach.
         dummyValue = this.FrictionFactor;
         dummyValue = this.ReynoldsNumber;
         string dummyStringValue;
         // Reading FlowType stores the localized label through its setter.
         dummyStringValue = this.FlowType;
         dummyValue = this.UpstreamDepth;
         dummyValue = this.DownstreamDepth;
         dummyValue = this.AverageEndDepthOverRise;
         dummyValue = this.NormalDepthOverRise;
         dummyValue = this.DownstreamVelocity;
         dummyValue = this.UpstreamVelocity;
         dummyValue = this.ProfileHeadloss;
         dummyStringValue = this.ProfileDescription;
      }

      #endregion

      #region Fields
      /// <summary>
      /// Profile outputs set only by ProfilePoints. The station collection and subreach stay null,
      /// and the Zone 3 flag stays false, until the profile is built.
      /// </summary>
      private ArrayList m_GVFProfileStationCollection;
      private BoxGraduallyVariedFlowSubreach m_SubReach;
      private bool m_IsZone3Profile;

      /// <summary>
      /// NaN marks a result not yet computed. Each getter fills its field on first read, and no
      /// code here sets a field back to NaN, so values hold for the life of the instance.
      /// </summary>
      private double m_FlowArea = double.NaN;
      private double m_WettedPerimeter = double.NaN;
      private double m_HydraulicRadius = double.NaN;
      private double m_CriticalDepth = double.NaN;
      private double m_CriticalSlope = double.NaN;
      private double m_Velocity = double.NaN;
      private double m_VelocityHead = double.NaN;
      private double m_SpecificEnergy = double.NaN;
      private double m_FroudeNumber = double.NaN;
      private double m_DischargeFull = double.NaN;
      private double m_PercentFull = double.NaN;
      private double m_SlopeFull = double.NaN;
      private double m_Discharge = double.NaN;
      private double m_Depth = double.NaN;
      private double m_RoughnessCoefficient = double.NaN;
      private double m_ChannelSlope = double.NaN;
      private double m_BottomWidth = double.NaN;
      private double m_Height = double.NaN;

      /// <summary>
      /// One calculator per element; ProfileDescription and the station collection are read from
      /// its state after a run.
      /// </summary>
      private DirectStepProfileCalculator m_DirectStepProfileCalculator = new DirectStepProfileCalculator();
      /// <summary>
      /// Starts empty so that the first ProfilePoints read builds the profile.
      /// </summary>
      private ArrayList m_ProfilePoints = new ArrayList();

      /// <summary>
      /// Passed by ref to the upstream-start calculation, which writes the computed downstream
      /// depth into it.
      /// </summary>
      private double m_DownstreamDepth = double.NaN;
      private double m_UpstreamDepth = double.NaN;
      private double m_ProfileHeadloss = double.NaN;
      private double m_DownstreamVelocity = double.NaN;
      private double m_UpstreamVelocity = double.NaN;


      /// <summary>
      /// Cached like the other results; they stay NaN under friction methods other than
      /// Darcy-Weisbach.
      /// </summary>
      private double m_FrictionFactor = double.NaN;
      private double m_KinematicViscosity = double.NaN;
      private double m_ReynoldsNumber = double.NaN;

      #endregion
   }
}
