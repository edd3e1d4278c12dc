/*
 * Holds a headwall node that is read from and written to a DAO recordset after the base node
 * fields. It can also be built from a transition that the importer converts into a headwall.
 * Inside and outside features start as "Default", and Initialize passes those current values to
 * GetRecordsetValue for the two feature columns, where the other columns pass null or 0.0.
 * SetDomainElementType stores its value in m_type, yet DomainElementType still returns the fixed
 * HeadwallElementTypeId.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
   /// <summary>
   /// Summary description for Headwall.
   /// </summary>
   public class InRoadsHeadwall : InRoadsNode
   {
      /// <summary>
      /// The constructor seeds both features, so a headwall built with either constructor writes
      /// "Default" unless a feature is set later.
      /// </summary>
      public InRoadsHeadwall() 
      {
         // this is the default value
         this.m_InsideFeature = "Default";
         this.m_OutsideFeature = "Default";
      }

      /// <summary>
      /// Called by the importer: a headwall standing for a transition
      /// that joins a channel to a closed conduit (InRoadsTransition.ShouldTreatAsHeadwall). It takes
      /// the transition's name, place, user-defined data, inverts, depth, rim and conduits.
      /// </summary>
      public InRoadsHeadwall( InRoadsTransition transition) : this()
      {
         Name = transition.Name;
         UDXAlternativeID = transition.UDXAlternativeID;
         Point = transition.Point;
         Points = transition.Points;
         X = transition.X;
         Y = transition.Y;
         InvertIn = transition.InvertIn;
         InvertOut = transition.InvertOut;
         MaxDepth = transition.MaxDepth;
         RimElevation = transition.RimElevation;
         // AddRange appends, so the headwall ends with exactly the transition's conduits only if
         // its lists start empty. ChamberDepth, Material and Shape are not copied and keep their
         // defaults (0.0, null, null).
         IncomingConduits.AddRange(transition.IncomingConduits);
         OutgoingConduits.AddRange(transition.OutgoingConduits);
      }

      /// <summary>
      /// Returns false and reads nothing more when the base node initialization fails. Otherwise it
      /// reads rim, chamber depth, material, shape, features and MaxDepth, and returns true.
      /// </summary>
      public override bool Initialize( int domainElementType)
      {
         if( base.Initialize (domainElementType))
         {
            double m2 = ( double) GetRecordsetValue( "RimElevation", 0.0);
            double m = ( double) GetRecordsetValue( "ChamberDepth", 0.0);

            RimElevation = m2;
            ChamberDepth = m;
            Material = GetRecordsetValue( "Material", null) as string;
            Shape = GetRecordsetValue( "Shape", null) as string;
            // Passes the feature values already held, "Default" from the constructor, as the
            // second argument of GetRecordsetValue.
            InsideFeature = GetRecordsetValue( "InsideFeature", m_InsideFeature) as string;
            OutsideFeature = GetRecordsetValue( "OutsideFeature", m_OutsideFeature) as string;

            MaxDepth = (double) GetRecordsetValue( "MaxDepth", 0.0, true);

            return true;
         }

         return false;
      }

      public override int DomainElementType ()
      {
         return HeadwallElementTypeId;
      }

      /// <summary>
      /// Only m_type changes; DomainElementType ignores it and keeps returning
      /// HeadwallElementTypeId.
      /// </summary>
      public override void SetDomainElementType( int val)
      {
         m_type = val;
      }

      /// <summary>
      /// Writes the six headwall columns after the base fields. InjStormFlow, LinkId,
      /// InjSanitaryFlow, SumpInvert and the pump reference are not written.
      /// </summary>
      public override void SetValuesToRecordSet( DaoRecordset pRecord)
      {
         base.SetValuesToRecordSet (pRecord);

         pRecord.SetFieldValue( "RimElevation", m_RimElevation);
         pRecord.SetFieldValue( "ChamberDepth", m_ChamberDepth);
         SetTextFieldValue( pRecord, "Material", m_Material, 20);
         SetTextFieldValue( pRecord, "Shape", m_Shape, 20);
         SetTextFieldValue( pRecord, "InsideFeature", m_InsideFeature, 32);
         SetTextFieldValue( pRecord, "OutsideFeature", m_OutsideFeature, 32);
      }

      public override string GetElementType()
      {
         return "Headwall";
      }

      /// <summary>
      /// Reports the base node's Length, whereas areas and pumps report 0.
      /// </summary>
      public override double GetElementLength()
      {
         return Length;
      }

      public override bool IsTransition ()
      {
         return false;
      }

      #region Properties
      /// <summary>
      /// Becomes true once ReferencePump is given a non-null pump.
      /// </summary>
      public bool HasPump
      {
         get
         {
            return m_Pump != null;
         }
      }

      public double InjStormFlow
      {
         get
         {
            return m_InjStormFlow;
         }
         set
         {
            m_InjStormFlow = value;
         }
      }
      public int LinkId
      {
         get
         {
            return m_LinkId;
         }
         set
         {
            m_LinkId = value;
         }
      }

      public InRoadsPump ReferencePump
      {
         get
         {
            return m_Pump;
         }
         set
         {
            m_Pump = value;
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

      public double ChamberDepth
      {
         get
         {
            return m_ChamberDepth;
         }
         set
         {
            m_ChamberDepth = value;
         }
      }

      public string Material
      {
         get
         {
            return m_Material;
         }
         set
         {
            m_Material = value;
         }
      }

      public string Shape
      {
         get
         {
            return m_Shape;
         }
         set
         {
            m_Shape = value;
         }
      }

      public string InsideFeature
      {
         get
         {
            return m_InsideFeature;
         }
         set
         {
            m_InsideFeature = value;
         }
      }

      public string OutsideFeature
      {
         get
         {
            return m_OutsideFeature;
         }
         set
         {
            m_OutsideFeature = value;
         }
      }

      public double InjSanitaryFlow
      {
         get
         {
            return m_InjSanitaryFlow;
         }
         set
         {
            m_InjSanitaryFlow = value;
         }
      }
      public double SumpInvert
      {
         get
         {
            return m_sumpInvert;
         }

         set
         {
            m_sumpInvert = value;
         }
      }
      #endregion
      #region Fields
      double m_RimElevation;
      double m_ChamberDepth;
      double m_InjStormFlow;
      string m_Material;
      string m_Shape;
      string m_InsideFeature;
      string m_OutsideFeature;
      double m_InjSanitaryFlow;
      double m_sumpInvert;
      /// <summary>
      /// Shape name strings. Shape itself, read from the recordset, is not checked against them in
      /// this class.
      /// </summary>
      public static String SHAPE_CIRCLE = "Circular";
      public static String SHAPE_BOX = "Box";
      public static String SHAPE_CONE = "Cone";
      /// <summary>
      /// The fixed value DomainElementType returns, whatever SetDomainElementType received.
      /// </summary>
      const int HeadwallElementTypeId = 800;
      int m_LinkId;
      InRoadsPump m_Pump;
      #endregion
   }
}
