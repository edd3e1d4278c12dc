/*
 * Tests the pipe order of FenleLixBranchManagerWithPipeSort. Pipes are added in a scrambled order
 * through the Pipe helper, which sets only the number and the upstream and downstream manhole
 * numbers. GetSortedPipeList is then compared by PipeNumber.
 */
using System.Linq;
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SWS;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Data;
using Xunit;

namespace Syrofen.FenleLix.Tests
{
    /// <summary>
    /// The order in which the export writes the pipes of a numbered network (the branch manager the
    /// program's FenleLix export hands the MDX exporter).
    /// </summary>
    public class BranchOrderTests
    {
        /// <summary>
        /// Only the pipe number and the two end manholes are set; every other field keeps its
        /// default.
        /// </summary>
        private static IPipe Pipe(string number, string start, string stop)
        {
            FenleLixPipe pipe = new FenleLixPipe();
            pipe.SetValue(FenleLixPipeFieldType.Pipe_Number, number);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamManholeNumber, start);
            pipe.SetValue(FenleLixPipeFieldType.DownstreamManholeNumber, stop);
            return pipe;
        }

        [Fact]
        public void ATributaryBranchIsWrittenBeforeThePipeLeavingTheManholeItJoins()
        {
            IBranchManager branches = new FenleLixBranchManagerWithPipeSort();
            // Branch 2 runs D→E→C and joins branch 1 at C. The expected order is 1.000 and 1.001
            // up to C, then all of branch 2, then 1.002 leaving C.
            branches.AddPipe(Pipe("2.001", "E", "C"));
            branches.AddPipe(Pipe("1.001", "B", "C"));
            branches.AddPipe(Pipe("2.000", "D", "E"));
            branches.AddPipe(Pipe("1.000", "A", "B"));
            branches.AddPipe(Pipe("1.002", "C", "OUT"));

            Assert.Equal(new[] { "1.000", "1.001", "2.000", "2.001", "1.002" }, branches.GetSortedPipeList().Select(pipe => pipe.PipeNumber));
        }

        [Fact]
        public void PipesWithoutABranchNumberAreNumberedInTheirOrderAndWrittenFirst()
        {
            IBranchManager branches = new FenleLixBranchManagerWithPipeSort();
            branches.AddPipe(Pipe("1.000", "A", "B"));
            branches.AddPipe(Pipe("P7", "X", "Y"));
            // Neither "P7" nor the empty string has a branch number; they are expected renumbered
            // "1" and "2" in the order added, ahead of "1.000".
            branches.AddPipe(Pipe("", "Y", "Z"));

            Assert.Equal(new[] { "1", "2", "1.000" }, branches.GetSortedPipeList().Select(pipe => pipe.PipeNumber));
        }
    }
}
