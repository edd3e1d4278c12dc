/*
 * Property grid model for one background layer definition at a given list position, reusing the
 * fields its base class builds. The grid sees only two of them: the layer label, marked read-only,
 * and the filename.
 */
using System.Collections;

namespace Syrofen.Drawing.Control.Adapting
{
    public class BackgroundLayerDefinitionPropertyEditorModel : BackgroundLayerDefinitionEditorModelBase,
                                                                Syrofen.Framework.Adapting.IPropertyGridEditorModel
    {
        public BackgroundLayerDefinitionPropertyEditorModel(string astringName, Syrofen.Framework.Manager.IObjectListManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm,
                                                            Syrofen.Support.Units.NumericFormatter backgroundLayerUnit, int position, Syrofen.Framework.Application.IApplicationModel applicationModel)
            : base(astringName, amanager, anpm, backgroundLayerUnit, applicationModel)
        {
            // Position identifies which element of the manager's list this grid edits.
            Position = position;
        }

        #region IPropertyGridEditorModel Members

        public void UpdateElementID(int id)
        {
            
        }

        public IList FilteredFieldDefinitions()
        {
            IList fields = new ArrayList();
            // Looks up a field built by the base by its qualified name; the cast below assumes it
            // is a FieldDefinition.
            fields.Add(FieldDefinitionNamed("IBackgroundLayerDefinitionData.Label"));
            ((Syrofen.Framework.Adapting.FieldDefinition)fields[fields.Count - 1]).ReadOnly = true;
            fields.Add(FieldDefinitionNamed("IBackgroundLayerDefinitionData.Filename"));
            return fields;
        }


        #endregion
    }
}
