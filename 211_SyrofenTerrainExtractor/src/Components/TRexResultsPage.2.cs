using System;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Components
{
    public partial class TRexResultsPage
    {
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
