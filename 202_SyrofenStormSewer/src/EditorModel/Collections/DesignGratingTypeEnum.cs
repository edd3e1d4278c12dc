#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;

#endregion

namespace Syrofen.StormSewer.EditorModel.Collections
{
      /// <summary>
      /// Lists five grating types whose member names share a long common prefix. Values run from 0
      /// to 4 in declaration order, so inserting a member anywhere but the end renumbers every
      /// member after it.
      /// </summary>
      public enum DesignGratingTypeEnum
      {
         DesignGratingTypes_GratingTypes_DesignGratingType_PType,
         DesignGratingTypes_GratingTypes_DesignGratingType_QType,
         DesignGratingTypes_GratingTypes_DesignGratingType_RType,
         DesignGratingTypes_GratingTypes_DesignGratingType_SType,
         DesignGratingTypes_GratingTypes_DesignGratingType_TType
      }
}
