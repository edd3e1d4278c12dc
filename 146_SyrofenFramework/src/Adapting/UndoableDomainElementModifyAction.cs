/*
 * Records the field edits already made in an editor model for one element, so they can be undone
 * and redone as a single action. The constructor collects the field definitions marked Modified
 * and encodes their old and new values into two byte-array mementos. Each memento is a run of
 * records: a field name, a local flag, then a typed value written by SerializeValue. Undo and redo
 * replay a memento through ApplyMemento, which reads the records back with ReadValue and sets each
 * named field directly on the element. DoSucceeded reports the element and the attribute ids
 * gathered while the before memento was built.
 */
namespace Syrofen.Framework.Adapting
{
    using EditorModel;
    using Syrofen.Domain;
    using Framework.Support;
    using Framework.Application;
    using Syrofen.Support.Support;
    using Syrofen.Support.Library;
    using System;
    using System.Collections;
    using System.IO;
    using System.Diagnostics.CodeAnalysis;

    // a UndoableAction that can apply changes defined in a IElementEditorModel
    public class UndoableDomainElementModifyAction: UndoableDomainElementActionBase
    {
        /// <summary>
        /// Used only by Label, to find the element type name and the element's current label.
        /// </summary>
        private IModelingElementManager m_manager;
        private int m_elementid = -1;
        /// <summary>
        /// Kept so ApplyMemento can look fields up by name and DoActionBasic can end their edits.
        /// </summary>
        private IDomainElementEditorModel m_editormodel;
        private IMemento m_mementoAfter;
        private IMemento m_mementoBefore;
        /// <summary>
        /// Filled as a side effect of CreateBeforeMemento, one id per modified field, and sent out
        /// by DoSucceeded.
        /// </summary>
        private HmIDCollection m_attributeIds = new HmIDCollection();


        public UndoableDomainElementModifyAction(IDomainElementEditorModel aeditormodel, int aeditid, IModelingElementManager manager, DomainElementEventChannel channel, IDomainProject project):
            base(channel, project)
        {
            m_elementid = aeditid;
            m_editormodel = aeditormodel;
            m_manager = manager;

            // This must run here, while the editor model's field definitions still report
            // EditStatus.Modified and hold their OldValue and NewValue. Calling it after the edits
            // end would find nothing to record.
            CreateMementos(aeditormodel);
        }

        public override string Label
        {
            get
            {
                string typename = string.Empty;

                // The type name prefix is added only when the manager is also an
                // IDomainElementManager; otherwise it stays empty.
                if (m_manager as IDomainElementManager != null)
                    typename 
                        = ((IDomainElementManager)m_manager).DomainElementType().Label + " ";
                
                // The element's label is read at call time, so it reflects the current state. For
                // example, type label "Pipe", id 12 and label "P-1" give the argument "Pipe
                // 12:P-1".
                return TextManager.Current["editElement", (typename + m_elementid) + ":" +
                                                          m_manager.Element(m_elementid).Label];
            }
        }

        protected override void DoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Applying changes to: " + m_elementid.ToString());
            // its already applied in the editormodel
            // all we do here is keep the veil on edits to the
            // field definitions until we know that the action has been executed
            // we cannot hand the veil off the the undoableaction because UndoableActionBase
            // instances could be aggregated such that some succede, and some fail.

            foreach (IFieldDefinition fdef in m_editormodel.FieldDefinitions)
            {
                // Field definitions that are not IEditFieldDefinition have no edit to end and are
                // skipped.
                if (fdef is IEditFieldDefinition)
                {
                    ((IEditFieldDefinition)fdef).EndEdit();
                }
            }
        }

        protected override void DoActionComplete()
        {
            base.DoActionComplete();
        }

        protected override void DoActionStart()
        {
            base.DoActionStart();
        }

        protected override void DoSucceeded()
        {
            HmIDCollection ids = new HmIDCollection(1);
            ids.Add(m_elementid);

            // The attribute ids are the ones collected for the modified fields, so listeners learn
            // which attributes changed as well as which element.
            NotifyElementsModified(m_editormodel.ElementTypeID, ids, m_attributeIds, Project);
            base.DoSucceeded();
        }

        /// <summary>
        /// Virtual so that subclasses can change how the change is announced; the base form passes
        /// everything straight to the event channel.
        /// </summary>
        protected virtual void NotifyElementsModified(int elementTypeID, HmIDCollection elementids, HmIDCollection attributeIds, IDomainProject project)
        {
            DomainElementEventChannel.NotifyElementsModified(elementTypeID, elementids, attributeIds, project);
        }

        protected override void RedoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Redo changes to " + m_elementid.ToString());
            // The after memento holds either the new value of every modified field, or only the
            // data-inheritance field set to inherited.
            this.ApplyMemento(m_mementoAfter);
        }

        protected override void UndoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Undo changes to " + m_elementid.ToString());
            // The before memento restores each modified field's old value together with its local
            // flag.
            this.ApplyMemento(this.m_mementoBefore);
        }

        protected virtual void SerializeValue(BinaryWriter awriter, FieldDataType adatatype, object avalue)
        {
            awriter.Write((int)adatatype);
            switch (adatatype)
            {
                case FieldDataType.Boolean:
                    // A null boolean is stored as false.
                    bool booleanvalue = avalue != null && (bool)avalue;
                    awriter.Write(booleanvalue);
                    break;
                case FieldDataType.Integer:
                case FieldDataType.Enumerated:
                    // A null becomes 0; any other value must be a boxed int, or the unboxing cast
                    // throws.
                    int intvalue = avalue == null ? 0 : (int)avalue;
                    awriter.Write(intvalue);
                    break;
                case FieldDataType.Referenced:
                    // As the global edit's undo does: a null reference is kept as -1.
                    awriter.Write(avalue == null || avalue == DBNull.Value ? -1 : (int)avalue);
                    break;
                case FieldDataType.NullableInteger:
                    // Null is written as -1 and DBNull.Value as -2, so a real value of -1 or -2
                    // also reads back as null or DBNull.Value.
                    if (avalue == null || avalue == DBNull.Value)
                    {
                        if (avalue == null)
                        {
                            awriter.Write(-1);
                        }
                        else
                        {
                            awriter.Write(-2);
                        }
                    }
                    else
                    {
                        awriter.Write((int)avalue);
                    }

                    break;
                case FieldDataType.Text:
                case FieldDataType.LongText:
                    // Any non-null value is stored through ToString; null is stored as an empty
                    // string.
                    string stringvalue = avalue == null ? "" : avalue.ToString();
                    awriter.Write(stringvalue);
                    break;
                case FieldDataType.Real:
                    // A null becomes 0.0; any other value must be a boxed double.
                    double doublevalue = avalue == null ? 0 : (double)avalue;
                    awriter.Write(doublevalue);
                    break;
                case FieldDataType.DateTime:
                    // A null date is stored as the current time, so undo or redo will write that
                    // moment instead of a null.
                    DateTime datevalue = (avalue != null ? (DateTime)avalue : DateTime.Now);
                    TimeSpan span = datevalue.Subtract(DateTime.MinValue);
                    // The date is saved as a double count of milliseconds since DateTime.MinValue,
                    // and ReadValue adds that count back to DateTime.MinValue.
                    awriter.Write(span.TotalMilliseconds);
                    break;
                // A collection value that matches none of these types writes zero counts, so
                // ReadCollection reads it back as an empty list.
                case FieldDataType.Collection:
                    // avalue == CollectionElementTableEditorModelBase?
                    if (avalue is CollectionElementTableEditorModelBase)
                    {
                        ICollectionFieldListManager manager
                            = ((CollectionElementTableEditorModelBase) avalue).CollectionFieldListManager;
                        // Once the collection payload is written, the break leaves the switch so
                        // the zero counts below are not written.
                        SerializeCollection(awriter, manager);
                        break;
                    }
                    // avalue == HmIDCollectionReadOnlyTableEditorModelBase?
                    if (avalue is HmIDCollectionReadOnlyTableEditorModelBase)
                    {
                        HmIDCollection collection
                            = ((HmIDCollectionReadOnlyTableEditorModelBase) avalue).HmIDCollection;
                        SerializeCollection(awriter, collection);
                        break;
                    }
                    // avalue == ICollectionFieldListManager?
                    if (avalue is ICollectionFieldListManager)
                    {
                        SerializeCollection(awriter, (ICollectionFieldListManager)avalue);
                        break;
                    }
                    awriter.Write(0);
                    awriter.Write(0);
                    break;
                default:
                    // Any other type code throws, which stops the memento from being built in the
                    // constructor.
                    throw new InvalidOperationException("Unexpected FieldDataType");
            }

        }

        /// <summary>
        /// Mirrors SerializeValue: it reads the int type code first, then the payload for that
        /// type.
        /// </summary>
        protected virtual object ReadValue(BinaryReader areader)
        {
            FieldDataType datatype = (FieldDataType)areader.ReadInt32();
            object retval = null;
            switch (datatype)
            {
                    // no need for -1, -2 val -- it's all ints today
                case FieldDataType.Boolean: retval = areader.ReadBoolean(); break;

                // no need for -1, -2 val -- it's all ints today
                case FieldDataType.Integer:
                case FieldDataType.Enumerated: retval = areader.ReadInt32(); break;
                case FieldDataType.Referenced:
                    retval = areader.ReadInt32();
                    // A stored -1 comes back as null, so a DBNull.Value reference from
                    // SerializeValue is restored as null, not as DBNull.
                    if ((int)retval == -1)
                    {
                        retval = null;
                    }
                    break;
                case FieldDataType.NullableInteger: 
                    retval = areader.ReadInt32();
                    // Reverses the NullableInteger encoding: -1 becomes null, -2 becomes
                    // DBNull.Value, and any other int is returned as is.
                    if((int)retval == -1)
                    {
                        retval = null;
                        
                    }
                    else if((int)retval == -2)
                    {
                        retval = DBNull.Value;
                    }
                    break;
                case FieldDataType.LongText:
                case FieldDataType.Text: retval = areader.ReadString(); break;
                case FieldDataType.Real: retval = areader.ReadDouble(); break;
                case FieldDataType.DateTime: 
                    // For example, a stored 86400000.0 gives DateTime.MinValue plus one day.
                    TimeSpan span = TimeSpan.FromMilliseconds(areader.ReadDouble());
                    DateTime minDateTime = DateTime.MinValue;
                    retval = minDateTime.Add(span); 
                    break;
                case FieldDataType.Collection:
                    // The result is a flat ArrayList of the stored values, not the editor-model or
                    // manager object that was serialized.
                    retval = ReadCollection(areader);
                    break;
                default: throw new InvalidOperationException("Unexpected FieldDataType");

            }

            return retval;
        }

        /// <summary>
        /// Lets subclasses read the attribute ids gathered for the notification.
        /// </summary>
        protected HmIDCollection AttributeIds
        {
            get
            {
                return m_attributeIds;
            }
        }

        protected int ElementId
        {
            get
            {
                return m_elementid;
            }
        }

        /// <summary>
        /// Reads records until the stream ends. Each record is a name, a local flag and a value,
        /// and is pushed into the element through SetValueInternal, which bypasses the normal edit
        /// path. An empty memento, from a build with no modified fields, changes nothing.
        /// </summary>
        private void ApplyMemento(IMemento amemento)
        {
            MemoryStream memorystream = new MemoryStream((byte[])amemento.State);
            BinaryReader areader = new BinaryReader(memorystream);
            areader.BaseStream.Seek(0, SeekOrigin.Begin);

            while (areader.BaseStream.Position < areader.BaseStream.Length)
            {
                string fielddefinitionname = areader.ReadString();
                bool localvalue = areader.ReadBoolean();
                object fielddefinitionvalue = this.ReadValue(areader);

                // The field is found by the name stored in the record, so the editor model must
                // still have a field definition with that name, and it must implement
                // IFieldDefinitionInternal.
                IFieldDefinition fdef = m_editormodel.FieldDefinitionNamed(fielddefinitionname);
                ((IFieldDefinitionInternal)fdef).SetValueInternal(m_elementid,
                                                                                        localvalue,
                                                                                        fielddefinitionvalue);
            }
        }

        
        /// <summary>
        /// The before memento is built first because it also fills m_attributeIds. Both mementos
        /// use the same array, so their records follow the same field order.
        /// </summary>
        private void CreateMementos(IElementEditorModel aeditormodel)
        {

            IEditFieldDefinition[] fdefs
                = GetModifiedFieldDefinitions(aeditormodel);

            m_mementoBefore = CreateBeforeMemento(fdefs);
            m_mementoAfter = CreateAfterMemento(fdefs);
        }

        /// <summary>
        /// When the edit switches a data-inheritance field to not local, only that field is
        /// recorded, with local false and value false. This turns the record back to inherited
        /// without writing the other field values. In any other case, every modified field is
        /// written with local true and its NewValue.
        /// </summary>
        private IMemento CreateAfterMemento(IEditFieldDefinition[] afdefs)
        {
            DefaultMemento memento = new DefaultMemento();
            MemoryStream memorystream = new MemoryStream();
            BinaryWriter awriter = new BinaryWriter(memorystream);

            DataInheritanceFieldDefinition datainheritancefielddefinition
                = GetDataInheritanceFieldDefinition(afdefs);

            if (datainheritancefielddefinition != null &&
                this.IsMakingAlternativeRecordInherited(datainheritancefielddefinition))
            {
                awriter.Write(datainheritancefielddefinition.Name);
                awriter.Write(false);
                this.SerializeValue(awriter, datainheritancefielddefinition.FieldDataType, false);
            }
            else
            {
                for (int i = 0; i < afdefs.Length; i++)
                {
                    awriter.Write(((IFieldDefinition)afdefs[i]).Name);
                    awriter.Write(true);
                    SerializeValue(awriter,
                                   ((IFieldDefinition) afdefs[i]).FieldDataType,
                                   afdefs[i].NewValue);
                }
            }

            // Closing the writer flushes it into the memory stream, and ToArray can still copy the
            // bytes after the stream has been closed.
            awriter.Close();
            memento.State = memorystream.ToArray();

            return memento;
        }

        private bool IsMakingAlternativeRecordInherited(DataInheritanceFieldDefinition islocalfdef)
        {
            // NewValue must be a boxed bool here, or the cast throws. The method returns true when
            // the new local flag is false.
            bool newLocalValue = (bool) ((IEditFieldDefinition)islocalfdef).NewValue;

            return ! newLocalValue;
        }

        /// <summary>
        /// Returns the first DataInheritanceFieldDefinition in the array, or null when there is
        /// none.
        /// </summary>
        private DataInheritanceFieldDefinition GetDataInheritanceFieldDefinition(IEditFieldDefinition[] afdefs)
        {
            for (int i = 0; i < afdefs.Length; i++)
            {
                if (afdefs[i] as DataInheritanceFieldDefinition != null) 
                    return (DataInheritanceFieldDefinition) afdefs[i];
            }

            return null;
        }

        /// <summary>
        /// Besides writing one record per field, this adds each field's attribute id, which
        /// DoSucceeded later uses.
        /// </summary>
        private IMemento CreateBeforeMemento(IEditFieldDefinition[] afdefs)
        {
            // get new memento in which to store Before state
            DefaultMemento memento = new DefaultMemento();
            MemoryStream memorystream = new MemoryStream();
            BinaryWriter awriter = new BinaryWriter(memorystream);

            // store state
            for (int i = 0; i < afdefs.Length; i++)
            {
                // Every modified field must be a DomainFieldDefinition, or this cast throws
                // InvalidCastException inside the constructor.
                m_attributeIds.Add(((DomainFieldDefinition)afdefs[i]).AttributeId);

                awriter.Write(((IFieldDefinition)afdefs[i]).Name);

                // NOTE: assuming the OldValue == null just means the value isn't local!

                // there is some evidence suggesting that when two alternative records mimic each other in their
                // data, that oldvalue could == null even though it is local
                // therefore, it's really important to do the local check before we do the null value check.
                bool localvalue = true;
                // Fields that are not alternative-record fields are always recorded as local.
                if (afdefs[i] is IDomainAlternativeRecordFieldDefinition)
                    localvalue = ((IDomainAlternativeRecordFieldDefinition)afdefs[i]).GetIsLocal(this.m_elementid);
                
                object oldvalue = afdefs[i].OldValue;
                // A null old value falls back to the field's default, so undo writes the default
                // instead of a null.
                if (oldvalue == null)
                    oldvalue = ((IFieldDefinition)afdefs[i]).DefaultValue;
            
                awriter.Write(localvalue);

                SerializeValue(awriter,
                               ((IFieldDefinition) afdefs[i]).FieldDataType,
                               oldvalue);
            }


            // without doing this the memstream will reallocate 16K every time we perform the next UndoActionBasic 
            // call 
            awriter.Close();

            memento.State = memorystream.ToArray();

            return memento;
        }

        /// <summary>
        /// Keeps only the IEditFieldDefinition entries whose EditStatus is Modified, in the editor
        /// model's order. Unchanged fields are left out of both mementos.
        /// </summary>
        private IEditFieldDefinition[] GetModifiedFieldDefinitions(
            IElementEditorModel aeditormodel)
        {
            IList fieldDefinitions = aeditormodel.FieldDefinitions;
            ArrayList fdefmodified = new ArrayList();

            for (int i = 0; i < fieldDefinitions.Count; i++)
            {
                object currentObj = fieldDefinitions[i];

                if (currentObj as IEditFieldDefinition != null && ((IEditFieldDefinition)currentObj).EditStatus == EditStatus.Modified)
                    fdefmodified.Add(currentObj);
                   
            }

            IEditFieldDefinition[] afdefs
                = (IEditFieldDefinition[])fdefmodified.ToArray(typeof(IEditFieldDefinition));
            return afdefs;
        }

        /// <summary>
        /// Writes the field count, then the element count, then every value in field-major order.
        /// For example, 2 fields and 3 elements give 6 values: field 0 for elements 0 to 2, then
        /// field 1 for elements 0 to 2.
        /// </summary>
        private void SerializeCollection(BinaryWriter awriter, ICollectionFieldListManager aicflm)
        {
            // write numFields
            FieldCollection fields = aicflm.SupportedFields();
            awriter.Write(fields.Count);

            // write numElements
            awriter.Write(aicflm.Count);

            // When either count is zero, no values follow; ReadCollection checks the same
            // condition and returns an empty list.
            if (fields.Count == 0 || aicflm.Count == 0) 
                return;

            // write elements
            // LOOP through Fields then through elements since many
            // values will repeat themselves in the serialized stream
            for(int i=0; i<fields.Count; ++i)
            {
                for(int j=0; j<aicflm.Count; ++j)
                {
                    object val = fields[i].GetValue(j);
                    // Nulls are replaced by defaults before serializing, so SerializeValue never
                    // has to handle a null item.
                    SetDefault(fields[i].FieldDataType, ref val);
                    SerializeValue(awriter, fields[i].FieldDataType, val);
                }
            }
        }

        /// <summary>
        /// An id list is written as one integer field, so it has the same layout ReadCollection
        /// expects from the field-list overload.
        /// </summary>
        private void SerializeCollection(BinaryWriter awriter, HmIDCollection acollection)
        {
            // make a field collection of a single integer
            // This will be the GISID attribute of the current element

            // write the single field that we've got (Id) numFields = 1
            awriter.Write(1);

            // write numElements
            awriter.Write(acollection.Count);

            if (acollection.Count == 0) return;

            // write elements
            for(int j=0; j<acollection.Count; ++j)
            {
                SerializeValue(awriter, FieldDataType.Integer, acollection[j]);
            }
        }

        /// <summary>
        /// Returns numFields times numValues values in one flat list, in the same field-major order
        /// they were written. The grouping by field is not kept in the result.
        /// </summary>
        private object ReadCollection(BinaryReader areader)
        {
            ArrayList fieldvalues = new ArrayList();

            int numFields = areader.ReadInt32();
            int numValues = areader.ReadInt32();
            // This matches the early return in both SerializeCollection overloads, so the reader
            // does not try to read values that were never written.
            if ((numFields == 0) || (numValues == 0)) return new ArrayList();

            for(int i=0; i < numFields; ++i)
            {
                for (int j=0; j<numValues; j++)
                {
                    fieldvalues.Add(ReadValue(areader));
                }
            }

            return fieldvalues;
        }

        /// <summary>
        /// Replaces a null or DBNull item with a default for its type. NullableInteger is the one
        /// exception: it is left as is, so SerializeValue can write -1 or -2 for it.
        /// </summary>
        void SetDefault(FieldDataType afieldDataType, ref object avalue)
        {
            if (avalue == DBNull.Value || avalue == null)
            {
                if(afieldDataType != FieldDataType.NullableInteger)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "SerializeCollection", "Null values in collection!");
                }

                switch (afieldDataType)
                {
                    case FieldDataType.NullableInteger:
                        break;
                    case FieldDataType.Boolean:
                        avalue = false;
                        break;
                    case FieldDataType.Integer:
                    case FieldDataType.Enumerated:
                        avalue = 0;
                        break;
                    case FieldDataType.LongText:
                    case FieldDataType.Text:
                        avalue = string.Empty;
                        break;
                    case FieldDataType.Real:
                        avalue = 0d;
                        break;
                    case FieldDataType.DateTime:
                        avalue = DateTime.Now;
                        break;
                    default:
                        // A null item of any type not listed here, such as Referenced or
                        // Collection, throws and stops the memento from being built.
                        throw new InvalidOperationException("Unexpected FieldDataType");
                }
            }
        }
    }
}
