/*
 * Tests FieldLibrary's byte form of selection-set id lists and its round trip of a modeling
 * element field through a FieldDescriptor. InterfaceStub implements an interface through
 * RealProxy: every call reaches one handler that sees the call's method name and arguments and
 * returns its result. This lets the test answer just the calls FieldLibrary makes and assert which
 * ones they are.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.Tests
{
    public class FieldLibraryTests
    {
        [Fact]
        public void SelectionSetIDsRoundTripThroughTheBuffer()
        {
            var ids = new HmIDCollection();
            ids.Add(7);
            ids.Add(-1);
            ids.Add(123456789);

            byte[] buffer = FieldLibrary.SerializeSelectionSetIDs(ids);
            // Three ids in 12 bytes: four bytes per id and no header; the -1 coming back shows the
            // values are signed.
            Assert.Equal(12, buffer.Length);

            HmIDCollection back = FieldLibrary.DeserializeSelectionSetIDsBuffer(buffer);
            Assert.Equal(new[] { 7, -1, 123456789 }, new[] { back[0], back[1], back[2] });
            Assert.Equal(3, back.Count);
        }

        [Fact]
        public void PartialTrailingBytesAndNullBufferGiveOnlyWholeIDs()
        {
            var ids = new HmIDCollection();
            ids.Add(42);
            byte[] buffer = FieldLibrary.SerializeSelectionSetIDs(ids);
            // The three extra zero bytes are less than one id, so 7 bytes read back as a single
            // id.
            Array.Resize(ref buffer, buffer.Length + 3);

            HmIDCollection back = FieldLibrary.DeserializeSelectionSetIDsBuffer(buffer);
            Assert.Equal(1, back.Count);
            Assert.Equal(42, back[0]);
            // A null buffer gives an empty collection, not an exception.
            Assert.Equal(0, FieldLibrary.DeserializeSelectionSetIDsBuffer(null).Count);
        }

        [Fact]
        public void FieldDescriptorIsReadBackAndAMalformedElementTypeIDGivesZero()
        {
            var field = new ModelingElementFieldStub("Label", ModelingElementType.SelectionSet, 31);
            FieldDescriptor descriptor = FieldLibrary.GetPersistantDataForField(field);
            Assert.Equal(DomainFieldType.ModelingElementField, descriptor.DomainFieldType);
            Assert.Equal("SelectionSet", descriptor.Descriptor1);
            // Descriptor1 holds the enum name and Descriptor2 the element type id as decimal text.
            Assert.Equal("31", descriptor.Descriptor2);

            IDomainDataSet dataSet = DataSetAnsweringModelingElementField();
            var readBack = (IModelingElementField)FieldLibrary.GetFieldFromPersistantData(dataSet, descriptor);
            Assert.Equal(ModelingElementType.SelectionSet, readBack.SupportedModelingElementType);
            Assert.Equal(31, readBack.ElementTypeID);

            // "31x" does not parse as a number, so the element type id read back is 0 instead of
            // an exception.
            descriptor.Descriptor2 = "31x";
            readBack = (IModelingElementField)FieldLibrary.GetFieldFromPersistantData(dataSet, descriptor);
            Assert.Equal(0, readBack.ElementTypeID);
        }

        private static IDomainDataSet DataSetAnsweringModelingElementField()
        {
            IFieldManager fieldManager = InterfaceStub<IFieldManager>.Create(call =>
            {
                // FieldLibrary must ask the field manager for ModelingElementField, passing name,
                // type and element type id, which the stub hands straight to a new field.
                Assert.Equal("ModelingElementField", call.MethodName);
                return new ModelingElementFieldStub((string)call.Args[0], (ModelingElementType)call.Args[1], (int)call.Args[2]);
            });
            return InterfaceStub<IDomainDataSet>.Create(call =>
            {
                // A property getter reaches the proxy under its get_ method name.
                Assert.Equal("get_FieldManager", call.MethodName);
                return fieldManager;
            });
        }

        private sealed class ModelingElementFieldStub : IField, IModelingElementField
        {
            private readonly string m_name;
            private readonly ModelingElementType m_type;
            private readonly int m_elementTypeID;

            public ModelingElementFieldStub(string name, ModelingElementType type, int elementTypeID)
            {
                m_name = name;
                m_type = type;
                m_elementTypeID = elementTypeID;
            }

            /// <summary>
            /// Id and the value methods give fixed answers; only the name, type and element type id
            /// are read.
            /// </summary>
            public int Id => 1;
            public string Name => m_name;
            public string Label { get; set; }
            public string Notes { get; set; }
            public string Category { get; set; }
            public FieldDataType FieldDataType => FieldDataType.Text;
            public object GetValue(int id) => null;
            public IDictionary GetValues() => null;
            public IDictionary GetValues(HmIDCollection ids) => null;
            public ModelingElementType SupportedModelingElementType => m_type;
            public int ElementTypeID => m_elementTypeID;
        }
    }

    /// <summary>
    /// Answers every call on an interface of the domain through one handler.
    /// </summary>
    internal sealed class InterfaceStub<T> : RealProxy
    {
        private readonly Func<IMethodCallMessage, object> m_handler;

        private InterfaceStub(Func<IMethodCallMessage, object> handler) : base(typeof(T))
        {
            m_handler = handler;
        }

        public static T Create(Func<IMethodCallMessage, object> handler)
        {
            return (T)new InterfaceStub<T>(handler).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            // The handler's result is the return value; there are no out arguments, and the call
            // context is passed back with the call.
            return new ReturnMessage(m_handler(call), null, 0, call.LogicalCallContext, call);
        }
    }
}
