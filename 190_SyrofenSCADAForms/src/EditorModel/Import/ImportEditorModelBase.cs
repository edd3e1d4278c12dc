/*
 * Gives SCADA import editor models a common base that binds attributes to an ImportElementBase.
 * Its InitializeFieldDefinitions adds a single combined HistoricalDateTime field and an
 * IgnoreInactiveElements flag. Protected factories let subclasses build integer id and string
 * label attributes under names they choose. The properties reach the data set, project and options
 * by casting Element.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SCADA.Forms.Manager.Import;

namespace Syrofen.SCADA.Forms.EditorModel.Import
{
   /// <summary>
   /// Base class for a EditorModel classes used in SCADA imports.
   /// </summary>
   public abstract class ImportEditorModelBase : SingleElementEditorModelBase
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the ImportEditorModelBase.
      /// </summary>
      /// <param name="name">the name of this editor model</param>
      /// <param name="element">The element</param>
      public ImportEditorModelBase(string name, ImportElementBase element)
         : base(name, element)
      { }

      #endregion
      #region Nested Types
      /// <summary>
      /// Unlike the separate start and end date and time attributes elsewhere, the historical
      /// moment here is a single DateTime.
      /// </summary>
      public const string HISTORICAL_DATE_TIME = "HistoricalDateTime";
      public const string IGNORE_INACTIVE_ELEMENTS = "IgnoreInactiveElements";

      #endregion
      #region Methods
      /// <summary>
      /// Defines the list of fields for this editor model.
      /// </summary>
      protected override void InitializeFieldDefinitions() 
      {
         // The constructor does not call this method, so a subclass or caller must run it before
         // FieldDefinitions holds these two fields.
         IField field = null;

         //Historical Start DateTime
         field = new ObjectAttributeModel(NewHistoricalDateTimeAttributeDefinition(), Element, HISTORICAL_DATE_TIME);
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

         //Ignore Inactive Elements
         field = new ObjectAttributeModel(NewIgnoreActiveElementsAttributeDefinition(), Element, IGNORE_INACTIVE_ELEMENTS);
         // Both fields are bound to Element, so they read and write that import element's
         // attributes.
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
      }

      /// <summary>
      /// This lets subclasses make id attributes that are int, have no unit, and default to 0.
      /// </summary>
      protected IAttributeDefinition NewIdAttributeDefinition(string name)
      {
         // The name given by the caller becomes the attribute name; no check for duplicates is
         // made here.
         return new DisconnectedAttributeDefinition(name
            , typeof(int), string.Empty, Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, 0);
      }

      /// <summary>
      /// This lets subclasses make label attributes that are string and default to string.Empty.
      /// </summary>
      protected IAttributeDefinition NewLabelAttributeDefinition(string name)
      {
         return new DisconnectedAttributeDefinition(name
            , typeof(string), string.Empty, Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, string.Empty);
      }

      private IAttributeDefinition NewHistoricalDateTimeAttributeDefinition()
      {
         // The default DateTime.MinValue marks an unset moment.
         return new DisconnectedAttributeDefinition(HISTORICAL_DATE_TIME
            , typeof(DateTime), string.Empty, Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, DateTime.MinValue);
      }

      private IAttributeDefinition NewIgnoreActiveElementsAttributeDefinition()
      {
         // This is a bool that defaults to false, so inactive elements are included unless the
         // flag is set.
         return new DisconnectedAttributeDefinition(IGNORE_INACTIVE_ELEMENTS
            , typeof(bool), string.Empty, Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, false);
      }
      #endregion
      #region Properties

      /// <summary>
      /// Gets the ImportElement.
      /// </summary>
      public ImportElementBase ImportElement
      {
         get { return (ImportElementBase)this.Element; }
      }

      /// <summary>
      /// Gets the domain data set.
      /// </summary>
      protected IDomainDataSet DomainDataSet
      {
         // The cast is repeated instead of reusing ImportElement, with the same
         // InvalidCastException if Element has another type.
         get { return ((ImportElementBase)this.Element).DomainDataSet; }
      }

      /// <summary>
      /// Gets the domain project.
      /// </summary>
      protected IDomainProject DomainProject
      {
         get { return ((ImportElementBase)this.Element).DomainProject; }
      }

      /// <summary>
      /// Gets the project options.
      /// </summary>
      protected IProjectOptions ProjectOptions
      {
         // A null DomainProject makes this throw NullReferenceException.
         get { return DomainProject.Options; }
      }

      #endregion
   }
}
