/*
 * Tests that DomainElementTypeDataBrokerBase, when an element type takes on a base type's scenario
 * records, inserts the parent alternative's record before the child's. Every collaborator is an
 * InterfaceStub from ChangeLogTests that dispatches on method names, and the stubbed connection
 * hands out the other stubs. The record stub keeps a list of the alternatives it has inserted and
 * throws if a child record comes before its parent's. TypeBroker exposes the protected
 * RefactorAddAlternativeRecords and overrides the two field-type methods with empty bodies.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Xunit;
using static Syrofen.Domain.DataObjects.Tests.ChangeLogTests;

namespace Syrofen.Domain.DataObjects.Tests
{
    public class DomainElementTypeDataBrokerTests
    {
        // An element type that starts to inherit from a base type gets the base's scenario records
        // for each of its elements: a child alternative is built from its parent's record, also
        // when the child was made before the parent (a lower ID).
        [Fact]
        public void RecordsFromTheBaseAreAddedParentAlternativeFirst()
        {
            // The child gets the lower ID (1 against 2), so a walk in plain ascending ID order
            // would reach the child before its parent.
            const int child = 1, parent = 2, element = 10;
            List<int> inserted = new List<int>();
            IAlternativeRecordDataBroker records = InterfaceStub<IAlternativeRecordDataBroker>.Create(call =>
            {
                // For calls with more than one argument, the second argument is taken as the
                // alternative ID; other calls use 0.
                int alternativeID = call.ArgCount > 1 ? (int)call.GetArg(1) : 0;
                switch (call.MethodName)
                {
                    // Reports an alternative as initialized once it is in the list, so the broker
                    // can see which records already exist.
                    case "IsRecordInitialized": return inserted.Contains(alternativeID);
                    case "InsertBaseRecord": inserted.Add(alternativeID); return null;
                    case "InsertChildRecord":
                        // A child record inserted before the parent's makes the test fail with
                        // this exception.
                        if (!inserted.Contains(parent))
                            throw new InvalidOperationException("The parent alternative has no record yet.");
                        inserted.Add(alternativeID);
                        return null;
                }
                return null;
            });
            // ElementIDs lists the parent, then the child. Any other call returns 2 (the parent)
            // when its first argument is the child, and 0 otherwise: the child's parent is 2 and
            // the parent has none.
            IAlternativeManagerDataBroker alternatives = InterfaceStub<IAlternativeManagerDataBroker>.Create(call =>
                call.MethodName == "ElementIDs" ? new HmIDCollection(new[] { parent, child })
                    : (int)call.GetArg(0) == child ? parent : 0);
            // One element (10) of the type and one data set (5) are all the broker finds.
            IDomainElementManagerDataBroker elements = InterfaceStub<IDomainElementManagerDataBroker>.Create(call => new HmIDCollection(new[] { element }));
            IDomainDataSetDataBroker dataSets = InterfaceStub<IDomainDataSetDataBroker>.Create(call => new HmIDCollection(new[] { 5 }));
            // Property getters reach the handler under their get_ names; the active data set type
            // is reported as 1.
            IDataConnection connection = InterfaceStub<IDataConnection>.Create(call =>
            {
                switch (call.MethodName)
                {
                    case "AlternativeRecordDataBroker": return records;
                    case "AlternativeManagerDataBroker": return alternatives;
                    case "DomainElementManagerDataBroker": return elements;
                    case "get_DomainDataSetDataBroker": return dataSets;
                    case "get_ActiveDataSetTypeID": return 1;
                }
                return null;
            });

            // The stubs ignore the element type ID 3 and the alternative type ID 4, so any values
            // would give the same result.
            new TypeBroker(connection).AddAlternativeRecords(3, 4);

            // The exact list also shows that each record is inserted once, parent first and child
            // second.
            Assert.Equal(new[] { parent, child }, inserted);
        }

        private sealed class TypeBroker : DomainElementTypeDataBrokerBase
        {
            public TypeBroker(IDataConnection connection) : base(connection) { }

            public void AddAlternativeRecords(int domainElementTypeID, int alternativeTypeID)
            {
                RefactorAddAlternativeRecords(domainElementTypeID, alternativeTypeID);
            }

            protected override void RefactorFieldTypesUp(HmIDCollection commonFieldTypeIDs, int elementTypeID, int parentElementTypeID, int alternativeTypeID) { }

            protected override void RefactorFieldTypesDown(HmIDCollection commonFieldTypeIDs, int elementTypeID, int parentElementTypeID, int alternativeTypeID) { }
        }
    }
}
