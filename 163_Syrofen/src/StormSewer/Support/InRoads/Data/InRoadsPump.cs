/*
 * Holds a pump element linked to a manhole by an ID string. Initialize reads the element's ID into
 * Name and reads ManholeID, and SetValuesToRecordSet writes ManholeID after the base fields. The
 * pump has no length and reports 0.
 */
using Syrofen.Domain.DaoInterop;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
   /// <summary>
   /// Summary description for Pump.
   /// </summary>
   public class InRoadsPump : InRoadsElement
   {
      public InRoadsPump() {}

      public override int DomainElementType()
      {
         return PumpElementTypeId;
      }

      public override string GetElementType()
      {
         return "Pump";
      }

      public override double GetElementLength()
      {
         return 0;
      }

      /// <summary>
      /// Ignores domainElementType and always returns true. A non-string column value becomes null
      /// through as string.
      /// </summary>
      public virtual bool Initialize( int domainElementType)
      {
         Name = GetRecordsetValue( "ID", null) as string;
         m_ManholeId = GetRecordsetValue( "ManholeID", null) as string;

         return true;
      }

      public override void SetValuesToRecordSet( DaoRecordset pRecord)
      {
         base.SetValuesToRecordSet (pRecord);

         // ManholeID is written directly, not through SetTextFieldValue, so no size argument
         // applies to it.
         pRecord.SetFieldValue( "ManholeID", m_ManholeId);
      }

      #region Fields
      string m_ManholeId;
      const int PumpElementTypeId = 68;
      #endregion

      #region Properties
      public string ManholeID
      {
         get
         {
            return m_ManholeId;
         }
         set
         {
            m_ManholeId = value;
         }
      }
      #endregion
   }
}
