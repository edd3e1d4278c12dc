/*
 * Shows a storm event data type as localized text: GetValue turns the stored enum value into a
 * text key and looks that key up in TextManager.Current.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using System;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
   public class StormEventDataTypeFieldDefinition : Syrofen.Framework.Adapting.ChoiceDomainFieldDefinition
   {
      #region Constructors

      public StormEventDataTypeFieldDefinition(Syrofen.Framework.Adapting.IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue)
         : base(aeditormodel, anattribute, aname, adefaultValue)
      {
      }

      #endregion

      #region IFieldDefinition Members

      public override object GetValue(int aid)
      {
         // For an enum member named Abc, the key is "stormeventdatatype_abc". Enum.GetName returns
         // null for a value that has no named member, and calling ToLower on that null throws
         // NullReferenceException.
         return TextManager.Current["StormEventDataType".ToLower(System.Globalization.CultureInfo.InvariantCulture) + "_" + Enum.GetName(typeof(StormEventDataTypeEnum), base.GetValue(aid)).ToLower(System.Globalization.CultureInfo.InvariantCulture)];
      }

      #endregion
   }
}
