using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for accessing result field types.
   /// </summary>
   public interface IResultFieldType : IFieldType
   {
      /// <summary>
      /// Result record type that owns this field type.
      /// </summary>
      IResultRecordType ResultRecordType { get; }
      /// <summary>
      /// When true, the field has one value per time step; when false, one per run.
      /// </summary>
      bool IsTimeVariant { get; set; }
      /// <summary>
      /// Domain element types that carry this result field.
      /// </summary>
      HmIDCollection SupportedDomainElementTypeIDs();
      /// <summary>
      /// Expression used to derive the value. ExpressionType says how to read it.
      /// </summary>
      string Expression { get; set; }
      ExpressionType ExpressionType { get; set; }
   }
}
