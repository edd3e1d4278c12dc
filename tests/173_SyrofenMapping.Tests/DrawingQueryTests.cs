/*
 * Checks that a selection set filled by running a drawing query holds the elements the drawing
 * reported, each once. A fake feature manager stands in for the drawing and returns a fixed list.
 * A predefined query manager and a query set hand the query to it. The test then stores the result
 * in a selection set and reads it back.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Mapping.Tests
{
    public class DrawingQueryTests
    {
        [Fact]
        public void ASelectionSetMadeFromADrawingQueryHoldsTheElementsTheDrawingFound()
        {
            using (MappingModel model = new MappingModel())
            {
                int first = model.AddJunction(0, 0, 0, true);
                int second = model.AddJunction(10, 0, 0, true);
                // This third junction is never reported, so it must stay out of the set.
                model.AddJunction(20, 0, 0, true);

                // The drawing finds the two orphaned nodes (the second one twice, as two of its
                // checks report it).
                Fake<IFeatureManager> drawing = new Fake<IFeatureManager>()
                    .On("ExecuteDrawingQuery", args => new HmIDCollection(new[] { second, first, second }));
                // The manager sends query execution to the fake drawing passed here.
                DrawingQueryElementManager predefined = new DrawingQueryElementManager(QueryElementManagerType.Predefined, drawing.Object);
                predefined.Add(new object[] { QueryNodeType.DrawingQuery });
                DrawingQueryElement query = (DrawingQueryElement)predefined.ElementAt(0);
                query.Id = 0;
                query.DrawingQueryType = DrawingQueryType.OrphanedNodes;

                // A selection set added from a query: its query set runs the chosen queries.
                ISelectionSetManager selectionSets = model.DataSet.SelectionSetManager;
                int setID = selectionSets.Add();
                // Query managers are looked up by manager type, and only the predefined one is
                // registered.
                IHmIDToObjectDictionary managers = new HmIDToObjectHashtable(3);
                managers[QueryElementManagerType.Predefined] = predefined;
                QuerySetElement querySet = new QuerySetElement(managers);
                querySet.SelectionSetId = setID;
                querySet.QueryElements.Add(query);
                MappingApplication application = new MappingApplication(model, null);
                // The query set runs its queries against the host project and number formats. Any
                // message goes to a fake handler.
                HmIDCollection found = querySet.Execute(application.Project.Object, application.Formats, new Fake<IMessageHandler>().Object);
                ((IEditField)selectionSets.SelectionSetField("SelectionSetElementIDs")).SetValue(setID, found);

                // The query type reaches the drawing as the first argument of ExecuteDrawingQuery.
                Assert.Equal(DrawingQueryType.OrphanedNodes, (DrawingQueryType)drawing.LastCall("ExecuteDrawingQuery")[0]);
                HmIDCollection members = (HmIDCollection)selectionSets.SelectionSetField("SelectionSetElementIDs").GetValue(setID);
                // The drawing reported second, first, second; the set holds first, second, with
                // the repeated ID kept once.
                Assert.Equal(new[] { first, second }, members.ToArray());
            }
        }
    }
}
