/*
 * Locks or unlocks change tracking on a domain data set behind a password. In locking mode the
 * form asks for the password twice; Commit stores a BCrypt hash and sets the locked flag. In
 * unlocking mode it asks once; Validate checks the entry against the stored hash, and Commit
 * clears both the flag and the hash. Commit itself checks nothing, so callers must run Validate
 * first and act on its result.
 */
using System;
using BCrypt.Net;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Framework.EditorModel
{
   // ******************************************************************
   public class ChangeTrackingLockPasswordEditorModel : SingleElementEditorModelBase
   // ******************************************************************
   {
      #region Constructors

      /// <summary>
      /// The properties are initialized before the fields are built. The stored hash is loaded only
      /// when unlocking, because only that mode verifies against it. The fields are built by
      /// calling InitializeFieldDefinitionsImpl directly.
      /// </summary>
      public ChangeTrackingLockPasswordEditorModel(Object aoElement, Boolean isUnlocking)
         : base("ChangeTrackingLockPasswordEditorModel", aoElement)
      {
         PasswordHash = String.Empty;
         PasswordEntryFirst = String.Empty;
         PasswordEntrySecond = String.Empty;
         IsUnlocking = isUnlocking;
         if (IsUnlocking)
         {
            PasswordHash = DomainDataSet.ChangeTrackingPassword;
         }

         InitializeFieldDefinitionsImpl();
      }
      #endregion
      #region Methods
      public override Int32 Commit()
      {
         if (!IsUnlocking)
         {
            // The hash is taken from the second entry, which Validate has already matched against
            // the first. GenerateSalt(10) sets the BCrypt work factor to 10, so the salt and the
            // cost are embedded in the stored string.
            DomainDataSet.ChangeTrackingPassword = BCrypt.Net.BCrypt.HashPassword((String)BindingFieldDefinitionNamed("PasswordEntrySecond").Value, BCrypt.Net.BCrypt.GenerateSalt(10));
            DomainDataSet.ChangeTrackingLocked = true;
         }
         else
         {
            // Unlocking clears both the flag and the stored hash, so a later lock starts without a
            // password.
            DomainDataSet.ChangeTrackingLocked = false;
            DomainDataSet.ChangeTrackingPassword = String.Empty;
         }


         return base.Commit();
      }

      /// <summary>
      /// Returns null when the input is acceptable, or a localized message otherwise. When
      /// unlocking, only the second entry is read and checked.
      /// </summary>
      public override String Validate()
      {
         string secondsPassword = (string)BindingFieldDefinitionNamed("PasswordEntrySecond").Value;

         if (!IsUnlocking)
         {
            string firstPassword = (string)BindingFieldDefinitionNamed("PasswordEntryFirst").Value;
            if (firstPassword != secondsPassword)
            {
               return TextManager.Current["ChangeTrackingLock_PasswordsDontMatch"];
            }
         }
         else
         {
            // Verifies against the hash captured in the constructor, not against the data set's
            // current value.
            if (!BCrypt.Net.BCrypt.Verify(secondsPassword, PasswordHash))
            {
               return TextManager.Current["ChangeTrackingLock_PasswordIncorrect"];
            }
         }

         return null;
      }
      #endregion

      #region Properties
      public String PasswordHash { get; set; }
      public String PasswordEntryFirst { get; set; }
      public String PasswordEntrySecond { get; set; }
      #endregion
      #region Methods
      protected override void InitializeFieldDefinitions()
      {
         //no-op because we use the local function below to avoid a virtual method call while fetching the object
      }

      /// <summary>
      /// Names the two entry properties that the bound fields read and write on this editor model.
      /// </summary>
      protected override String[] ElementProperties
      {
         get
         {
            return new String[]
            {
               "PasswordEntryFirst",
               "PasswordEntrySecond"
            }
            ;
         }
      }

      private void InitializeFieldDefinitionsImpl()
      {
         IAttributeDefinition attributeDefinition = null;
         IField field = null;
         attributeDefinition = new DisconnectedAttributeDefinition("PasswordEntryFirst", typeof(String), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ChangeTrackingLock_Password1", String.Empty, String.Empty, String.Empty);
         field = new ObjectAttributeModel(attributeDefinition, this, "PasswordEntryFirst");
         this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

         // The second field's label depends on the mode: it is the single password prompt when
         // unlocking, and the confirmation entry when locking.
         attributeDefinition = new DisconnectedAttributeDefinition("PasswordEntrySecond", typeof(String), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), IsUnlocking ? "ChangeTrackingLock_Password" : "ChangeTrackingLock_Password2", String.Empty, String.Empty, String.Empty);
         field = new ObjectAttributeModel(attributeDefinition, this, "PasswordEntrySecond");
         this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
      }

      #endregion

      #region Properties
      /// <summary>
      /// Returns null when the edited element is not an IDomainDataSet, because the cast uses as.
      /// </summary>
      IDomainDataSet DomainDataSet
      {
         get
         {
            return Element as IDomainDataSet;
         }
      }

      Boolean IsUnlocking { get; set; }
      #endregion


   }
}
