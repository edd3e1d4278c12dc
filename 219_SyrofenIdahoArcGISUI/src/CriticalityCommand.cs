/*
 * A menu command that starts the criticality tool through the base ExecuteCommand, using its
 * analysis menu id. It is flagged as requiring a project.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    [ComVisible(true)]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.CriticalityCommand")]
    [Guid("A31F8F8B-5635-44f1-AF36-BC8DE334F9B1")]
    public class CriticalityCommand : ParentCommandBase
    {
        #region Constructors

        public CriticalityCommand()
            : base()
        {
            SetBitmap(resources.Bitmaps.CRITICALITY);
            SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_CRITICALITY);
            RequiresProject = true;
        }
        #endregion

        #region Public methods (1)
        public override void OnClick()
        {
            // The id is cast from the enum to int for ExecuteCommand, and the return value is
            // discarded.
            base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_CRITICALITY);
        }
        #endregion
    }
}
