/*
 * Tests mapping jobs against a MappingModel: colour coding links by value range, colour coding
 * limited to a selection set, labelling nodes with prefix and suffix, setting up a one-step colour
 * map, and a time-weighted mean. Fakes stand in for the drawing and the project. Each test asserts
 * on the arguments of the last call of interest that the fake recorded. AddMapping appends range
 * bounds in the order it is called, which is ascending in every test here.
 */
using System.Drawing;
using System.Text;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Mapping.Tests
{
    public class MappingJobsTests
    {
        [Fact]
        public void LinksAreColourCodedByTheRangeTheirFieldValueFallsIn()
        {
            using (MappingModel model = new MappingModel())
            {
                IDomainElementManager pipes = model.Pipes;
                IEditField zone = (IEditField)pipes.DomainElementField("Zone", "Physical");
                int[] ids = { pipes.Add(), pipes.Add(), pipes.Add(), pipes.Add() };
                // Zones 3, 1, 2 and 7 cover each of the three ranges plus one value above them
                // all.
                int[] zones = { 3, 1, 2, 7 };
                for (int i = 0; i < ids.Length; i++)
                    zone.SetValue(ids[i], zones[i]);

                SymbologyDefinitionsManager symbologyDefinitions = new SymbologyDefinitionsManager();
                ElementSymbologyColorCodingDefinitionManager colorCodings = new ElementSymbologyColorCodingDefinitionManager(1, symbologyDefinitions);
                colorCodings.Add();
                ElementSymbologyColorCodingDefinition definition = (ElementSymbologyColorCodingDefinition)colorCodings.ElementAt(0);
                definition.ElementTypeID = pipes.DomainElementType().Id;
                definition.FieldName = new DomainElementFieldNameProperties((IDomainElementField)zone);
                definition.ColorCodingOptions = ElementSymbologyColorCodingOptions.Color;
                definition.Active = true;
                // Bounds are added in ascending order: 1 is red, 2 is green, 3 is blue.
                AddMapping(definition, 1, Color.Red);
                AddMapping(definition, 2, Color.Green);
                AddMapping(definition, 3, Color.Blue);
                definition.AboveRangeColor = new DrawingColor(0, 0, 0, 255);

                Fake<IFeatureManager> drawing = new Fake<IFeatureManager>();
                Fake<IDomainProject> project = new Fake<IDomainProject>().Returns("get_DomainDataSet", model.DataSet);
                // Gray is passed as the default colour. The second test shows that elements
                // outside the definition's selection set get this colour.
                colorCodings.RefreshColorCoding(project.Object, definition.ElementTypeID, drawing.Object, pipes,
                    Color.Gray.ToArgb(), model.ScenarioID, symbologyDefinitions.ActiveSymbologyDefinitionID);

                // Argument 4 holds the updated IDs and argument 5 their ARGB colours in the same
                // order. IndexOf pairs them, so the order of the IDs does not matter.
                object[] update = drawing.LastCall("UpdateFeaturesAttributes");
                HmIDCollection updated = (HmIDCollection)update[4];
                int[] colors = (int[])update[5];
                // Zone 3 is past 1 and 2 and falls in the range bounded by 3, so it is blue. Zone
                // 1 is red and zone 2 is green.
                Assert.Equal(Color.Blue.ToArgb(), colors[updated.IndexOf(ids[0])]);
                Assert.Equal(Color.Red.ToArgb(), colors[updated.IndexOf(ids[1])]);
                Assert.Equal(Color.Green.ToArgb(), colors[updated.IndexOf(ids[2])]);
                // Past every range's bound the above-range colour applies.
                Assert.Equal(Color.Black.ToArgb(), colors[updated.IndexOf(ids[3])]);
                // The update must be closed with EndUpdateFeatures after the attributes are sent.
                Assert.NotNull(drawing.LastCall("EndUpdateFeatures"));
            }
        }

        [Fact]
        public void AColourCodingLimitedToASelectionSetLeavesTheOtherLinksAtTheDefaultColour()
        {
            using (MappingModel model = new MappingModel())
            {
                IDomainElementManager pipes = model.Pipes;
                IEditField zone = (IEditField)pipes.DomainElementField("Zone", "Physical");
                int inSet = pipes.Add();
                int outside = pipes.Add();
                zone.SetValue(inSet, 1);
                // Both pipes have zone 1, so only the selection set can set them apart.
                zone.SetValue(outside, 1);
                ISelectionSetManager selectionSets = model.DataSet.SelectionSetManager;
                int setID = selectionSets.Add();
                ((IEditField)selectionSets.SelectionSetField("SelectionSetElementIDs")).SetValue(setID, new HmIDCollection(new[] { inSet }));

                SymbologyDefinitionsManager symbologyDefinitions = new SymbologyDefinitionsManager();
                ElementSymbologyColorCodingDefinitionManager colorCodings = new ElementSymbologyColorCodingDefinitionManager(1, symbologyDefinitions);
                colorCodings.Add();
                ElementSymbologyColorCodingDefinition definition = (ElementSymbologyColorCodingDefinition)colorCodings.ElementAt(0);
                definition.ElementTypeID = pipes.DomainElementType().Id;
                definition.FieldName = new DomainElementFieldNameProperties((IDomainElementField)zone);
                definition.ColorCodingOptions = ElementSymbologyColorCodingOptions.Color;
                // Only pipes in this set are coloured by the mapping.
                definition.SelectionSet = setID;
                definition.Active = true;
                AddMapping(definition, 1, Color.Red);

                Fake<IFeatureManager> drawing = new Fake<IFeatureManager>();
                Fake<IDomainProject> project = new Fake<IDomainProject>().Returns("get_DomainDataSet", model.DataSet);
                colorCodings.RefreshColorCoding(project.Object, definition.ElementTypeID, drawing.Object, pipes,
                    Color.Gray.ToArgb(), model.ScenarioID, symbologyDefinitions.ActiveSymbologyDefinitionID);

                object[] update = drawing.LastCall("UpdateFeaturesAttributes");
                HmIDCollection updated = (HmIDCollection)update[4];
                int[] colors = (int[])update[5];
                Assert.Equal(Color.Red.ToArgb(), colors[updated.IndexOf(inSet)]);
                // The pipe outside the set gets the default Gray passed to RefreshColorCoding,
                // even though its zone matches the red range.
                Assert.Equal(Color.Gray.ToArgb(), colors[updated.IndexOf(outside)]);
            }
        }

        [Fact]
        public void NodesAreAnnotatedWithTheirLabelsBetweenPrefixAndSuffix()
        {
            using (MappingModel model = new MappingModel())
            {
                IDomainElementManager junctions = model.Junctions;
                IEditField label = (IEditField)junctions.ModelingElementField("Label");
                int first = junctions.Add();
                int second = junctions.Add();
                label.SetValue(first, "J-1");
                label.SetValue(second, "J-2");

                SymbologyDefinitionsManager symbologyDefinitions = new SymbologyDefinitionsManager();
                ElementSymbologyAnnotationDefinitionManager annotations = new ElementSymbologyAnnotationDefinitionManager(1, symbologyDefinitions);
                // AddElement returns the position of the new definition, which is used to fetch
                // it.
                int position = annotations.AddElement(new ModelingElementFieldNameProperties(label), junctions.DomainElementType().Id, 0, 0, true);
                ElementSymbologyAnnotationDefinition definition = (ElementSymbologyAnnotationDefinition)annotations.ElementAt(position);
                definition.Prefix = "[";
                definition.Suffix = "]";

                Fake<IFeatureAnnotationManager> drawing = new Fake<IFeatureAnnotationManager>()
                    .On("GetScenariosInUse", args => { args[1] = new[] { model.ScenarioID }; return null; });
                Fake<IDomainProject> project = new Fake<IDomainProject>()
                    .Returns("get_DomainDataSet", model.DataSet)
                    .Returns("get_ScenarioManager", model.DataSet.ScenarioManager)
                    .Returns("get_NumericPresentationManager", new NumericPresentationManager());
                annotations.AddAnnotation(project.Object, definition, drawing.Object, junctions);

                // Argument 2 is the element type, 4 the IDs, 5 the text length for each ID, and 6
                // all the texts joined as UTF-16 bytes.
                object[] added = drawing.LastCall("AddAnnotation");
                Assert.Equal(definition.ElementTypeID, (int)added[2]);
                int[] ids = (int[])added[4];
                int[] lengths = (int[])added[5];
                string text = Encoding.Unicode.GetString((byte[])added[6]);
                Assert.Equal(2, ids.Length);
                int offset = 0;
                for (int i = 0; i < ids.Length; i++)
                {
                    // For "[J-1][J-2]" the lengths are 5 and 5. The first text is read at offset 0
                    // and the second at offset 5. The expected label is chosen by ID, so either
                    // order passes.
                    Assert.Equal(ids[i] == first ? "[J-1]" : "[J-2]", text.Substring(offset, lengths[i]));
                    offset += lengths[i];
                }
                // After the call, the definition records which elements carry an annotation.
                Assert.Equal(new[] { first, second }, definition.ExistingAnnotatedElementIDs.ToArray());
            }
        }

        [Fact]
        public void AOneStepColourCodingOfNodesRunsUpToTheMaximum()
        {
            using (MappingModel model = new MappingModel())
            {
                MappingApplication application = new MappingApplication(model, null);
                ElementSymbologyManagerCollection symbology = new ElementSymbologyManagerCollection(
                    (IMappingApplicationModel)application.Model, (IMappingProject)application.Project.Object);
                // The project returns the collection built from it, so the editor can find its
                // managers through the project.
                application.Project.Returns("get_ElementSymbologyManagerCollection", symbology);
                int junctionType = model.Junctions.DomainElementType().Id;
                ElementSymbologyColorCodingDefinitionManager colorCodings = symbology.ElementSymbologyColorCodingDefinitionManager;
                int position = colorCodings.AddElement(junctionType, true);
                ElementSymbologyColorCodingDefinition definition = (ElementSymbologyColorCodingDefinition)colorCodings.ElementAt(position);
                definition.FieldName = new DomainElementFieldNameProperties((IDomainElementField)model.Junctions.DomainElementField("Elevation", "Physical"));
                definition.Min = 0;
                definition.Max = 10;
                definition.Steps = 1;
                // The data type is set before the editor is built, so the colour maps are created
                // for real values.
                definition.ColorMappingManager.FieldDataType = FieldDataType.Real;
                ElementSymbologyColorCodingDefinitionEditorModel editor = new ElementSymbologyColorCodingDefinitionEditorModel(
                    colorCodings, "Junction", application.Model, position, new Fake<IFeatureAnnotationManager>().Object, symbology, false);

                // With Min 0, Max 10 and one step, a single mapping is expected, and its bound is
                // the maximum, 10.
                editor.InitializeColorMaps();

                Assert.Equal(1, editor.ColorMappingManager.Count);
                Assert.Equal(10.0, (double)((ColorMapping)editor.ColorMappingManager.ElementAt(0)).CompareValue);
            }
        }

        [Fact]
        public void ATimeWeightedMeanHoldsEachValueUntilTheNextValueThatWasRead()
        {
            // A value at 0 s, none at 10 s and one at 30 s: the first holds for the whole 30 s.
            object[] values = { 2.0, double.NaN, 6.0 };
            double[] times = { 0, 10, 30 };
            // The result connection reports the time steps 0, 10 and 30 s.
            Fake<IResultDataConnection> results = new Fake<IResultDataConnection>().Returns("TimeStepsInSeconds", times);
            Fake<INumericalEngine> engine = new Fake<INumericalEngine>().Returns("get_ResultDataConnection", results.Object);
            // The engine must exist before it can return itself, so this getter is set in a
            // separate step.
            engine.Returns("GetActiveNumericalEngine", engine.Object);
            Fake<IDomainDataSet> dataSet = new Fake<IDomainDataSet>()
                .Returns("DomainDataSetType", new Fake<IDomainDataSetType>().Object)
                .Returns("NumericalEngine", engine.Object);
            // The third argument of GetValue is used as the time step index, so steps 0, 1 and 2
            // read 2.0, NaN and 6.0.
            Fake<IResultTimeVariantField> field = new Fake<IResultTimeVariantField>().On("GetValue", args => values[(int)args[2]]);

            // The statistic is reached by reflection on a non-public instance method. A change to
            // its name or parameters shows up only when the test runs, not when it compiles.
            object mean = typeof(PostCalculationProcessorEngine).GetMethod("GetCalculatedStatistic", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(new PostCalculationProcessorEngine(), new object[] { dataSet.Object, 1, field.Object,
                    PostCalculationProcessorElement.PostCalculationProcessorStatisticType.TimeWeightedMean, 0, 2, 1, times });

            // 2.0 held over the whole span from 0 to 30 s gives a mean of 2.0, compared to six
            // decimal places.
            Assert.Equal(2.0, (double)mean, 6);
        }

        /// <summary>
        /// Appends one mapping with its upper bound and ARGB colour. Calls must come in ascending
        /// order of upTo, because the mappings are kept in the order they were added.
        /// </summary>
        private static void AddMapping(ElementSymbologyColorCodingDefinition definition, int upTo, Color color)
        {
            ColorMappingManager mappings = definition.ColorMappingManager;
            mappings.Add();
            ColorMapping mapping = (ColorMapping)mappings.ElementAt(mappings.Count - 1);
            mapping.CompareValue = upTo;
            mapping.Color = color.ToArgb();
        }
    }
}
