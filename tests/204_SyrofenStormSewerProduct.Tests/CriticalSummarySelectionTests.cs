/*
 * Checks that OpenCriticalStormSummaryTableAction, when it stands as the table's selection-set
 * interaction, turns the conduit table's row ids into the rows' pipe ids before passing them to
 * the drawing. The summary holds one row, node 7 on pipe 40. The drawing is a mock whose add,
 * create and remove calls each record the ids they receive. The action's table and drawing
 * interaction are non-public properties, so they are set by reflection instead of by running the
 * open command.
 */
using System.Collections.Generic;
using Moq;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The critical storm summary table's selection set commands (OpenCriticalStormSummaryTableAction as the
    // table's ISelectionSetInteraction): the table's rows are handed to the drawing as the elements they stand
    // for, the conduits for the conduit table.
    public class CriticalSummarySelectionTests
    {
        [Fact]
        public void ConduitTableRowsSelectTheirConduits()
        {
            CriticalSummaryElementManager summary = new CriticalSummaryElementManager(RENDATIAAnalysisType.MaxRENDATIA, FlowAnalysisType.MaxFlow);
            // The row is added with 7 and given node 7 and pipe 40, so the ids the drawing
            // receives show which of these it was handed.
            CriticalSummaryElement row = (CriticalSummaryElement)summary.Add(7);
            row.NodeID = 7;
            row.PipeID = 40;
            Mock<IDomainProject> project = new Mock<IDomainProject> { DefaultValue = DefaultValue.Mock };
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            CriticalSummaryConduitTableEditorModel table = new CriticalSummaryConduitTableEditorModel("CriticalSummary", project.Object, summary, formats);

            // Each callback copies its ids to an array on receipt, so later changes to the
            // collection cannot alter what was recorded.
            List<int[]> handedOn = new List<int[]>();
            Mock<ISelectionSetInteraction> drawing = new Mock<ISelectionSetInteraction>();
            drawing.Setup(d => d.AddToDomainSelectionSet(It.IsAny<HmIDCollection>(), It.IsAny<IDomainProject>()))
                .Callback<HmIDCollection, IDomainProject>((ids, p) => handedOn.Add(ids.ToArray()));
            drawing.Setup(d => d.CreateDomainSelectionSet(It.IsAny<HmIDCollection>(), It.IsAny<IDomainProject>()))
                .Callback<HmIDCollection, IDomainProject>((ids, p) => handedOn.Add(ids.ToArray()));
            drawing.Setup(d => d.RemoveFromDomainSelectionSet(It.IsAny<HmIDCollection>(), It.IsAny<IDomainProject>()))
                .Callback<HmIDCollection, IDomainProject>((ids, p) => handedOn.Add(ids.ToArray()));

            // The action holds the table and the drawing's selection sets once its command has opened the table.
            OpenCriticalStormSummaryTableAction action = new OpenCriticalStormSummaryTableAction(new Mock<IQueryGraphicalApplicationState> { DefaultValue = DefaultValue.Mock }.Object);
            // Both properties are non-public instance properties, and GetProperty returns null if
            // either name changes.
            System.Reflection.BindingFlags instance = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(OpenCriticalStormSummaryTableAction).GetProperty("CriticalSummaryTable", instance).SetValue(action, table, null);
            typeof(OpenCriticalStormSummaryTableAction).GetProperty("SelectionSetInteraction", instance).SetValue(action, drawing.Object, null);

            // 0 is the table's id for its only row; it is neither the node id 7 nor the pipe id
            // 40.
            action.AddToDomainSelectionSet(new HmIDCollection(new[] { 0 }), project.Object);
            action.CreateDomainSelectionSet(new HmIDCollection(new[] { 0 }), project.Object);
            action.RemoveFromDomainSelectionSet(new HmIDCollection(new[] { 0 }), project.Object);

            // One array per call in call order (add, create, remove), each holding only pipe 40.
            Assert.Equal(new[] { new[] { 40 }, new[] { 40 }, new[] { 40 } }, handedOn);
        }
    }
}
