/*
 * Interpolation tool element for generating mesh links, configured from mesh-link generation
 * options and handing its break-line points to the calculator it builds.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Tools
{
    public class MeshLinkInterpolationToolElement : InterpolationToolElementBase
    {
        private IMeshLinkGenerationOptions m_meshLinkGenerationOptions;
        /// <summary>
        /// Both defaults are replaced in the constructor: the flag by the options'
        /// IsUsingMeshDeltaX, and the spacing by DistBetweenMeshLinks only when that flag is true,
        /// so 300 remains when it is false.
        /// </summary>
        private bool m_IsUsingMeshDeltaX = true;
        private double m_DeltaMeshLinkX = 300;
        private IList<GeometryPoint3D[]> m_breakLinePoints;

        #region Constructors
        public MeshLinkInterpolationToolElement(IDomainProject domainProject, IDomainManager domainManager, IMeshLinkGenerationOptions meshGenerationOptions)
            : base(domainProject, domainManager)
        {
            m_meshLinkGenerationOptions = meshGenerationOptions;
            // Base delta-X spacing is switched off, node count set to 0, and no new scenario or
            // alternative label override is made; mesh-link spacing is kept separately in
            // m_DeltaMeshLinkX.
            NumberOfNodes = 0;
            IsUsingDeltaX = false;
            m_IsUsingMeshDeltaX = MeshLinkGenerationOptions.IsUsingMeshDeltaX;
            if (MeshLinkGenerationOptions.IsUsingMeshDeltaX)
            {
                m_DeltaMeshLinkX = MeshLinkGenerationOptions.DistBetweenMeshLinks;
            }
            CreateNewScenario = false;
            OverrideAlternativeLabel = false;
        }
        #endregion

        public IMeshLinkGenerationOptions MeshLinkGenerationOptions
        {
            get
            {
                return m_meshLinkGenerationOptions;
            }
        }

        /// <summary>
        /// Set this before the calculator is created; InitInterpolateNewPathCalculator passes the
        /// list as it stands at that moment, together with this element.
        /// </summary>
        public IList<GeometryPoint3D[]> BreakLinePoints
        {
            get
            {
                return m_breakLinePoints;
            }
            set
            {
                m_breakLinePoints = value;
            }
        }

        public bool IsUsingMeshDeltaX
        {
            get
            {
                return m_IsUsingMeshDeltaX;
            }
        }

        public double DeltaMeshLinkX
        {
            get
            {
                return m_DeltaMeshLinkX;
            }
        }

        public int UpstreamPipeID { get; set; }

        protected override InterpolationCalculatorBase InitInterpolateNewPathCalculator(
            int activeScenarioID, int physicalAlternativeID)
        {
            MeshLinkInterpolationCalculator calc = new MeshLinkInterpolationCalculator(
                DomainProject, activeScenarioID, physicalAlternativeID, this, FeatureManager, DomainManager, m_breakLinePoints);
            return calc;
        }
    }
}
