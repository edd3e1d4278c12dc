/*
 * Checks that contouring junction elevations that form a plane gives straight contour lines at the
 * expected positions. The test builds a model, a contour definition manager and a fake feature
 * manager that records calls, then wraps them in a contour panel model. It opens the project, adds
 * a contour definition and refreshes it. The result is read back from the last UpdateContourLines
 * call the fake recorded.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Mapping.Tests
{
    public class ContourTests
    {
        [Fact]
        public void ContoursOfAPlaneThroughTheActiveJunctionsAreStraightLinesAtTheirLevels()
        {
            using (MappingModel model = new MappingModel())
            {
                // Elevation rises 1 per 10 along x; the inactive junction's spike must stay out.
                model.AddJunction(0, 0, 0, true);
                model.AddJunction(100, 0, 10, true);
                model.AddJunction(0, 100, 0, true);
                model.AddJunction(100, 100, 10, true);
                // The centre junction lies on the same plane, so the surface stays flat: elevation
                // 5 at x = 50.
                model.AddJunction(50, 50, 5, true);
                model.AddJunction(60, 40, 100, false);
                int junctionType = model.Junctions.DomainElementType().Id;

                // The manager reaches the data set through a delegate, so it reads whatever the
                // model holds at call time.
                ContourDefinitionManager contours = new ContourDefinitionManager(() => model.DataSet);
                Fake<IFeatureManager> drawing = new Fake<IFeatureManager>();
                MappingApplication application = new MappingApplication(model, contours);
                // Only the junction type is offered as a contour element type, so junction values
                // alone shape the surface.
                ContourUserControlModel contourModel = new ContourUserControlModel(application.Model, drawing.Object, null, null,
                    () => new IContourElementType[] { new ContourElementTypeBase(junctionType, model.DataSet) });
                Assert.NotNull(contourModel.ContourDefinitionListViewEditorModel);
                // Raises ProjectOpened to the handlers registered through the fake project manager
                // up to this point. The definition is added only after this.
                application.OpenProject();

                contours.Add();
                ContourDefinition definition = (ContourDefinition)contours.Elements()[0];
                definition.ContourField = (IDomainField)model.Junctions.DomainElementField("Elevation", "Physical");
                definition.Minimum = 0;
                definition.Maximum = 9;
                // From 0 to 9 in steps of 2.5 the levels are 0, 2.5, 5 and 7.5. With elevation = x
                // / 10, the last three fall at x = 25, 50 and 75.
                definition.Increment = 2.5;
                definition.IndexIncrement = 5;
                contourModel.RefreshAllContours(false, new[] { model.ScenarioID });

                // Arguments are read by position from the recorded call: index 2 is the contour ID
                // and index 3 is the line data.
                object[] update = drawing.LastCall("UpdateContourLines");
                Assert.Equal(definition.ContourID, (int)update[2]);
                ContourDefinitionDrawingData lines = (ContourDefinitionDrawingData)update[3];
                // Rounding to six places merges x values that differ only by interpolation error.
                double[] levels = lines.LineGeometry.Select(p => Math.Round(p.X, 6)).Distinct().OrderBy(x => x).ToArray();
                Assert.Equal(new[] { 25.0, 50.0, 75.0 }, levels);
                int start = 0;
                // Each run of LineLengths points is one polyline. A single distinct x means the
                // line is straight and parallel to the y axis.
                foreach (int length in lines.LineLengths)
                {
                    Assert.Single(lines.LineGeometry.Skip(start).Take(length).Select(p => Math.Round(p.X, 6)).Distinct());
                    start += length;
                }
                // The lengths must add up to the whole geometry, so no point lies outside a line.
                Assert.Equal(lines.LineGeometry.Length, start);
            }
        }
    }
}
