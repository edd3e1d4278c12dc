/*
 * Holds one drainage area element and moves it between a DAO recordset and memory. Initialize
 * reads the hydrology columns into fields and unpacks the AreaCoords blob into a point array.
 * SetValuesToRecordSet writes the base element fields, then these fields, then the points packed
 * back by ConvertPointsBlob. In the blob each point is three doubles, x then y then z (24 bytes);
 * z is dropped on read and written as 0.0. ValidateExport runs against the project before writing
 * and may rewrite AttachedTo. When no coordinates are stored, a default polygon at the origin is
 * used and HasPredefinedArea is false.
 */
using System;
using System.IO;

using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
   /// <summary>
   /// Summary description for Area.
   /// </summary>
   public class InRoadsArea : InRoadsElement
   {
      #region Constructors
      /// <summary>
      /// Passes the identifier and name straight to the base element; every area field keeps its
      /// default until Initialize or the setters run.
      /// </summary>
      public InRoadsArea( ValueType pUuid, string pName)
         : base ( pUuid, pName)
      {
      }

      public InRoadsArea()
      {
      }
      #endregion

      public override string GetElementType()
      {
         return "Area";
      }

      /// <summary>
      /// Base fields are written first, then the area's own columns. Each text column goes through
      /// SetTextFieldValue with its own size argument (29, 20, 30).
      /// </summary>
      public override void SetValuesToRecordSet( DaoRecordset pRecord)
      {
         base.SetValuesToRecordSet (pRecord);

         pRecord.SetFieldValue( "Area", m_Area);
         SetTextFieldValue( pRecord, "AttachedTo", m_AttachedTo, 29);
         pRecord.SetFieldValue( "RunoffCoef", m_RunoffCoef);
         pRecord.SetFieldValue( "Curve Number", m_CurveNumber);
         pRecord.SetFieldValue( "Rainfall", m_Rainfall);
         // PeakFlow is written here, but Initialize never reads it back from the recordset.
         pRecord.SetFieldValue( "PeakFlow", m_PeakFlow);
         pRecord.SetFieldValue( "TimeOfConcentration", m_TimeOfConcentration);
         pRecord.SetFieldValue( "Time Lag", m_TimeLag);
         pRecord.SetFieldValue( "Duration", m_Duration);
         pRecord.SetFieldValue( "DirectRunoff", m_DirectRunoff);
         SetTextFieldValue( pRecord, "Method", m_Method, 20);
         // The description is taken from the base element, not from a field of this class.
         SetTextFieldValue( pRecord, "Description", base.Description, 30);

         // m_pPoints must already be set, by Initialize or InitializeGeometryBasedOnOutflowNode,
         // because ConvertPointsBlob reads its Length.
         byte[] points = ConvertPointsBlob();
         pRecord.SetFieldValue( "AreaCoords", points);
      }


      /// <summary>
      /// Acts only when the area is attached (nonzero ID) to an element whose domain type is
      /// AttachedTransitionElementTypeId. Any other attachment leaves AttachedTo as it was.
      /// </summary>
      public override void ValidateExport(InRoadsProjectBase projectBase)
      {
         if (m_AttachedToID != 0)
         {
            int id = m_AttachedToID;

            if (projectBase.DomainDataSet.DomainElementTypeID(id) == AttachedTransitionElementTypeId)
            {
               // Boundary links are scanned in list order, and the first one whose upstream
               // element has the attached ID wins.
               for (int i = 0; i < projectBase.BoundaryLinks.Count; i++)
               {
                  InRoadsLink outlet = projectBase.BoundaryLinks[i];
               
                  if (outlet.UpstreamElement != null && outlet.UpstreamElement.HMId == m_AttachedToID)
                  {
                     // AttachedTo now names the boundary link instead. The return below skips the
                     // fallback that clears the name.
                     m_AttachedTo = outlet.Name;
                     projectBase.AddNotification( AreaElementTypeId, HMId, NotificationLevel.Warning, "InRoadsAttachedToTransitionDownstream", "InRoads");

                     return;
                  }
               }

               // No boundary link starts at that transition, so the attachment is cleared and a
               // different warning key is raised.
               m_AttachedTo = "";
               projectBase.AddNotification( AreaElementTypeId, HMId, NotificationLevel.Warning, "InRoadsAttachedToTransition", "InRoads");
            }
         }
      }

      public override double GetElementLength()
      {
         return 0;
      }

      /// <summary>
      /// The second point sits 10 units above the outflow point in y; for example, (100, 200) gives
      /// (100, 210). Both points and 5 go to MathLibrary.BuildPolygon, and the result replaces any
      /// earlier points.
      /// </summary>
      public virtual void InitializeGeometryBasedOnOutflowNode( GeometryPoint pt)
      {
         GeometryPoint pt2 = new GeometryPoint( pt.x, pt.y + 10);

         m_pPoints = MathLibrary.BuildPolygon( pt, pt2, 5);
      }

      /// <summary>
      /// Always returns true. Each (double) cast needs the recordset value to be a boxed double, or
      /// it throws InvalidCastException. Each as string gives null when the value is not a string.
      /// </summary>
      public bool Initialize()
      {
         Name = GetRecordsetValue( "ID", null) as string;

         double m19 = (double) GetRecordsetValue( "Area", 0.0);
         m_Area = m19;
         m_AttachedTo = GetRecordsetValue( "AttachedTo", null) as string;
         double m18 = (double) GetRecordsetValue( "RunoffCoef", 0.0);
         m_RunoffCoef = m18;
         double m17 = (double) GetRecordsetValue( "Curve Number", 0.0);
         m_CurveNumber = m17;
         double m16 = (double) GetRecordsetValue( "Rainfall", 0.0);
         m_Rainfall = m16;
         double m15 = (double) GetRecordsetValue( "TimeOfConcentration", 0.0);
         m_TimeOfConcentration = m15;
         double m14 = (double) GetRecordsetValue( "Time Lag", 0.0);
         m_TimeLag = m14;
         double m13 = (double) GetRecordsetValue( "Duration", 0.0);
         m_Duration = m13;
         double m12 = (double) GetRecordsetValue( "DirectRunoff", 0.0);
         m_DirectRunoff = m12;
         m_Method = GetRecordsetValue( "Method", null) as string;

         byte[] values = GetRecordsetValue( "AreaCoords", null) as byte[];
         if( values != null)
         {
            BinaryReader reader = new BinaryReader( new MemoryStream( values, false));

            // The count is the byte length over 24, rounded down. For example, 120 bytes give 5
            // points, and 130 bytes give 130/8 = 16, then 16/3 = 5, so the extra bytes are never
            // read.
            m_pPoints = new GeometryPoint[values.Length / 8 / 3];

            for(int i = 0; i < m_pPoints.Length; i++)
            {
               double x = reader.ReadDouble();
               double y = reader.ReadDouble();

               // The z value is read and discarded only to move the reader to the next 24-byte
               // record.
               reader.ReadDouble();

               // Do not not use Z.
               GeometryPoint pt = new GeometryPoint( x, y);

               m_pPoints[i] = pt;
            }
            // HasPredefinedArea is true only when a coordinate blob was present, even an empty
            // one.
            m_HasDefinedArea = true;
         }
         else
         {
            // Builds the same polygon InitializeGeometryBasedOnOutflowNode would build from (0, 0)
            // and (0, 10), so later writes always have points to pack.
            GeometryPoint defPt = new GeometryPoint( 0, 0);

            GeometryPoint[] pt3 = MathLibrary.BuildPolygon( defPt, new GeometryPoint( defPt.x, defPt.y + 10), 5);
            
            m_pPoints = pt3;
            m_HasDefinedArea = false;
         }

         return true;
      }

      public override int DomainElementType ()
      {
         return AreaElementTypeId;
      }


      /// <summary>
      /// The buffer is exactly pntCount * 24 bytes, and the writer fills that array in place
      /// through a MemoryStream, so the array itself is returned. For example, 5 points give 120
      /// bytes, and no points give an empty blob.
      /// </summary>
      private byte[] ConvertPointsBlob()
      {
         int pntCount = m_pPoints.Length;
         byte[] values = new byte[pntCount * 24];

         BinaryWriter stream = new System.IO.BinaryWriter( new System.IO.MemoryStream( values, true));
         GeometryPoint point = new GeometryPoint();
         for(int i = 0; i < pntCount; i++)
         {
            point = m_pPoints[i];
            stream.Write( point.X);
            stream.Write( point.Y);
            stream.Write( 0.0); // z
         }
         return values;
      }

      #region Properties
      public string AttachedTo
      {
         get
         {
            return m_AttachedTo;
         }
         set
         {
            m_AttachedTo = value;
         }
      }
      /// <summary>
      /// ValidateExport reads this ID; zero means not attached.
      /// </summary>
      public int AttachedToID
      {
         get
         {
            return m_AttachedToID;
         }
         set
         {
            m_AttachedToID = value;
         }
      }
      public double Area
      {
         get
         {
            return m_Area;
         }
         set
         {
            m_Area = value;
         }
      }

      public double RunoffCoef
      {
         get
         {
            return m_RunoffCoef;
         }
         set
         {
            m_RunoffCoef = value;
         }
      }

      public double CurveNumber
      {
         get
         {
            return m_CurveNumber;
         }
         set
         {
            m_CurveNumber = value;
         }
      }

      public double Rainfall
      {
         get
         {
            return m_Rainfall;
         }
         set
         {
            m_Rainfall = value;
         }
      }

      public double PeakFlow
      {
         get
         {
            return m_PeakFlow;
         }
         set
         {
            m_PeakFlow = value;
         }
      }

      public double TimeOfConcentration
      {
         get
         {
            return m_TimeOfConcentration;
         }
         set
         {
            m_TimeOfConcentration = value;
         }
      }

      public double TimeLag
      {
         get
         {
            return m_TimeLag;
         }
         set
         {
            m_TimeLag = value;
         }
      }

      public double Duration
      {
         get
         {
            return m_Duration;
         }
         set
         {
            m_Duration = value;
         }
      }

      public double DirectRunoff
      {
         get
         {
            return m_DirectRunoff;
         }
         set
         {
            m_DirectRunoff = value;
         }
      }

      public string Method
      {
         get
         {
            return m_Method;
         }
         set
         {
            m_Method = value;
         }
      }

      /// <summary>
      /// Backed by m_HasDefinedArea, which Initialize sets according to whether the recordset held
      /// coordinates.
      /// </summary>
      public bool HasPredefinedArea
      {
         get
         {
            return m_HasDefinedArea;
         }
         set
         {
            m_HasDefinedArea = value;
         }
      }
      #endregion
      #region Fields
      string m_AttachedTo;
      int m_AttachedToID;
      double m_Area;
      double m_RunoffCoef;
      double m_CurveNumber;
      double m_Rainfall;
      double m_TimeOfConcentration;
      double m_TimeLag;
      double m_Duration;
      double m_DirectRunoff;
      double m_PeakFlow; //this is an oulput
      string m_Method;
      bool m_HasDefinedArea;
      /// <summary>
      /// Returned by DomainElementType and used as the element type in ValidateExport's
      /// notifications.
      /// </summary>
      const int AreaElementTypeId = 6;
      /// <summary>
      /// Compared with the attached element's domain type in ValidateExport.
      /// </summary>
      const int AttachedTransitionElementTypeId = 15;
      #endregion

   }
}
