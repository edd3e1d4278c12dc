/*
 * Creates links of one element type through a domain manager. CreateLink turns a list of drawn
 * points into a point array and asks the manager to create the link between the given end
 * identifiers in its current project. The polyline drawing interaction comes from
 * NewDrawingInteraction. Deletion is delegated to the shared helper library.
 */
using System;
using System.Drawing;
using Syrofen.Drawing;
using Syrofen.Drawing.Tools;
using Syrofen.Support.Support;
using Syrofen.Network;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using System.Collections;

namespace Syrofen.Drawing.Domain
{
    public class LinkTool : PolylineToolBase
    {
        protected int m_elementTypeID;
        protected IDomainManager m_domainManager;
        /// <summary>
        /// Defaults to true in the shorter constructors. It is exposed read-only through
        /// AllowChainedLinkCreation.
        /// </summary>
        protected bool m_allowChainedLinkCreation;
        public LinkTool(string name, int elementTypeID, IDomainManager domainManager) : this(name, elementTypeID, domainManager, string.Empty) { }
        public LinkTool(string name, int elementTypeID, IDomainManager domainManager, string applicationLabel)
            : this(name, elementTypeID, domainManager, applicationLabel, true) { }

        public LinkTool(string name, int elementTypeID, IDomainManager domainManager, string applicationLabel, bool allowChainedLinkCreation)
            : base(name, applicationLabel)
        {
            m_elementTypeID = elementTypeID;
            m_domainManager = domainManager;
            m_allowChainedLinkCreation = allowChainedLinkCreation;
        }

        protected IDomainManager DomainManager
        {
            get { return m_domainManager; }
        }

        protected override void RemoveSelection(IDrawingControl drawingControl, IDrawing drawing)
        {
            DomainManagerHelperLibrary.RemoveSelection(drawingControl, drawing, m_domainManager);
        }

        protected override IDrawingInteraction NewDrawingInteraction(IDrawingControl drawingControl, Point point)
        {
            return new PolylineDrawingInteraction(drawingControl, point);
        }

        public int ElementTypeID
        {
            get { return m_elementTypeID; }
        }

        public bool AllowChainedLinkCreation
        {
            get { return m_allowChainedLinkCreation; }
        }

        public virtual int CreateLink(IList geometry, ElementIdentifier startIdentifier, ElementIdentifier stopIdentifier)
        {
            // Only X and Y of each list entry are copied into a new array of the same length. The
            // list entries must be GeometryPoint, or the cast throws.
            GeometryPoint[] geometryPoints = new GeometryPoint[geometry.Count];
            for (int i = 0; i < geometry.Count; ++i)
            {
                GeometryPoint geometryPoint = (GeometryPoint)geometry[i];
                geometryPoints[i].X = geometryPoint.X;
                geometryPoints[i].Y = geometryPoint.Y;
            }

            return DomainManager.CreateLink(m_elementTypeID, geometryPoints, startIdentifier, stopIdentifier, DomainManager.CurrentProject);
        }

        protected override void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
        {
            // Completing the interaction through this handler creates nothing and throws
            // InvalidOperationException with a localized message.
            throw new InvalidOperationException(TextManager.Current["hdd.error.InvalidOperationExceptionLinkToolInteractionCompletedNotFinalized"]);
        }
    }
}
