/*
 * Property-grid editor model for the symbology of lateral link element types. It inherits
 * everything from the link element-type property model and changes only the flow-arrows flag,
 * which it turns off.
 */
using System.ComponentModel;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.ElementSymbology
{
   [TypeConverter(typeof(ElementEditorModelTypeConverter))]
   public class ElementSymbologyLateralLinkElementTypePropertyEditorModel : ElementSymbologyLinkElementTypePropertyEditorModel
   {
      public ElementSymbologyLateralLinkElementTypePropertyEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
         : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
      {
      }

      /// <summary>
      /// Overridden to always return false, so lateral links opt out of the flow-arrows field that
      /// the inherited link model keys on this flag.
      /// </summary>
      protected override bool ShowFlowArrowsField
      {
         get { return false; }
      }
   }
}
