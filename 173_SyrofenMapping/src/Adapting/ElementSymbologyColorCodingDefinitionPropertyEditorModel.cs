/*
 * A property-grid form of the color-coding definition editor model that hands every constructor
 * argument to its base unchanged. FilteredFieldDefinitions makes the FieldName definition
 * read-only, then removes the above-range, options, min, max and steps definitions from the
 * model's own FieldDefinitions list and returns that same list, so the grid shows a reduced set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using System.Collections;

namespace Syrofen.Mapping.Adapting
{
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class ElementSymbologyColorCodingDefinitionPropertyEditorModel : ElementSymbologyColorCodingDefinitionEditorModel, IPropertyGridEditorModel
    {
        public ElementSymbologyColorCodingDefinitionPropertyEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection, bool supportsTransparency)
            : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection, supportsTransparency)
        {
        }

        #region Public Methods
        public void UpdateElementID(int id)
        {
        }

        /// <summary>
        /// The removals change the model's own FieldDefinitions rather than a copy, so everything
        /// else that reads FieldDefinitions afterwards also sees the reduced list.
        /// </summary>
        public System.Collections.IList FilteredFieldDefinitions()
        {
            ((DomainFieldDefinition)FieldDefinitionNamed("FieldName")).ReadOnly = true;

            FieldDefinitions.Remove(FieldDefinitionNamed("AboveRangeColor"));
            FieldDefinitions.Remove(FieldDefinitionNamed("AboveRangeSize"));
            FieldDefinitions.Remove(FieldDefinitionNamed("ColorCodingOptions"));
            FieldDefinitions.Remove(FieldDefinitionNamed("Min"));
            FieldDefinitions.Remove(FieldDefinitionNamed("Max"));
            FieldDefinitions.Remove(FieldDefinitionNamed("Steps"));

            return FieldDefinitions;
        }

        #endregion Public Methods
    }
}
