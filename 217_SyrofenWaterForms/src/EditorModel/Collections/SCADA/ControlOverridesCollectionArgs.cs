/*
 * Carries what a control overrides table needs beyond the application model given to the base
 * event args: the feature manager and the editor model whose element id names the calculation
 * options record.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.Library.SCADA;
using Syrofen.Water.Forms.Support.SCADA;

namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
   public class ControlOverridesCollectionArgs : CollectionEventArgs
   {
      public ControlOverridesCollectionArgs(IApplicationModel applicationModel, IFeatureManager featureManager, DomainElementEditorModelBase editorModel)
         : base(applicationModel)
      {         
         FeatureManager = featureManager;
         EditorModel = editorModel;
      }

      public IFeatureManager FeatureManager { get; private set; }

      /// <summary>
      /// Read from the editor model's ElementId on each access instead of being stored. The control
      /// overrides table passes it as the record id when it reads the SCADA simulation mode.
      /// </summary>
      public int CalculationOptionsId { get { return EditorModel.ElementId; } }

      private DomainElementEditorModelBase EditorModel { get; set; }
   }
}
