/*
 * Holds a transition node that joins conduits. Initialize reads only MaxDepth after the base node
 * fields. On export the transition is written under the "Manhole" type name, with chamber depth
 * 0.0, shape "Circular" and "Default" features. InitializeData must run before export so the rim
 * written is the highest conduit crown. ShouldTreatAsHeadwall finds a transition with one incoming
 * and one outgoing conduit where exactly one of them is a channel.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
   /// <summary>
   /// Summary description for Transition.
   /// </summary>
   public class InRoadsTransition : InRoadsNode
   {
      public InRoadsTransition() {}

      public override bool Initialize( int domainElementType)
      {
         if( base.Initialize ( domainElementType))
         {
            MaxDepth = (double) GetRecordsetValue( "MaxDepth", 0.0, true);
            return true;
         }

         return false;
      }

      /// <summary>
      /// Returns the manhole type name, so exported transitions appear as manholes.
      /// </summary>
      public override string GetElementType()
      {
         return "Manhole";
      }

      public override double GetElementLength()
      {
         return 0;
      }

      /// <summary>
      /// If InitializeData has not run, the rim written is whatever RimElevation was set to, 0.0 by
      /// default.
      /// </summary>
      public override void SetValuesToRecordSet( DaoRecordset pRecord)
      {
         base.SetValuesToRecordSet (pRecord);

         pRecord.SetFieldValue( "RimElevation", m_RimElevation);
         pRecord.SetFieldValue( "ChamberDepth", 0.0);
         SetTextFieldValue( pRecord, "Shape", "Circular", 20);
         SetTextFieldValue( pRecord, "InsideFeature", "Default", 32);
         SetTextFieldValue( pRecord, "OutsideFeature", "Default", 32);
      }

      /// <summary>
      /// One incoming channel with one outgoing closed conduit gives true, as does the reverse. Two
      /// channels, two closed conduits, or any other count of conduits give false.
      /// </summary>
      public bool ShouldTreatAsHeadwall()
      {
         if( IncomingConduits.Count == 1 && OutgoingConduits.Count == 1)
         {
            if( (IncomingConduits[0].IsChannel() && !OutgoingConduits[0].IsChannel()) ||
               (!IncomingConduits[0].IsChannel() && OutgoingConduits[0].IsChannel()))
            {
               return true;
            }
         }

         return false;
      }

      public override bool IsTransition ()
      {
         return true;
      }

      #region Properties
      public InRoadsLink UpstreamLink
      {
         get
         {
            return m_upstreamLink;
         }

         set
         {
            m_upstreamLink = value;
         }
      }

      public InRoadsLink DownstreamLink
      {
         get
         {
            return m_downstreamLink;
         }

         set
         {
            m_downstreamLink = value;
         }
      }

      public bool TreatAsManhole
      {
         get
         {
            return m_TreatAsManhole;
         }
         set
         {
            m_TreatAsManhole = value;
         }
      }

      public double RimElevation
      {
         get
         {
            return m_RimElevation;
         }
         set
         {
            m_RimElevation = value;
         }
      }
      #endregion

      /// <summary>
      /// Called by the importers: before a transition is written, its
      /// inverts become the lowest of its conduits' (InitializeDependentData) and its rim the highest
      /// crown of its conduits.
      /// </summary>
      public void InitializeData()
      {
         InitializeDependentData();
         m_RimElevation = GetMaximumCrownElevation();
      }

      /// <summary>
      /// Starts at Double.MinValue, so a transition with no conduits returns Double.MinValue. For
      /// example, an incoming downstream crown of 101.2 and an outgoing upstream crown of 100.8
      /// give 101.2.
      /// </summary>
      private double GetMaximumCrownElevation()
      {
         double peakCrownElevation = Double.MinValue;

         for(int i = 0; i < IncomingConduits.Count; i++)
         {
            peakCrownElevation = Math.Max(
               peakCrownElevation, 
               IncomingConduits[i].GetDownstreamCrownElevation());
         }

         for(int i = 0; i  < OutgoingConduits.Count; i++)
         {
            peakCrownElevation = Math.Max(
                peakCrownElevation,
                OutgoingConduits[i].GetUpstreamCrownElevation());
         }

         return peakCrownElevation;
      }

      #region Fields
      InRoadsLink m_upstreamLink;
      InRoadsLink m_downstreamLink;
      double m_RimElevation;
      bool m_TreatAsManhole = false;
      #endregion

   }
}
