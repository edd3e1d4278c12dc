/*
 * A property grid version of the annotation definition editor model that decides which field
 * definitions the grid shows. It locks FieldName as read-only and always shows the first six
 * definitions. It then branches on whether FieldName holds the free-form text pseudo-field. If so,
 * it adds the free-form text definition, and the boxed one when the platform supports it;
 * otherwise it adds definitions 6 and 7. The indexes depend on the order of additions in the base
 * model's InitializeFieldDefinitions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Summary description for ElementSymbologyAnnotationDefinitionEditorModel.
	/// </summary>
    [TypeConverterAttribute(typeof(ElementEditorModelTypeConverter))]
    public class ElementSymbologyAnnotationDefinitionPropertyEditorModel : ElementSymbologyAnnotationDefinitionEditorModel, IPropertyGridEditorModel
    {
        /// <summary>
        /// Passes everything to the base model. Being an IPropertyGridEditorModel makes the base
        /// wire ValueSet to MakeDirty instead of committing.
        /// </summary>
        public ElementSymbologyAnnotationDefinitionPropertyEditorModel(IElementListManager listManager, 
            string name, IDomainApplicationModel domainApplicationModel, int position, 
            IFeatureAnnotationManager featureManager, 
            ElementSymbologyManagerCollection amanagerCollection) : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
        {
        }

        #region IPropertyGrid Members

        /// <summary>
        /// Does nothing for annotation definitions; no element id is tracked.
        /// </summary>
        public void UpdateElementID(int id)
        {
        }

        public IList FilteredFieldDefinitions()
        {
            ((FieldDefinitionBase)FieldDefinitionNamed("FieldName")).ReadOnly = true;
            
            IList fieldDefinitions = new ArrayList(FieldDefinitions.Count);
            fieldDefinitions.Add(FieldDefinitions[0]);
            fieldDefinitions.Add(FieldDefinitions[1]);
            fieldDefinitions.Add(FieldDefinitions[2]);
            fieldDefinitions.Add(FieldDefinitions[3]);
            fieldDefinitions.Add(FieldDefinitions[4]);
            fieldDefinitions.Add(FieldDefinitions[5]);

            FreeFormTextField freeformTextField = new FreeFormTextField();
            // The current choice is matched to the free-form pseudo-field by name, using a new
            // FreeFormTextField instance.
            if (((FieldNameProperties)((IBindingFieldDefinition)FieldDefinitionNamed("FieldName")).Value).Name == freeformTextField.Name)
            {
                ((IFieldDefinition)FieldDefinitions[8]).ExtraEditCommands.Clear();
                // The extra edit commands were cleared on the line above, so the grid shows this
                // definition without its edit command.
                fieldDefinitions.Add(FieldDefinitions[8]);
                if (FeatureAnnotationManager.HasSupportForBoxedAnnotation)
                    fieldDefinitions.Add(FieldDefinitions[10]);
            }
            else
            {
                fieldDefinitions.Add(FieldDefinitions[6]);
                fieldDefinitions.Add(FieldDefinitions[7]);
            }

            return fieldDefinitions;
        }

        #endregion
	}

}
