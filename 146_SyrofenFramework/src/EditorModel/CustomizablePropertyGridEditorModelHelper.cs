/*
 * Trims a property grid's field list according to the active workspace's customization for one
 * element type. The active workspace is found in the project, shared or predefined workspace
 * manager, depending on its manager type. Without a customization, the grid's filtered field list
 * is returned unchanged. With the customization switched off, only Label is returned. Otherwise
 * every field whose own switch or category switch is off is removed, and Label is put back if
 * nothing would remain. The class holds only static helpers behind a private constructor, apart
 * from the private instance method CustomizePropertyGrid2.
 */
using System;
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Framework.EditorModel
{
   // ******************************************************************
   public class CustomizablePropertyGridEditorModelHelper
   // ******************************************************************
   {
      public static IList CustomizePropertyGrid(IDomainApplicationModel aapplicationModel, int elementTypeID, IPropertyGridEditorModel propertyGridEditorModel, int id)
      {
         IWorkspacePropertyGridCustomization workspacePropertyGridCustomization = GetElementTypeCustomization(aapplicationModel, elementTypeID);
         if (workspacePropertyGridCustomization == null)
         {
            // this is the expected behavior never to have customization because that requires 
            // the element requesting null customization to change a project diff file early
            return propertyGridEditorModel.FilteredFieldDefinitions();
         }

         // The customization is switched off: the result holds only the Label definition, or is
         // empty if the grid has no Label field.
         if (workspacePropertyGridCustomization.On == false)
         {
            IFieldDefinition label = propertyGridEditorModel.FieldDefinitionNamed("Label");
            IList CustomizedFields = new ArrayList();
            if (label != null)
            {
               CustomizedFields.Add(label);
            }
            return CustomizedFields;
         }

         // Indices to remove are collected first and removed afterwards, because removing entries
         // while scanning would shift the positions that later lookups return.
         IList filteredFieldDefinitions = propertyGridEditorModel.FilteredFieldDefinitions();
         IList indicesOfFieldsToRemove = new ArrayList(filteredFieldDefinitions.Count);

         HmIDCollection categoryIDs = workspacePropertyGridCustomization.CategoryManager.ElementIDs();
         for (int categoryID = 0; categoryID < categoryIDs.Count; ++categoryID)
         {
            IWorkspaceCategory workspaceCategory = (IWorkspaceCategory)workspacePropertyGridCustomization.CategoryManager.Element(categoryIDs[categoryID]);
            for (int fieldIndex = 0; fieldIndex < workspaceCategory.Fields.Count; ++fieldIndex)
            {
               IWorkspaceField workspaceField = (IWorkspaceField)workspaceCategory.Fields[fieldIndex];

               // A field is hidden when either its category or the field itself is off. Names that
               // do not match any definition return -1 and are ignored, and an index is recorded
               // only once.
               if (!workspaceCategory.On || !workspaceField.On)
               {
                  int indexInFD = FieldDefinitionIndexFor(workspaceField.Name, filteredFieldDefinitions);
                  if (indexInFD > -1 && !indicesOfFieldsToRemove.Contains(indexInFD))
                  {
                     indicesOfFieldsToRemove.Add(indexInFD);
                  }
               }
            }
         }

         ((ArrayList)indicesOfFieldsToRemove).Sort();

         // Removes from the highest index down so that earlier removals do not shift the rest. For
         // example, with indices 1 and 3 in a five-item list, 3 goes first and then 1. Ascending
         // order would remove 1 first, after which position 3 holds the item that was at 4.
         for (int i = indicesOfFieldsToRemove.Count -1; i > -1; --i)
         {
            // A field listed in two categories is recorded only once; the bounds check keeps each
            // removal within the list.
            if ((int)(indicesOfFieldsToRemove[i]) > -1 && (int)(indicesOfFieldsToRemove[i]) < filteredFieldDefinitions.Count)
            {
               filteredFieldDefinitions.RemoveAt((int)(indicesOfFieldsToRemove[i]));
            }
         }

         // If every field was removed, Label is added back so the grid shows at least that entry.
         if (filteredFieldDefinitions.Count == 0)
         {
            filteredFieldDefinitions.Add(propertyGridEditorModel.FieldDefinitionNamed("Label"));
         }
         return filteredFieldDefinitions;
      }

      /// <summary>
      /// Linear search that returns the first index whose definition has exactly this name. Entries
      /// that are not IFieldDefinition are skipped, and -1 means not found.
      /// </summary>
      static private int FieldDefinitionIndexFor(string name, IList fields)
      {
         for (int i = 0; i < fields.Count; ++i)
         {
            IFieldDefinition idef = fields[i] as IFieldDefinition;
            if (idef != null && idef.Name == name)
            {
               return i;
            }
         }

         return -1;
      }

      /// <summary>
      /// The project's workspace manager supplies both the active workspace ID and which manager
      /// owns it. Any manager type other than the three handled leaves the element null, which
      /// returns null.
      /// </summary>
      static private IWorkspacePropertyGridCustomization GetElementTypeCustomization(IDomainApplicationModel aapplicationModel, int elementTypeID)
      {
         Int32 activeID = ((IDomainProject)aapplicationModel.ProjectManager.CurrentProject).ProjectWorkspaceManager.ActiveWorkspaceID;
         WorkspaceManagerType workspaceManagerType = ((IDomainProject)aapplicationModel.ProjectManager.CurrentProject).ProjectWorkspaceManager.ActiveWorkspaceManagerType;
         IWorkspaceElement workspaceElement = null;
         switch (workspaceManagerType)
         {
            case WorkspaceManagerType.Project:
               workspaceElement = (IWorkspaceElement)((IDomainProject)aapplicationModel.ProjectManager.CurrentProject).ProjectWorkspaceManager.Element(activeID);
               break;
            case WorkspaceManagerType.Shared:
               workspaceElement = (IWorkspaceElement)aapplicationModel.SharedWorkspaceManager.Element(activeID);
               break;
            case WorkspaceManagerType.FactoryDefined:
               workspaceElement = (IWorkspaceElement)aapplicationModel.PredefinedWorkspaceManager.Element(activeID);
               break;
         }

         if (workspaceElement == null)
         {
            return null;
         }

         // Exists is checked before CustomizationFor is called; an element type with no entry
         // yields null.
         if (workspaceElement.PropertyGridCustomizations.Exists(elementTypeID))
         {
            return workspaceElement.PropertyGridCustomizations.CustomizationFor(elementTypeID);
         }

         return null;
      }

      /// <summary>
      /// Builds the list in the customization's own category and field order instead of filtering
      /// the grid's list. Each workspace field that has a matching definition is kept only if all
      /// its visibility rules match the current values of element id, and kept fields take their
      /// category's label. It returns null when there is no customization.
      /// </summary>
      private IList CustomizePropertyGrid2(IDomainApplicationModel aapplicationModel, int elementTypeID, IPropertyGridEditorModel propertyGridEditorModel, int id)
      {
         IWorkspacePropertyGridCustomization workspacePropertyGridCustomization = GetElementTypeCustomization(aapplicationModel, elementTypeID);
         if (workspacePropertyGridCustomization == null)
         {
            return null;
         }

         IList CustomizedFields = new ArrayList();

         HmIDCollection categoryIDs = workspacePropertyGridCustomization.CategoryManager.ElementIDs();
         for (int categoryID = 0; categoryID < categoryIDs.Count; ++categoryID)
         {
            IWorkspaceCategory workspaceCategory = (IWorkspaceCategory)workspacePropertyGridCustomization.CategoryManager.Element(categoryIDs[categoryID]);
            for (int fieldIndex = 0; fieldIndex < workspaceCategory.Fields.Count; ++fieldIndex)
            {
               IWorkspaceField workspaceField = (IWorkspaceField)workspaceCategory.Fields[fieldIndex];
               IFieldDefinition fieldDef = propertyGridEditorModel.FieldDefinitionNamed(workspaceField.Name);
               if (fieldDef != null)
               {
                  for (int i = 0; i < workspaceField.FieldVisibilityRules.Count; ++i)
                  {
                     IWorkspaceFieldVisiblityRule rule = workspaceField.FieldVisibilityRules[i];
                     rule.Initialize(((IDomainProject)aapplicationModel.ProjectManager.CurrentProject).DomainDataSet);

                     // Rules whose Field is still null after Initialize are skipped and do not
                     // hide the field.
                     if (rule.Field == null)
                     {
                        continue;
                     }

                     switch (rule.FieldDataType)
                     {
                        case FieldDataType.Boolean:
                           if (rule.BoolValue != (bool)(rule.Field.GetValue(id)))
                              fieldDef = null;
                           break;
                        case FieldDataType.Integer:
                        case FieldDataType.Enumerated:
                           if (rule.IntValue != (int)(rule.Field.GetValue(id)))
                              fieldDef = null;
                           break;
                        case FieldDataType.Real:
                           // Sets the rule field's working unit to the definition's display unit
                           // before reading, so the stored double is compared in the same unit.
                           // This assumes the definition is unitized.
                           IUnitizedFieldDefinition unvalufd = (IUnitizedFieldDefinition)fieldDef;
                           ((IUnitizedField)(rule.Field)).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(unvalufd.DisplayUnit);

                           if (rule.DoubleValue != (double)((IUnitizedField)(rule.Field)).GetDoubleValue(id))
                              fieldDef = null;
                           break;
                        case FieldDataType.Text:
                           if (rule.StringValue != (string)(rule.Field.GetValue(id)))
                              fieldDef = null;
                           break;
                     }

                     // The first rule that does not match drops the field, and the remaining rules
                     // are not evaluated.
                     if (fieldDef == null)
                     {
                        break;
                     }
                  }
                  if (fieldDef != null)
                  {
                     // The category is set through the concrete type; any definition that is not a
                     // DomainFieldDefinition is cast to ResultFieldDefinitionBase.
                     if (fieldDef is DomainFieldDefinition)
                     {
                        ((DomainFieldDefinition)fieldDef).SetCategory(workspaceCategory.Label);
                     }
                     else
                     {
                        ((ResultFieldDefinitionBase)fieldDef).SetCategory(workspaceCategory.Label);
                     }
                     CustomizedFields.Add(fieldDef);
                  }
               }
            }
         }

         return CustomizedFields;
      }

      /// <summary>
      /// The private constructor prevents instances, so callers use the static
      /// CustomizePropertyGrid.
      /// </summary>
      private CustomizablePropertyGridEditorModelHelper()
      {
      }
   }
}
