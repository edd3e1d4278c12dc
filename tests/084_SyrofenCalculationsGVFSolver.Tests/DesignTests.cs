/*
 * Runs a three-conduit storm network in design mode and checks the sizes the designer picks. The
 * test loosens the designer's global constraints, hands it a catalog of seven circular sizes,
 * flags every conduit for design, and after StormRun reads the designed and final sections of two
 * conduits. No design warnings are expected.
 */
using System.Collections;
using System.IO;

using Syrofen.Calculations.GVFSolver.Design;
using Xunit;

namespace Syrofen.Calculations.GVFSolver.Tests
{
    public class DesignTests
    {
        /// <summary>
        /// Under design, each conduit takes the smallest catalog size that carries its flow full:
        /// P-3 (9.68 cfs at a 0.003 slope, given as 12 in) needs 24 in, as 21 in carries only
        /// 8.7 cfs full by Manning; P-1 (4.84 cfs at 0.0047) keeps 18 in, as 15 in carries 4.4.
        /// </summary>
        [Fact]
        public void DesignRunSizesAConduitTooSmallForItsFlow()
        {
            string resultFile = Path.GetTempFileName();
            try
            {
                // The network and its free outfall come from StormNetworkTests helpers; only the
                // run mode and result file differ here.
                GVFNetwork network = StormNetworkTests.StormNetwork(RunMode.Design, 1.0,
                    StormNetworkTests.Outfall(BoundaryConditionTypeEnum.FreeOutfallType), resultFile);
                ConduitGlobalConstraint constraint = network.Designer.GlobalConstraint.ConduitGlobalConstraint;
                // The cover, slope and velocity limits are set wide, with the pipe allowed to flow
                // 100 % full.
                constraint.MinCover = 1.0;
                constraint.MaxCover = 20.0;
                constraint.MinSlope = 0.001;
                constraint.MaxSlope = 0.1;
                constraint.MinVelocity = 0.1;
                constraint.MaxVelocity = 20;
                constraint.PercentageFull = 100;
                IList sizes = new ArrayList();
                // Diameters are in feet: 1.0 to 3.0 ft is 12 to 36 in, with 1.75 ft being the 21
                // in size.
                foreach (double diameter in new double[] { 1.0, 1.25, 1.5, 1.75, 2.0, 2.5, 3.0 })
                    sizes.Add(new CircularSectionData(diameter));
                // The catalog is indexed by shape; only the circular slot holds sizes.
                IList[,] catalog = new IList[1, 32];
                catalog[0, (int)ConduitShapeEnum.CircularConduitType] = sizes;
                network.Designer.CrosssectionListArray = catalog;
                foreach (GVFConduit pipe in network.PipeList)
                    pipe.LocalConstraint.DesignConduit = true;

                network.StormRun();

                GVFConduit p1 = (GVFConduit)network.PipeList[0];
                GVFConduit p3 = (GVFConduit)network.PipeList[2];
                // 2.0 ft is the 24 in size for P-3, set both as its designed section and as its
                // section.
                Assert.Equal(2.0, p3.DesignedSectionData.Rise);
                Assert.Equal(2.0, p3.ConduitSection.Rise);
                // 1.5 ft keeps P-1 at 18 in.
                Assert.Equal(1.5, p1.ConduitSection.Rise);
                Assert.Empty(network.Designer.DesignWarningList);
            }
            finally
            {
                File.Delete(resultFile);
            }
        }
    }
}
