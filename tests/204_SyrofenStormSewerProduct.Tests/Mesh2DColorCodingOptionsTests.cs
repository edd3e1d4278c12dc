/*
 * Subclasses the mesh colour coding command so the test can drive its protected read and write
 * steps without showing a dialog. A colour coding definition is filled from the mesh options, the
 * bound of its first band is changed, and the definitions are written back to the options. With
 * velocity as the current result field, the test expects the edit to land only in the velocity
 * values, leaving both colour arrays and the depth bands as they were set.
 */
using Moq;
using Syrofen.Drawing.Control.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Support.Actions.Tools;
using Syrofen.StormSewerProduct.Support.Network;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The 2D mesh colour coding command (Mesh2DColorCodingOptionsAction): the bands shown in its colour coding
    // dialog are read from the mesh options' arrays of the current result field, and the edited bands are written
    // back to the same arrays.
    public class Mesh2DColorCodingOptionsTests
    {
        private class Command : Mesh2DColorCodingOptionsAction
        {
            /// <summary>
            /// DefaultValue.Mock makes the mocked application state return further mocks for its
            /// members, so the base constructor can read from it without any setup.
            /// </summary>
            public Command() : base(new Mock<IQueryGraphicalApplicationState> { DefaultValue = DefaultValue.Mock }.Object) { }

            public void Edit(MeshGenerationOptions options, double firstBound)
            {
                ElementSymbologyColorCodingDefinitionManager definitions = new ElementSymbologyColorCodingDefinitionManager(10, new SymbologyDefinitionsManager());
                // AddElement returns the new definition's id, and ElementAt fetches that
                // definition by the id.
                ElementSymbologyColorCodingDefinition definition = (ElementSymbologyColorCodingDefinition)definitions.ElementAt(definitions.AddElement(9, true));
                ReadColorCodingFromMeshOptions(definition, options);
                ((ColorMapping)definition.ColorMappingManager.ElementAt(0)).CompareValue = firstBound;
                SetMeshOptionsWithColorCodingDialog(definitions, options);
            }
        }

        [Fact]
        public void EditedVelocityBandsGoToTheVelocityArraysAndLeaveTheDepthBands()
        {
            MeshGenerationOptions options = new MeshGenerationOptions(null);
            options.Colors = new[] { 1, 2 };
            options.Depths = new[] { 0.5, 1.0 };
            options.Colors_Velocity = new[] { 3, 4, 5 };
            options.Values_Velocity = new[] { 1.0, 2.0, 3.0 };
            // The current result field decides which arrays are read and written back; a velocity
            // field here means Colors and Depths must stay untouched.
            options.MeshResultsCurrentField = "StorageNodeResults_Velocity2DMagnitudeMax";

            new Command().Edit(options, 1.5);

            Assert.Equal(new[] { 1, 2 }, options.Colors);
            Assert.Equal(new[] { 0.5, 1.0 }, options.Depths);
            Assert.Equal(new[] { 3, 4, 5 }, options.Colors_Velocity);
            Assert.Equal(new[] { 1.5, 2.0, 3.0 }, options.Values_Velocity);
        }
    }
}
