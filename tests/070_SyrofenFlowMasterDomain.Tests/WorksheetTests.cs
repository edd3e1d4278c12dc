using System;
using System.Collections;
using System.IO;
using Syrofen.Domain;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Domain.RatingElements.Pipes;
using Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements;
using Xunit;

namespace Syrofen.FlowMaster.Domain.Tests
{
    /// <summary>
    /// The worksheets of a project store on SQLite, as the program creates and solves them:
    /// values are entered through the worksheet element, Solve stores the results in the store.
    /// All values are in the worksheets' own units (ft, ft³/s).
    /// </summary>
    [Collection("ProjectStore")]
    public class WorksheetTests : IDisposable
    {
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "fm070-" + Guid.NewGuid().ToString("N") + ".fm8");
        private FlowMasterDataSource dataSource;

        public void Dispose()
        {
            if (dataSource != null)
                dataSource.Close();
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        /// <summary>A new project store, as a new project gets it.</summary>
        private FlowMasterDomainDataSet NewProject()
        {
            dataSource = new FlowMasterDataSource();
            dataSource.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            dataSource.Create();
            dataSource.Open();
            dataSource.BeginSchemaEdit();
            dataSource.AddDomainDataSetType("VegasDataSet");
            dataSource.EndSchemaEdit();
            return dataSource.FlowMasterDomainDataSet;
        }

        private static CircularWorksheetElement NewCircularPipe(CircularWorksheetElementManager manager)
        {
            CircularWorksheetElement pipe = (CircularWorksheetElement)manager.Element(manager.Add());
            pipe.WorksheetSolveFor = WorksheetSolveFor.Discharge;
            pipe.SelectedFrictionMethod = SelectedFrictionMethod.Mannings;
            pipe.RoughnessCoefficient = 0.013;
            pipe.ChannelSlope = 0.01;
            pipe.NormalDepth = 1.0;
            pipe.Diameter = 2.0;
            return pipe;
        }

        [Fact]
        public void CircularPipeSolvedForDischarge()
        {
            CircularWorksheetElementManager manager = NewProject().CircularWorksheetElementManager;
            int id = NewCircularPipe(manager).Id;

            ((CircularWorksheetElement)manager.Element(id)).Solve();

            // Half full 2 ft pipe: A = pi D^2 / 8 = 1.5708 ft^2, P = pi D / 2 = 3.1416 ft,
            // R = 0.5 ft; Manning V = 1.485919 / 0.013 * 0.5^(2/3) * 0.01^(1/2) = 7.2005 ft/s,
            // Q = V A = 11.3106 ft^3/s.
            Assert.Equal(11.3106, (double)manager.DischargeField.GetValue(id), 4);
            Assert.Equal(7.2005, (double)manager.VelocityField.GetValue(id), 4);
        }

        [Fact]
        public void CircularPipeProfileFromTheDownstreamDepth()
        {
            CircularWorksheetElementManager manager = NewProject().CircularWorksheetElementManager;
            CircularWorksheetElement pipe = NewCircularPipe(manager);
            pipe.SelectedGVFBackwater = GVFBackwater.Backwater;
            pipe.DownstreamDepth = 1.2;
            pipe.Length = 100.0;
            pipe.NumberOfSteps = 5;

            ((CircularWorksheetElement)manager.Element(pipe.Id)).Solve();

            // The profile starts at the given downstream depth of 1.2 ft:
            // theta = 2 acos(1 - 2 * 1.2 / 2) = 3.5443, A = (theta - sin theta) * 2^2 / 8 = 1.9681 ft^2,
            // so the 11.3106 ft^3/s leave at V = 11.3106 / 1.9681 = 5.7469 ft/s.
            Assert.Equal(5.7469, (double)manager.DownstreamVelocityField.GetValue(pipe.Id), 4);
        }

        [Fact]
        public void TrapezoidalChannelSolvedForDepth()
        {
            TrapezoidalWorksheetElementManager manager = NewProject().TrapezoidalWorksheetElementManager;
            TrapezoidalWorksheetElement channel = (TrapezoidalWorksheetElement)manager.Element(manager.Add());
            channel.WorksheetSolveFor = WorksheetSolveFor.NormalDepth;
            channel.SelectedFrictionMethod = SelectedFrictionMethod.Mannings;
            channel.RoughnessCoefficient = 0.013;
            channel.ChannelSlope = 0.005;
            channel.BottomWidth = 4.0;
            channel.LeftSideSlope = 2.0;
            channel.RightSideSlope = 2.0;
            channel.Discharge = 83.761;

            ((TrapezoidalWorksheetElement)manager.Element(channel.Id)).Solve();

            // At a depth of 1.5 ft: A = (4 + 2 * 1.5) * 1.5 = 10.5 ft^2,
            // P = 4 + 2 * 1.5 * sqrt(1 + 2^2) = 10.7082 ft, R = 0.98056 ft,
            // V = 1.485919 / 0.013 * 0.98056^(2/3) * 0.005^(1/2) = 7.9772 ft/s, Q = 83.761 ft^3/s;
            // so 83.761 ft^3/s flows at a normal depth of 1.500 ft, with a top width of 10 ft.
            Assert.Equal(1.500, (double)manager.DepthField.GetValue(channel.Id), 3);
            Assert.Equal(10.000, (double)manager.TopWidthField.GetValue(channel.Id), 3);
        }

        [Fact]
        public void GrateInletInSagSolvedForSpread()
        {
            GrateInletInSagWorksheetElementManager manager = NewProject().GrateInletInSagWorksheetElementManager;
            GrateInletInSagWorksheetElement inlet = (GrateInletInSagWorksheetElement)manager.Element(manager.Add());
            // A new grate inlet holds no unknown yet (-1) and solves for the spread.
            Assert.Equal(WorksheetSolveFor.Spread, inlet.WorksheetSolveFor);
            inlet.GrateType = Syrofen.Hydraulics.InletElements.GrateType.P50_MM;
            inlet.Discharge = 4.0;
            inlet.RoadCrossSlope = 0.02;
            inlet.GrateLength = 2.0;
            inlet.GrateWidth = 2.0;

            ((GrateInletInSagWorksheetElement)manager.Element(inlet.Id)).Solve();

            // No gutter section or depression: the height across the grate is W Sx = 0.04 ft.
            // Orifice: 0.01554 * (4 / (0.67 * 2 * 2 * 0.9))^2 + 0.04 / 2 = 0.063 ft.
            // Weir (on the curb, 3.0): 3 * 2 * (d - 0.04)^1.5 + 3 * (2 * 2) * (d - 0.02)^1.5 = 4
            // gives d = 0.3935 ft, which governs; spread T = d / Sx = 19.67 ft.
            Assert.Equal(0.3935, (double)manager.DepthField.GetValue(inlet.Id), 4);
            Assert.Equal(19.67, (double)manager.SpreadField.GetValue(inlet.Id), 2);
        }

        [Fact]
        public void DitchInletOnGradeSolvedWithItsSideSlopesHorizontalPerVertical()
        {
            DitchInletOnGradeWorksheetElementManager manager = NewProject().DitchInletOnGradeWorksheetElementManager;
            DitchInletOnGradeWorksheetElement inlet = (DitchInletOnGradeWorksheetElement)manager.Element(manager.Add());
            inlet.WorksheetSolveFor = WorksheetSolveFor.Efficiency;
            inlet.GrateType = Syrofen.Hydraulics.InletElements.GrateType.P50_MM;
            inlet.RoughnessCoefficient = 0.03;
            inlet.Slope = 0.01;
            inlet.LeftSideSlope = 3.0;
            inlet.RightSideSlope = 3.0;
            inlet.BottomWidth = 2.0;
            inlet.GrateWidth = 2.0;
            inlet.GrateLength = 2.0;
            inlet.Discharge = 4.2141;

            ((DitchInletOnGradeWorksheetElement)manager.Element(inlet.Id)).Solve();

            // Sides of 3 H : 1 V, b = 2 ft, at y = 0.5 ft: A = 2 * 0.5 + 3 * 0.5^2 = 1.75 ft^2,
            // P = 2 + 2 * 0.5 * sqrt(10) = 5.1623 ft, V = 1.485919 / 0.03 * 0.3390^(2/3) * 0.1
            // = 2.4081 ft/s, Q = 4.2141 ft^3/s; the top width is 2 + 2 * 3 * 0.5 = 5 ft.
            Assert.Equal(0.500, (double)manager.DepthField.GetValue(inlet.Id), 3);
            Assert.Equal(5.000, (double)manager.TopWidthField.GetValue(inlet.Id), 3);
        }

        [Fact]
        public void RatingTableOverARangeOfDepths()
        {
            CircularWorksheetElementManager manager = NewProject().CircularWorksheetElementManager;
            CircularWorksheetElement pipe = NewCircularPipe(manager);
            RatingTableSetupElement setup = new RatingTableSetupElement();
            setup.FieldID = (double)WorksheetSolveFor.NormalDepth;
            setup.Minimum = 0.5;
            setup.Maximum = 1.5;
            setup.Increment = 0.5;
            pipe.RatingTableSetupCollection = new ArrayList(new object[] { setup });

            // The table steps the stored range through rating elements that carry the
            // worksheet's inputs, one row a depth.
            pipe = (CircularWorksheetElement)manager.Element(pipe.Id);
            RatingTableSetupElement range = (RatingTableSetupElement)pipe.RatingTableSetupCollection[0];
            CircularRatingTableElementManager table = new CircularRatingTableElementManager();
            for (double depth = range.Minimum; depth <= range.Maximum + range.Increment / 2; depth += range.Increment)
            {
                table.Add();
                CircularRatingElement row = table.CurrentElement;
                row.WorksheetSolveFor = pipe.WorksheetSolveFor;
                row.SelectedFrictionMethod = pipe.SelectedFrictionMethod;
                row.RoughnessCoefficient = pipe.RoughnessCoefficient;
                row.ChannelSlope = pipe.ChannelSlope;
                row.Diameter = pipe.Diameter;
                row.NormalDepth = depth;
            }

            // 2 ft pipe, n = 0.013, S = 0.01, theta = 2 acos(1 - 2y/D):
            // y = 0.5: A = 0.6142 ft^2, R = 0.2933 ft, Q = 114.30 * 0.2933^(2/3) * 0.1 * 0.6142 = 3.0987;
            // y = 1.0: Q = 11.3106 (half full); y = 1.5: A = 2.5274, R = 0.6034, Q = 20.6277.
            IList rows = table.Elements();
            Assert.Equal(3, rows.Count);
            Assert.Equal(3.0987, ((CircularRatingElement)rows[0]).Discharge, 4);
            Assert.Equal(11.3106, ((CircularRatingElement)rows[1]).Discharge, 4);
            Assert.Equal(20.6277, ((CircularRatingElement)rows[2]).Discharge, 4);
        }

        [Fact]
        public void EmptyRequiredFieldGivesTheMessage()
        {
            CircularWorksheetElementManager manager = NewProject().CircularWorksheetElementManager;
            CircularWorksheetElement pipe = NewCircularPipe(manager);
            // The diameter is left empty: a new worksheet holds 0 until a value is entered.
            manager.DiameterField.SetValue(pipe.Id, 0.0);

            Exception error = Assert.ThrowsAny<Exception>(() => ((CircularWorksheetElement)manager.Element(pipe.Id)).Solve());

            Assert.Equal("Diameter must be greater than zero.", error.Message);
        }

        [Fact]
        public void ProjectIsSavedClosedAndReopened()
        {
            CircularWorksheetElementManager manager = NewProject().CircularWorksheetElementManager;
            CircularWorksheetElement pipe = NewCircularPipe(manager);
            pipe.Label = "Storm drain 1";
            ((CircularWorksheetElement)manager.Element(pipe.Id)).Solve();
            dataSource.Close();

            dataSource = new FlowMasterDataSource();
            dataSource.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            dataSource.Open();
            CircularWorksheetElementManager reopened = dataSource.FlowMasterDomainDataSet.CircularWorksheetElementManager;

            CircularWorksheetElement saved = (CircularWorksheetElement)reopened.Elements()[0];
            Assert.Equal("Storm drain 1", saved.Label);
            Assert.Equal(WorksheetSolveFor.Discharge, saved.WorksheetSolveFor);
            Assert.Equal(2.0, saved.Diameter);
            // The result stored by the solve before closing (see CircularPipeSolvedForDischarge).
            Assert.Equal(11.3106, (double)reopened.DischargeField.GetValue(saved.Id), 4);
        }
    }
}
