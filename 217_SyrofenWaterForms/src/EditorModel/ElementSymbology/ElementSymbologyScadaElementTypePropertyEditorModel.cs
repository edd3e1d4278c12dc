/*
 * Property-grid form of the SCADA element-type symbology model. Implementing
 * IPropertyGridEditorModel makes the inherited InitializeEvents attach the ItemsChanged handler
 * that applies the attached-link-decorations setting. FilteredFieldDefinitions decides which
 * fields the grid shows: the five zoom-threshold fields appear only when
 * ZoomDependentVisibilityEnabled is true at the current position.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Syrofen.Water.Forms.EditorModel.ElementSymbology;

namespace Syrofen.Water.Forms.EditorModel.ElementSymbology
{
   [TypeConverter(typeof(ElementEditorModelTypeConverter))]
   public class ElementSymbologyScadaElementTypePropertyEditorModel : ElementSymbologyScadaElementTypeEditorModel, IPropertyGridEditorModel
   {
      #region Constructors
      public ElementSymbologyScadaElementTypePropertyEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
         : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
      { }
      #endregion Constructors

      #region Public Methods

      /// <summary>
      /// Has no body, so calls have no effect on this model.
      /// </summary>
      public void UpdateElementID(int id)
      {
      }

      public IList FilteredFieldDefinitions()
      {
         int position = Position;
         // With no position there is no row to read ZoomDependentVisibilityEnabled from, so the
         // full, unfiltered field list is returned as is.
         if (position == NO_POSITION)
            return FieldDefinitions;

         IList fieldDefs = new ArrayList();
         IList fieldDefsCandidates = FieldDefinitions;

         //Only show Zoom Thresholds if ZoomDependentVisibility is Enabled.
         bool zoomDependentVisibilityEnabled = (bool)FieldNamed("ZoomDependentVisibilityEnabled").GetValue(position);

         for (int i = 0; i < fieldDefsCandidates.Count; i++)
         {
            IFieldDefinition fieldDef = (IFieldDefinition)fieldDefsCandidates[i];

            // Names are matched case-sensitively with the invariant culture. For example, with
            // ZoomDependentVisibilityEnabled false, the result keeps every field except these
            // five, in their original order.
            if (string.Compare(fieldDef.Name, "MinimumZoomThreshold", false, CultureInfo.InvariantCulture) == 0 ||
                 string.Compare(fieldDef.Name, "MaximumZoomThreshold", false, CultureInfo.InvariantCulture) == 0 ||
                 string.Compare(fieldDef.Name, "ApplyZoomThresholdToLayerSymbol", false, CultureInfo.InvariantCulture) == 0 ||
                 string.Compare(fieldDef.Name, "ApplyZoomThresholdToDecorations", false, CultureInfo.InvariantCulture) == 0 ||
                 string.Compare(fieldDef.Name, "ApplyZoomThresholdToAnnotation", false, CultureInfo.InvariantCulture) == 0
                )
            {
               if (zoomDependentVisibilityEnabled)
                  fieldDefs.Add(fieldDef);
            }
            else
               fieldDefs.Add(fieldDef);
         }

         return fieldDefs;
      }

      #endregion Public Methods
   }
}
