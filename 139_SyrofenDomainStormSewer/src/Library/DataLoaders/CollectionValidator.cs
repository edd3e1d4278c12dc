/*
 * Groups the field validators for one collection field and reports their results. Callers add
 * validators by message key and pass each row's values through Validate with the column's field
 * label. They then call ApplyUserNotificationsIfAny once per element. That call sends a
 * notification to the ValidationManager for each failed validator and resets all validators for
 * the next element.
 */
using Syrofen.Support.User;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {

   public class CollectionValidator {
      private string _CollectionFieldLabel;
      private List<CollectionFieldValidator> _Validators = new List<CollectionFieldValidator>();
      private CollectionFieldFactory _FieldFactory = new CollectionFieldFactory(); 
      private ValidationManager _ValidatorManager;

      public CollectionValidator(string fieldLabel, ValidationManager manager) {
         _CollectionFieldLabel = fieldLabel;
         _ValidatorManager = manager;
      }

      public void AddCollectionFieldValidator(string fieldLabel, MessageKeys messageKey) {
         // Only keys the factory knows can be added; any other key throws here.
         _Validators.Add(_FieldFactory.GetNewFieldValidator(messageKey, fieldLabel));
      }

      public void ResetValidators() {
         _Validators.ForEach(v => {v.Reset(); });
      }

      public void Validate(string fieldLabel, object val) {
         // Several validators may share a field label, and all of them run. A label that matches
         // no validator is ignored.
         IEnumerable<CollectionFieldValidator> validators =  _Validators.Where(cv=>cv.FieldLabel == fieldLabel);
         foreach (var v in validators) {
            v.Validate(val);
         }
      }

      public void ApplyUserNotificationsIfAny(int elementID, int elementType) {
         foreach (CollectionFieldValidator validator in _Validators) {
            if (!validator.IsCurrentlyValid) {
               _ValidatorManager.AddNotification(validator.GetUserNotification(elementID, elementType, _CollectionFieldLabel, _ValidatorManager.ScenarioID));
            }
         }  
         // Resetting here keeps the latched failures of one element from being reported again for
         // the next element.
         ResetValidators();
      }
   }

   public class CollectionFieldFactory {
      public CollectionFieldValidator GetNewFieldValidator(MessageKeys key, string fieldLabel) {
         switch (key) {
            case MessageKeys.DataValMinHydrograph:
               return new CollectionFieldValueCannotBeNegative(fieldLabel);
         }
         // Any key other than DataValMinHydrograph ends up here and throws
         // ArgumentOutOfRangeException.
         throw new System.ArgumentOutOfRangeException();
      }
   }

}
