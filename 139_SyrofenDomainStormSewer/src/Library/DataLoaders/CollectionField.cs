/*
 * Defines validators for the values in a collection field. A subclass supplies the check in
 * IsValidImpl, and the base class latches the first failure, so once Validate returns false it
 * keeps returning false until Reset. GetUserNotification turns a failed validator into a
 * calculation notification built from its message key and labels. The one concrete check here
 * rejects values below zero.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
   public abstract class CollectionFieldValidator {
      protected abstract bool IsValidImpl(object value);
      private MessageKeys _MessageKey;
      private bool _IsCurrentlyValid = true;
      private string _FieldLabel;
      private NotificationLevel _NotificationLevel = NotificationLevel.Caution;

      public CollectionFieldValidator(string fieldLabel, MessageKeys key) {
         _FieldLabel = fieldLabel;
         _MessageKey = key;
         _IsCurrentlyValid = true;
      }

      public string FieldLabel { get { return _FieldLabel; } }


      public bool IsCurrentlyValid {
         get { return _IsCurrentlyValid; }
      }

      public virtual void Reset() {
         _IsCurrentlyValid = true;
      }

      /// <summary>
      /// Once a value fails, IsValidImpl is not called again until Reset, so a failure from an
      /// early row stays recorded while later rows are still passed in.
      /// </summary>
      public bool Validate(object value) {
         if (_IsCurrentlyValid) {
            _IsCurrentlyValid = IsValidImpl(value); 
         }
         return _IsCurrentlyValid;
      }

      public virtual IUserNotification GetUserNotification(int elementID, int elementType, string collectionFieldLabel, int scenarioID) {
         // Uses the Caution level set on the field. The message text is looked up by combining
         // this validator's field label with the owning collection's label.
         return new CalculationUserNotification(elementType, _NotificationLevel, _MessageKey.ToString(), "SwmmValidationSource", elementID, "", scenarioID, TextManager.Current[_FieldLabel,collectionFieldLabel]) {
            ExcludeFromDuplicateProcessing = true
         };
      }
   }


   public class CollectionFieldValueCannotBeNegative : CollectionFieldValidator {

      public CollectionFieldValueCannotBeNegative(string fieldLabel) 
               : base(fieldLabel, MessageKeys.DataValMinHydrograph) {}

      protected override bool IsValidImpl(object value) {
         // Zero counts as valid, while for example -0.5 fails.
         double dVal = Convert.ToDouble(value);
         return dVal >= 0;
      }

   }
}
