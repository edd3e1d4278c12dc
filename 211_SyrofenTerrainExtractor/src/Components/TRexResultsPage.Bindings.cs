using System;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Components
{
    public partial class TRexResultsPage
    {
        /// <summary>
        /// The grid shows the elevations found (the table the export writes); the alternative
        /// controls edit the existing and parent physical alternatives.
        /// </summary>
        protected override void InitializeBindings()
        {
            m_fgcElevationResults.TableModel = TRexElevationResultsTableEditorModel;
            m_fieldDefinitionControlAlternatives.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)TRexResultsControlModel.TRexResultsEditorModel.FieldDefinitionNamed("PhysicalAlternative");
            m_fieldDefinitionControlParentAlternative.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)TRexResultsControlModel.TRexResultsEditorModel.FieldDefinitionNamed("PhysicalParentAlternative");
            // The choice the layout shows checked (an existing alternative) is the one written.
            radioButtonAlternative_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// The two alternative choices: a new physical alternative (its name and parent) or an
        /// existing one; only the controls of the choice made are enabled.
        /// </summary>
        private void radioButtonAlternative_Click(object sender, EventArgs e)
        {
            bool useNewAlternative = m_radioButtonNewAlternative.Checked;
            TRexResultsControlModel.TRexResultsEditorModel.WriteAlternativeType = useNewAlternative ? WriteAlternativeType.New : WriteAlternativeType.Existing;
            m_textBoxPhysicalAlternativeName.Enabled = useNewAlternative;
            m_fieldDefinitionControlParentAlternative.Enabled = useNewAlternative;
            m_fieldDefinitionControlAlternatives.Enabled = !useNewAlternative;
        }
    }
}
