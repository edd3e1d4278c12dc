/*
 * Defers tap node data that depends on pipes. The node importer queues each tap through AddTap
 * while nodes are read. After links exist, PopulateDelayedTapData is called with the link importer
 * and resolves each tap's reference link. For each resolved tap it stores the link ID and reads
 * the tap's distance along the link. TapMemento then picks crown or center connection and the
 * elevation offset, which are written back to the tap's physical fields.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Library.TapNode;

namespace Syrofen.StormSewer.Support.LandXml.Import
{
    public class StormSewerLandXmlTapImporter
    {
        #region Properties

        /// <summary>
        /// Taps are kept in the order queued and never cleared, so calling PopulateDelayedTapData
        /// twice processes them again.
        /// </summary>
        private readonly List<TapMemento> _Taps = new List<TapMemento>();
        private StormSewerLandXmlLinkImporter _LinkImporter;
        private IDomainDataSet _DataSet;
        private IEditField _ConnectionTypeField;
        private IEditField _ConnectionOffsetField;
        private IEditField _ReferenceLinkField;
        private IField _LengthFromStartNodeField;

        #endregion

        #region Public methods

        public StormSewerLandXmlTapImporter(IDomainDataSet dataSet)
        {
            InitializeFields(dataSet);
        }

        private void InitializeFields(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
            // Field handles are resolved once per data set and reused for every tap.
            _ConnectionOffsetField = (IEditField)dataSet.FieldManager.DomainElementField("TapElevationOffset", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.TapNodeElementManager);
            _ConnectionTypeField = (IEditField)dataSet.FieldManager.DomainElementField("TapConnectsAt", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.TapNodeElementManager);
            _LengthFromStartNodeField = dataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.TapNodeElementManager);
            _ReferenceLinkField = (IEditField)dataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.TapNodeElementManager);
        }

        public void AddTap(string network, string label, int id, string refLink, double elevation)
        {
            TapMemento tap = new TapMemento(network, label, id, refLink, elevation);
            _Taps.Add(tap);
        }

        /// <summary>
        /// Must run after link import, because each tap's link is looked up by its network and
        /// reference link label.
        /// </summary>
        public void PopulateDelayedTapData(StormSewerLandXmlLinkImporter linkImporter)
        {
            _LinkImporter = linkImporter;

            foreach (var tap in _Taps)
            {
                SetElevationDataForTap(tap);
            }
        }

        #endregion

        private void SetElevationDataForTap(TapMemento tap)
        {
            LinkData linkData = _LinkImporter.GetLinkData(tap.Network, tap.ReferenceLinkLabel);

            // An unresolved reference link skips the tap, leaving its link ID, connection type and
            // offset unset.
            if (linkData == null)
               return;

            _ReferenceLinkField.SetValue(tap.ID, linkData.ID);

            tap.ReferenceLinkData = linkData;

            // The distance is read from the data set for this tap ID, after the link ID is stored,
            // rather than taken from the LandXML.
            tap.LengthFromStartNode =
                (double)_LengthFromStartNodeField.GetValue(tap.ID);

            tap.ComputeElevation();

            // Stored as int, so the connection type field holds the enum's underlying value.
            _ConnectionTypeField.SetValue(tap.ID, (int)tap.TapConnectionType);
            _ConnectionOffsetField.SetValue(tap.ID, tap.ConnectionDelta);
        }

        #region TapMemento

        /// <summary>
        /// Snapshot of one queued tap. It implements ITapNodeData so it can be passed to
        /// TapNodeElevationComputater as the tap being computed.
        /// </summary>
        private class TapMemento : ITapNodeData, IElementData
        {
            public TapMemento(string network, string label, int id, string refLink, double elevation)
            {
                Network = network;
                Label = label;
                ID = id;
                ReferenceLinkLabel = refLink;
                Elevation = elevation;
            }

            #region ITapNodeData Members

            public string Network { get; private set; }

            public string Label { get; private set; }

            public int ID { get; private set; }

            public string ReferenceLinkLabel { get; private set; }

            /// <summary>
            /// Imported rim elevation, already passed through Unit.Feet.ConvertFrom by the node
            /// importer.
            /// </summary>
            public double Elevation { get; private set; }

            public double ConnectionDelta { get; private set; }

            public double LengthFromStartNode { get; set; }

            public ILinkData ReferenceLinkData { get; set; }

            /// <summary>
            /// Tries crown, then center, and keeps whichever computed elevation is nearer the
            /// imported elevation; ties go to center. For example, imported 100.0 with crown at
            /// 99.6 (delta 0.4) and center at 99.1 (delta 0.9) picks Crown with offset 0.4.
            /// </summary>
            public void ComputeElevation()
            {
                double soffitElevation, deltaFromSoffit;
                ComputeWithSoffitConnectionType(out soffitElevation, out deltaFromSoffit);

                double centerElevation, deltaFromCenter;
                ComputeWithCenterConnectionType(out centerElevation, out deltaFromCenter);

                // Both trials leave their type and a zero offset on the memento, so the branch
                // below always overwrites them with the winner.
                if (Math.Abs(deltaFromSoffit) < Math.Abs(deltaFromCenter))
                {
                    ConnectionDelta = deltaFromSoffit;
                    TapConnectionType = TapConnectionTypeEnum.Crown;
                    return;
                }
                else
                {
                    ConnectionDelta = deltaFromCenter;
                    TapConnectionType = TapConnectionTypeEnum.Center;
                    return;
                }
            }

            private void ComputeWithCenterConnectionType(out double elev, out double delta)
            {
                ComputeElevationWithConnectionType(TapConnectionTypeEnum.Center, out elev, out delta);
            }

            private void ComputeWithSoffitConnectionType(out double elev, out double delta)
            {
                ComputeElevationWithConnectionType(TapConnectionTypeEnum.Crown, out elev, out delta);
            }

            private void ComputeElevationWithConnectionType(TapConnectionTypeEnum tapConnectionType, out double elev, out double delta)
            {
                // The memento itself goes to the computer, so the trial type and a zero offset are
                // set on it first.
                ConnectionDelta = 0;
                TapConnectionType = tapConnectionType;
                elev = TapNodeElevationComputater.ComputeElevationFromTap(this);
                // A positive delta means the imported elevation is above the computed one.
                delta = Elevation - elev;
            }
            #endregion

            public TapConnectionTypeEnum TapConnectionType { get; private set; }
        }

        #endregion
    }
}
