using Bentley.Ogc;

namespace Bentley.Geospatial
{
   public partial class CPropertyType
   {
      /// <summary>
      /// The cleanup of a property type, run when its construction fails and by nc.
      /// </summary>
      private void mv()
      {
         ReleaseResources();
      }

      private IOgcPropertyType.PropertyValueType m_valueType;

      private IOgcValueLimitation m_valueLimitation;
   }
}
