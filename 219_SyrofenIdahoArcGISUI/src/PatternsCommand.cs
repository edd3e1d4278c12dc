/*
 * Defines a COM-registered ArcGIS command that, on click, passes the PatternsCollection descriptor
 * cast to int to the inherited ExecuteCommand.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// ComponentsMenu places this ProgId at position 4 with Group set, so Patterns opens the second
    /// group of that menu.
    /// </summary>
    [Guid("2DED0B9C-3E43-40c9-938C-E3D2FB50C395")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.PatternsCommand")]
    [ComVisible(true)]
    public class PatternsCommand : ParentCommandBase
    {
        #region Constructors

        public PatternsCommand()
        {
            SetBitmap("pattern");
            SetCaptionKey("AnalysisPatterns");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.PatternsCollection);
        }

        #endregion
    }
}
