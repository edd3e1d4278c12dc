/*
 * Checks two reads: how structure headloss settings reach a GVF manhole, and how a lateral's end
 * nodes are validated. A reader subclass replaces the model-backed headloss maps with given
 * dictionaries. A Moq data set supplies the element types, the headwall boundary result and empty
 * link searches that the lateral validation needs.
 */
using System.Collections;
using System.Linq;

using Moq;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.HeadLossMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.StormSewer.Tests
{
    /// <summary>
    /// How a structure's headloss settings and a lateral's end nodes are read into the storm-sewer
    /// engines: a HEC-22 manhole with no benching entry, and a lateral from a headwall.
    /// </summary>
    public class NodeConnectionTests
    {
        /// <summary>A junction chamber reader whose headloss maps are given, not read from a model.</summary>
        private class GivenHeadlossReader : JunctionChamberDataReader
        {
            private readonly IDictionary methods;
            private readonly IDictionary benching;

            /// <summary>
            /// No model is passed to the base, so every map the load uses has to come from the
            /// overrides below.
            /// </summary>
            public GivenHeadlossReader(IDictionary methods, IDictionary benching) : base(null, null)
            {
                this.methods = methods;
                this.benching = benching;
            }

            public override IDictionary HeadlossMethodMap => methods;
            public override IDictionary Hec22BenchingMethodMap => benching;

            /// <summary>
            /// This exposes the protected LoadHeadlossData so the manhole can be filled from the
            /// given maps.
            /// </summary>
            public void Load(GVFManhole node, int id) => LoadHeadlossData(node, id, true);
        }

        [Fact]
        public void AHec22ManholeWithNoBenchingEntryGetsAFlatFloor()
        {
            GVFManhole node = new GVFManhole();
            // Element 7 maps to the HEC-22 method, but the benching map is empty, so the reader
            // has to fall back to a flat floor.
            new GivenHeadlossReader(new Hashtable { { 7, (int)HeadlossMethodType.Manhole_HEC22 } }, new Hashtable()).Load(node, 7);
            Assert.Equal((int)HeadlossMethodType.Manhole_HEC22, node.HeadLossType);
            Assert.Equal(Hec22BenchingType.FlatFloor, node.Hec22BenchingType);
        }

        [Fact]
        public void ALateralFromACrownDepthHeadwallToAnOutfallIsReported()
        {
            const int lateral = 1, headwall = 2, outfall = 3;
            Mock<IDomainDataSet> dataSet = new Mock<IDomainDataSet>();
            dataSet.Setup(d => d.DomainElementTypeID(headwall)).Returns((int)DomainElementType.Headwall);
            dataSet.Setup(d => d.DomainElementTypeID(outfall)).Returns((int)DomainElementType.OutfallElementManager);
            Mock<IField> boundaryType = new Mock<IField>();
            // The headwall's boundary result reads CrowndDepth, the case under check.
            boundaryType.Setup(f => f.GetValue(headwall)).Returns(HeadwallEndNodeBoundaryType.CrowndDepth);
            dataSet.Setup(d => d.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults")).Returns(boundaryType.Object);
            // The search interface is added to the same mock through As. Every node reports no
            // incoming and no outgoing links, and each call gets a new empty collection.
            dataSet.As<IDomainDataSetSearch>().Setup(s => s.GetIncomingLinkIDsToNode(It.IsAny<int>())).Returns(() => new HmIDCollection());
            dataSet.As<IDomainDataSetSearch>().Setup(s => s.GetOutcomingLinkIDsFromNode(It.IsAny<int>())).Returns(() => new HmIDCollection());

            ArrayList notifications = new ArrayList();
            new LateralValidation(1, notifications, dataSet.Object).ValidateLateral(lateral, headwall, outfall, true);
            // The key list must equal exactly this one key, so any other or extra notification
            // fails the check.
            Assert.Equal(new[] { MessageKeys.SupplyBranchCannotConnectOutfall.ToString() }, notifications.ToArray().Select(n => ((IUserNotification)n).MessageKey));
        }
    }
}
