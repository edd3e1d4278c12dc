/*
 * Serves as the base for editor models that show one curve element. The constructor keeps the
 * domain data set and the project. A time range collection field can be added, and its definition
 * replaces any existing one with the same name. Factory methods build the attribute definitions
 * for label, element id, element label and interval count. Element labels are resolved through the
 * domain data set and formatted by ModelingElementManagerWrapper, with a placeholder when the
 * curve has no element.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
   #region Class GeneralCurveSingleElementEditorModelBase

   public abstract class GeneralCurveSingleElementEditorModelBase : Syrofen.Framework.Adapting.SingleElementEditorModelBase, IReportEditorModel
   {

       #region Fields (2) 

      private IProject m_project;
      private IDomainDataSet m_domainDataSet;

       #endregion Fields 

       #region Constructors (1) 

      /// <summary>
      /// Creates a new instance of the GeneralCurveSingleElementEditorModelBase class.
      /// </summary>
      /// <param name="name">The name of the editor model.</param>
      /// <param name="npm">The numeric presentation manager.</param>
      /// <param name="element">The curve element to display.</param>
      /// <param name="domainDataSet">The domain data set.</param>
      /// <param name="project">The project.</param>
      public GeneralCurveSingleElementEditorModelBase(string name, Syrofen.Framework.Manager.NumericPresentationManager npm, object element, IDomainDataSet domainDataSet, IProject project)
         : base(name, npm, element)
      {
         m_domainDataSet = domainDataSet;
         m_project = project;
      }
      #endregion

       #region Properties (2) 

      public abstract double ComputeNominalFlow(int id);

      public abstract bool ShouldComputeNominalFlow { get; }

       #endregion Properties 

       #region Methods (2) 

       // Public Methods (2) 

      public virtual System.Collections.IList ReportFieldDefinitions()
      {
         // Reports use the same field definitions the editor shows unless a derived class
         // overrides this.
         return FieldDefinitions;
      }

      public ICollectionFieldDefinition AddTimeRangeCollection(ICollectionFieldListManager collection)
      {
         TimeRangeElementCollectionField field = new TimeRangeElementCollectionField(collection);
         // Removing any same-named definition first keeps at most one time range collection field
         // in the list.
         if (FieldDefinitionNamed(field.Name) != null)
         {
            FieldDefinitions.Remove(FieldDefinitionNamed(field.Name));
         }
         FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(TimeRangeCollectionTableEditorModel), this, NumericPresentationManager, field, field.Name));

         // The new definition was just appended, so it is the last item.
         return ((ICollectionFieldDefinition)FieldDefinitions[(FieldDefinitions.Count - 1)]);
      }

      #endregion Methods 

       #region Overriden Members 

      #region Public Methods

      public int ElementIdAt(int aiPosition)
      {
         // Ignores the position, because a single-element model maps every position to the same
         // id.
         return ElementId;
      }

      #endregion

      public string ReportTypeKey
      {
          get { return Name; }
      }

      #region Public Properties

      public int ElementTypeID
      {
         // Fixed at 0 regardless of the element.
         get { return 0; }
      }

      public int ElementId
      {
         // Derived from the hash code of the wrapped element object, not from a domain id.
         get { return Element.GetHashCode(); }
      }

      #endregion

      #region Protected Methods

      protected IList GetElementLabel(IFieldDefinition fd, int id)
      {
         GeneralCurveElementBase element = (GeneralCurveElementBase)Element;

         // Create an empty list with initial capacity of one.
         IList list = new ArrayList(1);

         // Ids of 0 or below mean no element is assigned, so the list gets a placeholder entry
         // with value 0 instead of a domain lookup.
         if (element.ElementId > 0)
         {
            // The id's domain type selects the manager, which the wrapper needs to format the
            // label in the project's identifier format.
            int elementTypeId = DomainDataSet.DomainElementTypeID(element.ElementId);
            Syrofen.Domain.IModelingElementManager manager = DomainDataSet.DomainElementManager(elementTypeId);

            ModelingElementManagerWrapper mmw = new ModelingElementManagerWrapper(manager, true, null, Project.Options.ElementIdentifierFormat);
            // The label field is looked up with ModelingElementType.DomainElement for whatever element type
            // the id resolves to.
            string label = (string)DomainDataSet.FieldManager.ModelingElementField("Label", Syrofen.Domain.ModelingElementType.DomainElement, elementTypeId).GetValue(element.ElementId);
            // The entry's display text is the formatted label and its value is the element id.
            list.Add(new DictionaryEntryEx(mmw.DisplayLabel(element.ElementId, label), element.ElementId, DictionaryEntryExStringType.StringValue));
         }
         else
         {
            list.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, DictionaryEntryExStringType.StringValue));
         }

         return list;
      }

      #endregion

      #region Attribute Definitions

      protected IAttributeDefinition NewLabelAttributeDefinition()
      {
         // Label is a string attribute whose default value is the NewHydrantFlowCurve text.
         return new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("Label", typeof(string), string.Empty,
            Unit.None, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(), "GeneralCurveLabel",
            TextManager.Current["GeneralCurveInputCategory"], null, TextManager.Current["NewHydrantFlowCurve"]);
      }

      protected IAttributeDefinition NewElementIdAttributeDefinition()
      {
         // The caption key comes from the derived class, and the default id of 0 is the same value
         // the label lookup treats as no element.
         return new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("ElementId", typeof(int), string.Empty,
            Unit.None, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(), ElementIdLabelKey,
            TextManager.Current["GeneralCurveInputCategory"], null, 0);
      }

      protected IAttributeDefinition NewElementLabelAttributeDefinition()
      {
         return new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("ElementLabel", typeof(string), string.Empty,
            Unit.None, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(), "GeneralCurveElementLabel",
            TextManager.Current["GeneralCurveInputCategory"], null, string.Empty);
      }

      protected IAttributeDefinition NewIntervalsAttributeDefinition()
      {
         // Defaults to 10 intervals.
         return new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("NumberOfIntervals", typeof(int), string.Empty,
            Unit.None, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(), "GeneralCurveNumberOfIntervals",
            TextManager.Current["GeneralCurveInputCategory"], null, 10);
      }
      
      #endregion 

      #region Protected Properties

      /// <summary>
      /// Lets each derived curve type supply its own caption key for the element id attribute.
      /// </summary>
      protected abstract string ElementIdLabelKey { get; }

      public abstract string ElementLabel { get; } 
      
      protected IDomainDataSet DomainDataSet
      {
         get { return m_domainDataSet; }
      }

      protected IProject Project
      {
         get { return m_project; }
      }
        
      #endregion
      #endregion Overriden Members 
   }

   #endregion // Class GeneralCurveSingleElementEditorModelBase
}
