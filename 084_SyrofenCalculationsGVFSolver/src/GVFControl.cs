/*
 * Computes the headwater elevation a hydraulic control needs to pass a given discharge. Callers
 * set geometry, coefficients, tailwater elevation, Discharge and ControlType through the
 * properties, then call CalculateHead, which picks one head method by ControlType and caches the
 * result in ElevationHW. The head methods take no arguments and read the shared private fields
 * directly, so every field a method uses must be set before the call. The orifice,
 * rectangular-weir and V-notch methods, and WeirTrapHead, build a fresh element object on each
 * call and delegate the equation to it. The function, table, stepped trapezoidal and side-weir
 * methods solve their formulas here and add the crest elevation to the resulting depth.
 */
namespace Syrofen.Calculations.GVFSolver
{
   using System;
   using System.Collections.Generic;
   using Syrofen.Support.NumericalMethods;
   using Syrofen.Hydraulics.WeirElements;
   using Syrofen.Hydraulics.OrificeElements;

#region GVFControl

   public class GVFControl
   {
      /// <summary>
      /// Each row pairs a flow (X) with a depth (Y), as TableHead reads them; its clamp checks only
      /// the last row, so that row acts as the table's top only when rows are in ascending flow
      /// order.
      /// </summary>
      public List<Point> DepthFlowTable = new List<Point>();

      public GVFControl()
      {
      }

      #region business methods
      /// <summary>
      /// method of examine the control's type, and
      /// then calculate the head according to the 
      /// type
      /// </summary>
      public double CalculateHead()
      {
         // Crest elevation is the fallback result: it is returned for near-zero or negative
         // discharge and kept when ControlType matches none of the checks below.
         double headwaterHead = m_CrestElevation;

         // Returning here skips the update of ElevationHW, so a zero-flow call leaves the previous
         // headwater value in place.
         if (Discharge <= 0.000001)
         {
            return headwaterHead;
         }

         // These are independent ifs rather than else-ifs; because ControlType holds a single
         // value, at most one of them assigns the head.
         if (ControlType == ControlType.OrificeRec)
         {
            headwaterHead = OrificeRecHead();
         }
         if (ControlType == ControlType.OrificeCir)
         {
            headwaterHead = OrificeCirHead();
         }
         if (ControlType == ControlType.WeirRec)
         {
            headwaterHead = WeirRecHead();
         }
         if (ControlType == ControlType.WeirVnotch)
         {
            headwaterHead = WeirVnotchHead();
         }
         if (ControlType == ControlType.Function)
         {
            headwaterHead = FunctionHead();
         }

         if (ControlType == ControlType.DepthFlowTable)
         {
            headwaterHead = TableHead();
         }

         // Trapezoidal controls go through the incremental search in WeirTrapHead2, not the
         // Cipolletti element used by WeirTrapHead.
         if (ControlType == ControlType.WeirTrap)
         {
            headwaterHead = WeirTrapHead2();
         }

         if (ControlType == ControlType.WeirSide)
         {
            headwaterHead = WeirSideHead();
         }

         // Cached so callers can read the last computed headwater through ElevationHW without
         // recalculating.
         m_ElevationHW = headwaterHead;
         return headwaterHead;
      }

      /// <summary>
      /// Calculate the Head according to Rectangular Orifice Equation
      /// </summary>
      public double OrificeRecHead()
      {
         //construct the rectangular orifice object
         m_OrificeRec = new RectangularOrificeElement();;

         //Calculate area
         double area = m_OrificeHeight * m_OrificeWidth;

         //Calculate center
         double center = 0.5 * m_OrificeHeight + m_CrestElevation;

         // Area is height times width, and the centre sits half the height above the crest, so the
         // crest is treated as the orifice bottom; e.g. height 2, width 3 and crest 100 give area
         // 6 and centre 101. The new element replaces m_OrificeRec on every call, discarding any
         // instance set through the OrificeRec property.
         return m_OrificeRec.CalculateHeadwaterElevation(m_Discharge, m_DischargeCoe, area, m_ElevationTW, center);
      }

      /// <summary>
      /// Calculate the Head according to Circular Orifice Equation
      /// </summary>
      public double OrificeCirHead()
      {
         //construct the circular orifice object
         m_OrificeCir = new CircularOrificeElement();

         //Calculate area
         double area = Math.PI * (0.5 * m_OrificeDiameter) * (0.5 * m_OrificeDiameter);

         //Calculate the height of the center
         double centerOfArea = 0.5 * m_OrificeDiameter + m_CrestElevation;

         //calculate the head and return
         return m_OrificeCir.CalculateHeadwaterElevation(m_Discharge, m_DischargeCoe, area,
            m_ElevationTW, centerOfArea);

      }

      /// <summary>
      /// Calculate the Head according to Rectangular Weir Equation
      /// </summary>
      public double WeirRecHead()
      {
         //construct the rectangular weir object
         m_WeirRec = new SharpCrestedRectangularWeirElement();

         //calculate the head and return
         return m_WeirRec.CalculateHeadwaterElevation(m_Discharge, m_DischargeCoe,
            m_WeirLength, m_NumContractions, m_CrestElevation, m_ElevationTW);   
      }

      /// <summary>
      /// Calculate the Head according to V-notch Weir Equation
      /// </summary>
      public double WeirVnotchHead()
      {
         //construct the V-notch weir object
         m_WeirVnotch = new SharpCrestedVNotchWeirElement();

         //calculate the head and return
         return m_WeirVnotch.CalculateHeadwaterElevation(m_Discharge, m_DischargeCoe,
            m_WeirAngle, m_CrestElevation, m_ElevationTW);    
      }

      /// <summary>
      /// Calculate the Head according to function of Discharge
      /// </summary>
      public double FunctionHead()
      {
         double m_head;
         double m_depth;

         // Inverts Q = FuncCoe * h^FuncExp. The quotient stored in m_depth is not yet a depth; the
         // 1/FuncExp root stored in m_head is the depth above the crest. For example, Q 8, FuncCoe
         // 2 and FuncExp 2 give 4, then 2.
         m_depth = m_Discharge / m_FuncCoe;
         m_head = Math.Pow(m_depth, (1 / m_FuncExp));

         return m_head + m_CrestElevation;
      }

      /// <summary>
      /// Calculate the Head according to Depth-Flow Table
      /// </summary>
      public double TableHead()
      {
         double pFlow, pDepth, headWater;
         pFlow = m_Discharge;

         //this function will interpolate depth from flow.
         pDepth = GVFTools.getCurveValue(DepthFlowTable, pFlow, 1);

         // When discharge exceeds the last row's flow, that row's depth replaces the lookup
         // result, holding depth constant above the table. The Count check keeps an empty table
         // from being indexed.
         if(DepthFlowTable.Count > 0)
            if(m_Discharge > DepthFlowTable[DepthFlowTable.Count - 1].X)
               pDepth = DepthFlowTable[DepthFlowTable.Count - 1].Y;

         // Table depths are measured from the crest, so the crest is added to turn the depth into
         // an elevation.
         headWater = pDepth + m_CrestElevation;

         return (headWater);
      }

      /// <summary>
      /// Solves the trapezoidal case through the Cipolletti weir element, replacing m_WeirTrap with
      /// a new instance each call; CalculateHead uses WeirTrapHead2 for WeirTrap controls instead.
      /// </summary>
      public double WeirTrapHead()
      {
         //construct the compound weir object
         m_WeirTrap = new SharpCrestedCipollettiWeirElement();
         //calculate the head and return
         double headwaterHead = m_WeirTrap.CalculateHeadwaterElevation(m_Discharge, m_DischargeCoe, m_CrestElevation, m_ElevationTW, m_WeirLength);
         return headwaterHead;
      }

      /// <summary>
      /// Finds the head by raising a trial head in 0.005 steps until the trial flow C * Le * h^1.5
      /// reaches Discharge. The answer is the first step at or above the exact root, so it is
      /// accurate to one step. Zero or negative Discharge skips the loop and returns the crest.
      /// </summary>
      public double WeirTrapHead2()
      {
         double h = 0;
         double q = 0;
         while (q < m_Discharge)
         {
            h += 0.005;
            // The effective length changes with head by the side slope, minus the end-contraction
            // coefficient once per contraction.
            double x = (m_WeirSideSlope - m_NumContractions * m_WeirEndCoe) * h;
            // The adjustment is floored at minus half the weir length, so the effective length
            // never drops below half of WeirLength.
            if (x < (-0.5) * m_WeirLength) x = (-0.5) * m_WeirLength;
            double lh = m_WeirLength + x;
            // Example: length 2, slope 0, no contractions, coefficient 3 and Q 3. At h 0.625 q is
            // about 2.96, and at h 0.630 it is about 3.0002, so the loop stops near 0.630 before
            // the crest is added.
            q = m_DischargeCoe * lh * Math.Pow(h, 1.5);
         }

         return h + m_CrestElevation;
      }

      /// <summary>
      /// Inverts Q = C * L * h^1.6667 by dividing out the coefficient and length, then taking the
      /// 1/1.6667 root; e.g. Q 10, coefficient 2 and length 5 give 1, so the head is 1 above the
      /// crest.
      /// </summary>
      public double WeirSideHead()
      {
         double tempQ = m_Discharge; 
         double tempL = tempQ / m_DischargeCoe / m_WeirLength;
         double tempH = Math.Pow(tempL, (1 / 1.6667));
         return tempH + m_CrestElevation;
      }

      #endregion

      #region Properties
      /// <summary>
      /// Read by WeirRecHead, and in WeirTrapHead2 as the multiplier of WeirEndCoe.
      /// </summary>
      public int NumContractions
      {
         get
         {
            return m_NumContractions;
         }
         set
         {
            m_NumContractions = value;
         }
      }

      /// <summary>
      /// The flow every head method solves for; values at or below 0.000001 make CalculateHead
      /// return the crest elevation.
      /// </summary>
      public double Discharge
      {
         get
         {
            return m_Discharge;
         }
         set
         {
            m_Discharge = value;
         }
      }

      /// <summary>
      /// Datum added to every computed depth, and the headwater returned when no equation applies.
      /// </summary>
      public double CrestElevation
      {
         get
         {
            return m_CrestElevation;
         }
         set
         {
            m_CrestElevation = value;
         }
      }

      public double TopElevation
      {
         get
         {
            return m_TopElevation;
         }
         set
         {
            m_TopElevation = value;
         }
      }

      /// <summary>
      /// One coefficient shared by every control type except Function and DepthFlowTable, which use
      /// FuncCoe/FuncExp and the table instead.
      /// </summary>
      public double DischargeCoe
      {
         get
         {
            return m_DischargeCoe;
         }
         set
         {
            m_DischargeCoe = value;
         }
      }

      public double OrificeDiameter
      {
         get
         {
            return m_OrificeDiameter;
         }
         set
         {
            m_OrificeDiameter = value;
         }
      }

      /// <summary>
      /// Also sets the orifice centre, at half this height above the crest.
      /// </summary>
      public double OrificeHeight
      {
         get
         {
            return m_OrificeHeight;
         }
         set
         {
            m_OrificeHeight = value;
         }
      }

      public double OrificeWidth
      {
         get
         {
            return m_OrificeWidth;
         }
         set
         {
            m_OrificeWidth = value;
         }
      }

      public double WeirLength
      {
         get
         {
            return m_WeirLength;
         }
         set
         {
            m_WeirLength = value;
         }
      }

      public double WeirAngle
      {
         get
         {
            return m_WeirAngle;
         }
         set
         {
            m_WeirAngle = value;
         }
      }

      /// <summary>
      /// Per unit of head, subtracted from the side slope once per contraction in WeirTrapHead2.
      /// </summary>
      public double WeirEndCoe
      {
         get
         {
            return m_WeirEndCoe;
         }
         set
         {
            m_WeirEndCoe = value;
         }
      }

      public double WeirSideSlope
      {
         get
         {
            return m_WeirSideSlope;
         }
         set
         {
            m_WeirSideSlope = value;
         }
      }

      public double FuncCoe
      {
         get
         {
            return m_FuncCoe;
         }
         set
         {
            m_FuncCoe = value;
         }
      }

      /// <summary>
      /// Applied as the 1/FuncExp root in FunctionHead.
      /// </summary>
      public double FuncExp
      {
         get
         {
            return m_FuncExp;
         }
         set
         {
            m_FuncExp = value;
         }
      }

      public ControlType ControlType
      {
         get
         {
            return m_ControlType;
         }
         set
         {
            m_ControlType = value;
         }
      }

      /// <summary>
      /// The matching head method overwrites these element properties with new instances, so a
      /// value set here does not survive the next CalculateHead for that control type.
      /// </summary>
      public CircularOrificeElement OrificeCir
      {
         get
         {
            return m_OrificeCir;
         }
         set
         {
            m_OrificeCir = value;
         }
      }

      public RectangularOrificeElement OrificeRec
      {
         get
         {
            return m_OrificeRec;
         }
         set
         {
            m_OrificeRec = value;
         }
      }

      public SharpCrestedRectangularWeirElement WeirRec
      {
         get
         {
            return m_WeirRec;
         }
         set
         {
            m_WeirRec = value;
         }
      }

      public SharpCrestedVNotchWeirElement WeirVnotch
      {
         get
         {
            return m_WeirVnotch;
         }
         set
         {
            m_WeirVnotch = value;
         }
      }

      public SharpCrestedCipollettiWeirElement WeirTrap
      {
         get
         {
            return m_WeirTrap;
         }
         set
         {
            m_WeirTrap = value;
         }
      }

      /// <summary>
      /// Written by CalculateHead only when discharge is above the zero threshold.
      /// </summary>
      public double ElevationHW
      {
         get
         {
            return m_ElevationHW;
         }
         set
         {
            m_ElevationHW = value;
         }
      }

      /// <summary>
      /// Tailwater passed to the orifice, rectangular, V-notch and Cipolletti elements; the other
      /// head methods ignore it.
      /// </summary>
      public double ElevationTW
      {
         get
         {
            return m_ElevationTW;
         }
         set
         {
            m_ElevationTW = value;
         }
      }
      #endregion

      #region data members
      /// <summary>
      /// Backing fields that the head methods read directly rather than through the properties.
      /// </summary>
      private int m_NumContractions;
      private double m_CrestElevation;
      private double m_DischargeCoe;
      private double m_TopElevation;
      private double m_OrificeDiameter;
      private double m_OrificeHeight;
      private double m_OrificeWidth;
      private double m_WeirLength;
      private double m_WeirAngle;
      private double m_WeirEndCoe;
      private double m_WeirSideSlope;
      private double m_FuncCoe;
      private double m_FuncExp;
      private double m_Discharge;
      private double m_ElevationHW;
      private double m_ElevationTW;
      private ControlType m_ControlType;
      private CircularOrificeElement m_OrificeCir;
      private RectangularOrificeElement m_OrificeRec;
      private SharpCrestedRectangularWeirElement m_WeirRec;
      private SharpCrestedVNotchWeirElement m_WeirVnotch;
      private SharpCrestedCipollettiWeirElement m_WeirTrap;
      #endregion
   }
#endregion

}
