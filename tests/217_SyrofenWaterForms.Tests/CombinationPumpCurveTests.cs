/*
 * Builds a water project from a copy of the SCADA test model's database and checks pump station
 * combination curves, and the parameters they are built from, over its pump definitions. NewPump
 * adds a standard three-point definition through SetValue, which fixes each field's working unit
 * before writing, so the numbers are read as feet and cubic feet per second. The curve tests hand
 * CombinationPumpStationCurve a map from combination number to the pumps it runs, select
 * combinations, call Compute and read the flow and head fields point by point. One test instead
 * writes a CombinationPumpCurveManager to XML and reads it back. Dispose stops the project manager
 * and tears down the rest in roughly the reverse order of the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The combination pump curve of a pump station (CombinationPumpStationCurve, which the
    /// combination pump curve form model computes) over pump definitions of a water project (138's
    /// model, opened by the water application model as the other tests do): for each selected
    /// combination the pumps' flows at the same head are added up.
    /// </summary>
    public class CombinationPumpCurveTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217cv-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;
        private readonly ISupportElementManager m_definitions;

        public CombinationPumpCurveTests()
        {
            // Paired with RevertAssert, the last step of Dispose.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            // Set before any model is created here.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            // The source is closed before its file is copied; the copy goes into the directory
            // handed to WaterApplicationModel, under the prototype name.
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Station.wtg"));
            // Every definition the tests add, and every definition CombinationPumpParameters
            // reads, goes through this manager.
            m_definitions = ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        private void SetValue(int id, string name, UnitConversionManager.UnitIndex unit, double value)
        {
            // The working unit set on the field is the unit the written value is taken in, so 2.0
            // with CubicFeetPerSecond stores 2 cfs.
            IUnitizedField field = (IUnitizedField)m_definitions.SupportElementField(name);
            field.WorkingUnitIndex = unit;
            ((IEditField)field).SetValue(id, value);
        }

        [Fact]
        public void TwoPumpsInParallelDeliverTwiceTheFlowOfOneAtEachHead()
        {
            // A three-point pump: 100 ft at shutoff, 80 ft at 2 cfs, 40 ft at 4 cfs.
            int definition = NewPump(100.0);

            // Key 1 runs one pump and key 2 runs two of the same definition, each with count 1.
            // Where one pump gives 80 ft at 2 cfs, two in parallel must give 80 ft at 4 cfs.
            Dictionary<int, IList<CombinationPumpParameters>> combinations = new Dictionary<int, IList<CombinationPumpParameters>>
            {
                { 1, new List<CombinationPumpParameters> { new CombinationPumpParameters(m_definitions, definition, 1) } },
                { 2, new List<CombinationPumpParameters> { new CombinationPumpParameters(m_definitions, definition, 1), new CombinationPumpParameters(m_definitions, definition, 1) } },
            };
            // Only the selected keys are computed, and both are needed because the loop reads
            // fields 1 and 2.
            CombinationPumpStationCurve curve = new CombinationPumpStationCurve(combinations) { SelectedCombinations = new[] { 1, 2 } };

            string error;
            // The error text becomes the assertion's message when Compute fails.
            Assert.True(curve.Compute(false, out error), error);

            PumpDefinitionFlowGraphField oneFlows = curve.FlowFields[1], twoFlows = curve.FlowFields[2];
            PumpDefinitionHeadGraphField oneHeads = curve.HeadFields[1], twoHeads = curve.HeadFields[2];
            int points = 0;
            // Points run from 0 to NumberOfPoints inclusive.
            for (int i = 0; i <= curve.NumberOfPoints; i++)
            {
                // A NaN head on the single-pump curve marks a point that is skipped and not
                // counted.
                if (double.IsNaN(oneHeads.GetDoubleValue(i)))
                    continue;
                points++;
                // Heads and flows are compared to six decimal places.
                Assert.Equal(oneHeads.GetDoubleValue(i), twoHeads.GetDoubleValue(i), 6);
                Assert.Equal(2 * oneFlows.GetDoubleValue(i), twoFlows.GetDoubleValue(i), 6);
            }
            // More than half the points must carry a head, so a curve that is NaN almost
            // everywhere fails. With NumberOfPoints 10, integer division gives 5, so at least 6
            // valid points are needed.
            Assert.True(points > curve.NumberOfPoints / 2);
        }

        /// <summary>A three-point pump whose heads are the given shutoff head, 80 % and 40 % of it.</summary>
        private int NewPump(double shutoffHead)
        {
            // The new definition's id; its type is set to standard before its three points are
            // written.
            int definition = m_definitions.Add();
            ((IEditField)m_definitions.SupportElementField("PumpDefinitionType")).SetValue(definition, (int)PumpDefinitionTypeEnum.StandardType);
            // For 100 the points are 100 ft at shutoff, 80 ft at 2 cfs and 40 ft at 4 cfs; for 200
            // the heads are 200, 160 and 80 ft at the same flows.
            SetValue(definition, "ShutoffHead", UnitConversionManager.UnitIndex.Feet, shutoffHead);
            SetValue(definition, "DesignDischarge", UnitConversionManager.UnitIndex.CubicFeetPerSecond, 2.0);
            SetValue(definition, "DesignHead", UnitConversionManager.UnitIndex.Feet, 0.8 * shutoffHead);
            SetValue(definition, "MaxOperatingDischarge", UnitConversionManager.UnitIndex.CubicFeetPerSecond, 4.0);
            SetValue(definition, "MaxOperatingHead", UnitConversionManager.UnitIndex.Feet, 0.4 * shutoffHead);
            return definition;
        }

        [Fact]
        public void AnotherPumpDefinitionGivesThatDefinitionsHeadRange()
        {
            // Two definitions that differ only in head, with 100 and 200 ft at shutoff.
            int low = NewPump(100.0), high = NewPump(200.0);
            double minHead, maxHead, minFlow, maxFlow, expectedMaxHead;
            // A fresh parameters object on the high pump supplies the expected maximum head; its
            // other outputs are overwritten below.
            new CombinationPumpParameters(m_definitions, high, 1).GetPumpHeadFlowRange(out minHead, out expectedMaxHead, out minFlow, out maxFlow);

            CombinationPumpParameters parameters = new CombinationPumpParameters(m_definitions, low, 1);
            // The range is first computed for the low pump, then the id is switched to the high
            // one and the range is computed again.
            parameters.GetPumpHeadFlowRange(out minHead, out maxHead, out minFlow, out maxFlow);
            parameters.PumpDefinitionId = high;
            parameters.GetPumpHeadFlowRange(out minHead, out maxHead, out minFlow, out maxFlow);

            // The recomputed maximum head must equal the fresh object's to six places.
            Assert.Equal(expectedMaxHead, maxHead, 6);
        }

        [Fact]
        public void ACombinationCurveNeverComputedIsSavedAndReadBackWithNoCheckedList()
        {
            // A new combination curve has no checked list yet (its form shows every row active).
            CombinationPumpCurveManager saved = new CombinationPumpCurveManager();
            // One element added with no arguments and never given a checked list.
            saved.Add(new object[0]);

            StringWriter text = new StringWriter();
            using (XmlTextWriter writer = new XmlTextWriter(text))
            {
                // Write runs inside a wrapping root element, so the text forms a single XML
                // document.
                writer.WriteStartElement("CombinationPumpCurveManager");
                saved.Write(new XmlStorageWriteStream(null, writer));
                writer.WriteEndElement();
            }

            CombinationPumpCurveManager read = new CombinationPumpCurveManager();
            using (XmlTextReader reader = new XmlTextReader(new StringReader(text.ToString())))
            {
                // Moves the reader onto the wrapping root element before Read, which is passed the
                // reading manager's own version.
                reader.MoveToContent();
                read.Read(new XmlStorageReadStream(null, reader), read.Version);
            }

            Assert.Equal(1, read.Count);
            // After the round trip the checked list must be null, not an empty list.
            Assert.Null(((CombinationPumpCurveElement)read.Elements()[0]).CheckedCombinations);
        }

        [Fact]
        public void ACombinationOfNoPumpsComputesWithNoFlow()
        {
            // One combination whose only parameters entry has a count of zero pumps.
            Dictionary<int, IList<CombinationPumpParameters>> combinations = new Dictionary<int, IList<CombinationPumpParameters>>
            {
                { 1, new List<CombinationPumpParameters> { new CombinationPumpParameters(m_definitions, NewPump(100.0), 0) } },
            };
            CombinationPumpStationCurve curve = new CombinationPumpStationCurve(combinations) { SelectedCombinations = new[] { 1 } };

            string error;
            Assert.True(curve.Compute(false, out error), error);
            // The flow at the last point, index NumberOfPoints, must be exactly zero.
            Assert.Equal(0.0, curve.FlowFields[1].GetDoubleValue(curve.NumberOfPoints));
        }
    }
}
