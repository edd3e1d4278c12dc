#region Namespaces

using System;
using Syrofen.Framework;
using Syrofen.Support.Support;

using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

#endregion

namespace Syrofen.FlowMaster.Forms.Drawing
{
    /// <summary>
    /// GVF profile class for showing profile plots of Gradually Varied Flows for ellipse shapes.
    /// </summary>
    public class EllipseGVFProfile : GVFProfileBase
    {

        /// <summary>
        /// Construktor for the Ellipse Gradually Varied Flow Profile.
        /// </summary>
        public EllipseGVFProfile(DomainElementEditorModelBase aElementEditorModel) : base(aElementEditorModel)
        {
            //
            // EllipseGVFProfile initializes the Ellipse GVF Profile object with the elementeditormodel,
            // which contains all relevant subreach information so that the profile may drawn.
            //
            InitializeValues();
        }

        /// <summary>
        /// Gets information from EllipseElementEditorModel, which in turn gets it from the 
        /// current EllipseElement.
        /// </summary>
        public override void InitializeValues()
        {
            //
            // Gathers relevant information from the domain objects including height, depths, etc.
            //
            try
            {
                // The profile height is the pipe rise, the full vertical size of the ellipse.
                m_Height = EllipseWorksheetElement.Rise;
                m_UpstreamDepth = EllipseWorksheetElement.UpstreamDepth;
                m_DownstreamDepth = EllipseWorksheetElement.DownstreamDepth;
                m_Length = EllipseWorksheetElement.Length;
                m_ChannelSlope = EllipseWorksheetElement.ChannelSlope;
                // Normal, conjugate and critical depths come from the element's SubReach. If
                // SubReach throws, the remaining assignments are skipped.
                m_NormalDepthConjugate = EllipseWorksheetElement.SubReach.NormalDepthConjugate;
                m_NormalDepth = EllipseWorksheetElement.SubReach.NormalDepth;
                m_CriticalDepth = EllipseWorksheetElement.SubReach.CriticalDepth;
                // Stores the backwater direction chosen on the worksheet for the profile
                // computation.
                m_Direction = EllipseWorksheetElement.SelectedGVFBackwater;

                // A zone 3 profile sets the reversed flag.
                m_IsReversed = EllipseWorksheetElement.IsZone3Profile;

                // Any exception in this block is swallowed, so the fields read before the failure
                // are kept and the rest keep their previous values.
                m_ProfilePoints = EllipseWorksheetElement.ProfilePoints;

            }
            catch (Exception)
            {
            }
        }
        #region Properties

        private EllipseElementEditorModel EllipseElementEditorModel
        {
            get
            {
                // Throws InvalidCastException if the editor model passed to the constructor is not
                // of this type.
                return (EllipseElementEditorModel)ElementEditorModel;
            }
        }

        private EllipseWorksheetElement EllipseWorksheetElement
        {
            get
            {
                // The element is read from the editor model on every access, so it reflects
                // whatever element is current at that moment.
                return (EllipseWorksheetElement)((FlowMasterElementEditorModel)EllipseElementEditorModel).CurrentElement;
            }
        }
        #endregion
    }
}
