/*
 * Records a bulk edit of one field across many elements as an undoable action. The constructor
 * serializes two byte-array mementos. The before memento holds the element IDs plus each element's
 * old value and local flag, and the after memento holds the same IDs plus the field name,
 * operation and new value. Do applies the operation through the field definition's SetValues, Redo
 * recomputes each element from its current value using only the after memento's ID list, and Undo
 * replays the before memento's values. DoSucceeded then raises one modified notification for those
 * IDs and the affected attribute IDs.
 */
namespace Syrofen.Framework.Adapting
{
    using System;
    using System.Collections;
    using System.IO;

    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Application;
    using Framework.Support;

    /// <summary>
    /// Both mementos are plain byte streams with no type marker of their own, so the layouts
    /// written by SerializeValue and read by ReadValue and ApplyMemento must stay in step.
    /// </summary>
    public class UndoableGlobalEditAction : UndoableDomainElementActionBase
    {
        /// <summary>
        /// Holds the ID count, the IDs, the field name, the operation and the new value;
        /// RedoActionBasic reads only the ID list from it.
        /// </summary>
        private IMemento mementoAfter;

        /// <summary>
        /// Holds the ID count, the IDs, then one isLocal/type/value record per ID in the same
        /// order; ApplyMemento depends on that order to pair each value with its ID.
        /// </summary>
        private IMemento mementoBefore;

        private IDomainFieldDefinition fieldDefinition;

        private SetValuesOperation operation;

        private object newValue;

        private IDomainElementEditorModel domainEditorModel;

        /// <summary>
        /// Selected element IDs as passed in; null or empty means every element of the editor
        /// model, which is resolved when the mementos are built.
        /// </summary>
        private HmIDCollection ids;

        public UndoableGlobalEditAction(IDomainElementEditorModel domainEditorModel,
                                        IDomainFieldDefinition fieldDefinition,
                                        SetValuesOperation operation,
                                        object newValue,
                                        DomainElementEventChannel domainEventChannel,
                                        IDomainProject project,
                                        HmIDCollection IDs
            )
            : base(domainEventChannel, project)
        {
            this.fieldDefinition = fieldDefinition;
            this.operation = operation;
            this.newValue = newValue;

            this.domainEditorModel = domainEditorModel;
            this.ids = IDs;

            // Built here, before any Do call, so the before memento captures the values that Undo
            // must restore.
            this.CreateMementos(domainEditorModel, fieldDefinition, operation, newValue, IDs);
        }

        #region IUndoableAction Specific Methods

        public override string Label
        {
            get
            {
                // Localized label looked up by key from the current TextManager.
                return TextManager.Current["globalEdit"];
            }
        }

        #endregion IUndoableAction Specific Methods

        #region Base class abstract methods

        protected override void DoActionBasic()
        {
            // Applies the edit to the field in one call; unlike Redo, the new value is passed as
            // given, with no unit conversion here.
            this.DomainFieldDefinition.SetValues(this.Operation, this.NewValue);
        }

        protected override void RedoActionBasic()
        {
            // Only the leading ID list of the after memento is read; the operand comes from
            // NewValue, not from the bytes stored after the IDs.
            MemoryStream stream = new MemoryStream((byte[])mementoAfter.State);
            BinaryReader reader = new BinaryReader(stream);

            reader.BaseStream.Seek(0, SeekOrigin.Begin);
            object value = this.NewValue;
            // For a unitized field the value is passed through StorageUnit.ConvertFrom with the
            // DisplayUnit before it is combined, so NewValue must be a double here or the cast
            // throws.
            if (this.DomainFieldDefinition is UnitizedDomainFieldDefinition)
            {
                UnitizedDomainFieldDefinition unitizedDomainFieldDefinition = (UnitizedDomainFieldDefinition)fieldDefinition;
                value = unitizedDomainFieldDefinition.StorageUnit.ConvertFrom((double)value, unitizedDomainFieldDefinition.DisplayUnit);
            }
            HmIDCollection elementIds = ReadElementIDs(reader);

            for (int i = 0; i < elementIds.Count; ++i)
            {
                int id = elementIds[i];
                object operand = value;
                object elementOldValue = ((IFieldDefinitionInternal)this.DomainFieldDefinition).GetValueInternal(id);
                // A non-double current value becomes NaN, so the arithmetic operations yield NaN
                // for that element. For example, Add with an old value of 5.0 and an operand of
                // 2.5 writes 7.5, but Add on a non-double old value writes NaN.
                double dElementOldValue = (elementOldValue is double) ? (double)elementOldValue : double.NaN; //convert from object

                switch (this.Operation)
                {
                    case SetValuesOperation.Add:
                        operand = dElementOldValue + (double)operand;
                        break;
                    case SetValuesOperation.Divide:
                        operand = dElementOldValue / (double)operand;
                        break;
                    case SetValuesOperation.Multiply:
                        operand = dElementOldValue * (double)operand;
                        break;
                    // Set writes the operand unchanged, and it is the only case that does not cast
                    // the operand to double.
                    case SetValuesOperation.Set:
                        break;
                    case SetValuesOperation.Subtract:
                        operand = dElementOldValue - (double)operand;
                        break;
                    default:
                        // Any other operation value throws, and elements earlier in the list have
                        // already been written by then.
                        throw new IndexOutOfRangeException();
                }
                ((IFieldDefinitionInternal)this.DomainFieldDefinition).SetValueInternal(id, true, operand);
            }
        }

        protected override void UndoActionBasic()
        {
            // Restores each element's old value and local flag from the before memento.
            this.ApplyMemento(this.mementoBefore);
        }

        protected override void DoSucceeded()
        {
            // The IDs are read from the before memento, which stores the resolved list, so an
            // empty selection still notifies every element it covered.
            MemoryStream stream = new MemoryStream((byte[])mementoBefore.State);
            BinaryReader reader = new BinaryReader(stream);
            reader.BaseStream.Seek(0, SeekOrigin.Begin);

            HmIDCollection ids = ReadElementIDs(reader);
            this.DomainElementEventChannel.NotifyElementsModified(
                this.DomainElementEditorModel.ElementTypeID,
                ids,
                GetAffectedAttributeIds(),
                this.Project);

            base.DoSucceeded();
        }

        #endregion Base class abstract methods

        /// <summary>
        /// Returns the attribute IDs to report as modified. When switching records from local to
        /// inherited, these are the IDs of every table column whose field definition is both an
        /// alternative-record edit field and a DomainFieldDefinition; otherwise the collection
        /// holds only this field's attribute ID.
        /// </summary>
        private HmIDCollection GetAffectedAttributeIds()
        {
            if (this.IsMakingLocalAlternativeRecordsInherited())
            {
                ITableEditorModel model = this.domainEditorModel as ITableEditorModel;
                // Capacity is the column count, but only columns that pass both type checks are
                // added.
                HmIDCollection newAttributeIds = new HmIDCollection(model.ColumnDefinitions.Count);
                foreach (ColumnDefinition columnDefinition in model.ColumnDefinitions)
                {
                    if (columnDefinition.FieldDefinition is IDomainAlternativeRecordEditFieldDefinition
                        && columnDefinition.FieldDefinition is DomainFieldDefinition)
                    {
                        newAttributeIds.Add(
                            ((DomainFieldDefinition)columnDefinition.FieldDefinition).AttributeId);
                    }
                }

                return newAttributeIds;
            }

            return new HmIDCollection(new int[] { this.DomainFieldDefinition.AttributeId });
        }

        /// <summary>
        /// True only when the field is a DataInheritanceFieldDefinition, the editor model is an
        /// ITableEditorModel and NewValue is the boolean false; a non-bool NewValue gives false.
        /// </summary>
        private bool IsMakingLocalAlternativeRecordsInherited()
        {
            return (this.DomainFieldDefinition is DataInheritanceFieldDefinition)
                    && (this.domainEditorModel is ITableEditorModel)
                    && (this.NewValue is bool)
                    && !(bool)this.NewValue;
        }

        /// <summary>
        /// Serializes the ID list, followed by one record per ID holding isLocal, the field's data
        /// type and the current value, in the order of the ID list.
        /// </summary>
        private IMemento CreateBeforeMemento(IDomainElementEditorModel domainEditorModel, IDomainFieldDefinition fieldDefinition, HmIDCollection selectedIDs)
        {
            DefaultMemento result = new DefaultMemento();
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // A null or empty selection is replaced by every element of the editor model, in model
            // order. The count is written first so that ReadElementIDs knows how many IDs follow.
            if ((selectedIDs == null) || (selectedIDs.Count == 0))
            {
                writer.Write(domainEditorModel.Count);
                selectedIDs = new HmIDCollection(domainEditorModel.Count);
                for (int i = 0; i < domainEditorModel.Count; ++i)
                {
                    int id = domainEditorModel.ElementIdAt(i);
                    writer.Write(id);
                    selectedIDs.Add(id);
                }
            }
            else
            {
                writer.Write(selectedIDs.Count);

                for (int j = 0; j < selectedIDs.Count; ++j)
                {
                    writer.Write(selectedIDs[j]);
                }
            }

            IDictionary values;
            // A DomainFieldDefinition fetches values for just the selected IDs; other definitions
            // return their whole value dictionary keyed by ID.
            if (fieldDefinition is DomainFieldDefinition)
            {
                values = ((DomainFieldDefinition)fieldDefinition).GetValues(selectedIDs);
            }
            else
            {
                values = fieldDefinition.GetValues();
            }

            for (int i = 0; i < selectedIDs.Count; ++i)
            {
                int id = selectedIDs[i];
                // Defaults to true for fields without alternative records.
                bool isLocal = true;
                if (fieldDefinition is IDomainAlternativeRecordFieldDefinition)
                {
                    isLocal = ((IDomainAlternativeRecordFieldDefinition)fieldDefinition).GetIsLocal(id);
                }
                object oldvalue;

                // IDs missing from the dictionary fall back to the field's DefaultValue.
                if (values.Contains(id))
                {
                    oldvalue = values[id];
                    // an emptyalternative record strongly type table might return the inheriant value
                    oldvalue = this.GetDefaultValue(oldvalue, fieldDefinition, id);
                }
                else
                {
                    oldvalue = fieldDefinition.DefaultValue;
                }

                // Record format: bool isLocal, int data type, then the typed payload.
                this.SerializeValue(writer, fieldDefinition.FieldDataType, oldvalue, isLocal);
            }
            writer.Close();
            // ToArray still returns the written bytes after Close on a MemoryStream.
            result.State = stream.ToArray();
            return result;
        }

        /// <summary>
        /// Returns the field's DefaultValue when the stored value's runtime type does not match the
        /// field data type, and the value itself otherwise. For example, a Real field holding
        /// DBNull yields DefaultValue. Unlisted data types, such as Referenced, pass through
        /// unchanged.
        /// </summary>
        private object GetDefaultValue(object oldvalue, IDomainFieldDefinition fieldDefinition, int id)
        {
            switch (fieldDefinition.FieldDataType)
            {
                case FieldDataType.Boolean:
                    if (!(oldvalue is bool))
                    {
                        return fieldDefinition.DefaultValue;
                    }
                    break;
                case FieldDataType.DateTime:
                    if (!(oldvalue is DateTime))
                    {
                        return fieldDefinition.DefaultValue;
                    }
                    break;
                case FieldDataType.Enumerated:
                case FieldDataType.Integer:
                    if (!(oldvalue is int))
                    {
                        return fieldDefinition.DefaultValue;
                    }
                    break;
                case FieldDataType.Password:
                case FieldDataType.Text:
                    if (!(oldvalue is string))
                    {
                        return fieldDefinition.DefaultValue;
                    }
                    break;
                case FieldDataType.Real:
                    if (!(oldvalue is double))
                    {
                        return fieldDefinition.DefaultValue;
                    }
                    break;
            }
            return oldvalue;
        }


        /// <summary>
        /// Writes the same ID list as the before memento, then the field name, then the operation
        /// as an Integer record, then the new value as a record of the field's data type.
        /// </summary>
        private IMemento CreateAfterMemento(IDomainElementEditorModel domainEditorModel, IDomainFieldDefinition fieldDefinition, SetValuesOperation operation, object newValue, HmIDCollection selectedIDs)
        {
            DefaultMemento result = new DefaultMemento();
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // Uses the same empty-selection rule as CreateBeforeMemento, so both mementos list the
            // same IDs in the same order.
            if ((selectedIDs == null) || (selectedIDs.Count == 0))
            {
                writer.Write(domainEditorModel.Count);
                selectedIDs = new HmIDCollection(domainEditorModel.Count);
                for (int i = 0; i < domainEditorModel.Count; ++i)
                {
                    int id = domainEditorModel.ElementIdAt(i);
                    writer.Write(id);
                    selectedIDs.Add(id);
                }
            }
            else
            {
                writer.Write(selectedIDs.Count);

                for (int j = 0; j < selectedIDs.Count; ++j)
                {
                    writer.Write(selectedIDs[j]);
                }
            }

            // Unitized display conversion, if needed due to global edit, 
            // instead of the fieldDatasource
            if (this.DomainFieldDefinition is UnitizedDomainFieldDefinition)
            {
                UnitizedDomainFieldDefinition unitizedDomainFieldDefinition = (UnitizedDomainFieldDefinition)this.DomainFieldDefinition;
                // The conversion needs a double newValue for unitized fields; any other type
                // throws InvalidCastException here.
                newValue = unitizedDomainFieldDefinition.StorageUnit.ConvertFrom((double)newValue, unitizedDomainFieldDefinition.DisplayUnit);
            }
            writer.Write(fieldDefinition.Name);
            // The operation is written as an Integer record, so it must unbox as int inside
            // SerializeValue.
            SerializeValue(writer, FieldDataType.Integer, operation, true);
            SerializeValue(writer, fieldDefinition.FieldDataType, newValue, true);
            writer.Close();
            result.State = stream.ToArray();

            return result;
        }

        /// <summary>
        /// The before memento is built first; each call derives its ID list on its own from the
        /// same arguments.
        /// </summary>
        private void CreateMementos(IDomainElementEditorModel domainEditorModel, IDomainFieldDefinition fieldDefinition, SetValuesOperation operation, object newValue, HmIDCollection ids)
        {
            // Create both before and after states.
            this.mementoBefore = this.CreateBeforeMemento(domainEditorModel, fieldDefinition, ids);
            this.mementoAfter = this.CreateAfterMemento(domainEditorModel, fieldDefinition, operation, newValue, ids);
        }

        /// <summary>
        /// Reads the int data type tag and then the matching payload; the caller must already have
        /// consumed the isLocal flag written before the tag.
        /// </summary>
        protected virtual object ReadValue(BinaryReader areader)
        {
            FieldDataType fdt = (FieldDataType)areader.ReadInt32();
            object value;
            switch (fdt)
            {
                case FieldDataType.Boolean:
                    value = areader.ReadBoolean();
                    break;
                case FieldDataType.Integer:
                case FieldDataType.Enumerated:
                    value = areader.ReadInt32();
                    break;
                case FieldDataType.Referenced:
                    value = areader.ReadInt32();
                    // -1 is the marker SerializeValue writes for a null or DBNull reference, and
                    // it is read back as null.
                    if ((int)value == -1)
                    {
                        value = null;
                    }
                    break;
                case FieldDataType.Password:
                case FieldDataType.Text:
                    value = areader.ReadString();
                    break;
                case FieldDataType.Real:
                    value = areader.ReadDouble();
                    break;
                case FieldDataType.DateTime:
                    // The double holds milliseconds since DateTime.MinValue, as written by
                    // SerializeValue; for example, 86400000.0 reads back as one day after
                    // DateTime.MinValue.
                    double ticks = areader.ReadDouble();
                    TimeSpan ts = TimeSpan.FromMilliseconds(ticks);
                    DateTime datetime = DateTime.MinValue;
                    value = datetime.Add(ts);
                    break;
                default:
                    // Any unlisted type tag throws, including a tag read from a misaligned
                    // position in the stream.
                    throw new InvalidOperationException("Unexpected FieldDataType");
            }

            return value;
        }

        /// <summary>
        /// Reads the ID list, then applies isLocal/value records in order until the stream ends,
        /// giving the n-th record to the n-th ID. It expects the before-memento layout, in which
        /// only value records follow the IDs.
        /// </summary>
        private void ApplyMemento(IMemento amemento)
        {
            MemoryStream stream = new MemoryStream((byte[])amemento.State);
            BinaryReader reader = new BinaryReader(stream);

            reader.BaseStream.Seek(0, SeekOrigin.Begin);

            HmIDCollection elementIds = ReadElementIDs(reader);
            // Index of the next ID to receive a value.
            int foobar = 0;
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                bool isLocal = reader.ReadBoolean();
                object value = this.ReadValue(reader);
                ((IFieldDefinitionInternal)this.DomainFieldDefinition).SetValueInternal(elementIds[foobar++], isLocal, value);
            }
        }

        /// <summary>
        /// Reads an int count and then that many int IDs, which is the prefix that both mementos
        /// start with.
        /// </summary>
        private HmIDCollection ReadElementIDs(BinaryReader areader)
        {
            int count = areader.ReadInt32();

            HmIDCollection result = new HmIDCollection(count);

            for (int i = 0; i < count; ++i)
            {
                result.Add(areader.ReadInt32());
            }

            return result;
        }

        /// <summary>
        /// Writes isLocal, then the data type as an int, then the payload; ReadValue and
        /// ApplyMemento read the same fields in this order.
        /// </summary>
        protected virtual void SerializeValue(BinaryWriter awriter, FieldDataType adatatype, object avalue, bool isLocal)
        {
            try
            {
                awriter.Write(isLocal);
                awriter.Write((int)adatatype);
                switch (adatatype)
                {
                    case FieldDataType.Boolean:
                        awriter.Write((bool)avalue);
                        break;
                    case FieldDataType.Integer:
                    case FieldDataType.Enumerated:
                        awriter.Write((int)avalue);
                        break;
                    case FieldDataType.Referenced:
                        // Null and DBNull are both stored as -1.
                        if ((avalue == null) || (avalue == DBNull.Value))
                        {
                            awriter.Write(-1);
                        }
                        else
                        {
                            awriter.Write((int)avalue);
                        }
                        break;
                    case FieldDataType.Password:
                    case FieldDataType.Text:
                        // Null text is stored as an empty string, so it reads back as empty rather
                        // than null.
                        if (avalue == null)
                        {
                            avalue = string.Empty;
                        }
                        awriter.Write(avalue.ToString());
                        break;
                    case FieldDataType.Real:
                        awriter.Write((double)avalue);
                        break;
                    case FieldDataType.DateTime:
                        // A null date is stored as the current time.
                        DateTime datetime = avalue == null ? DateTime.Now : (DateTime)avalue;
                        TimeSpan ts = datetime.Subtract(DateTime.MinValue);
                        // Stored as milliseconds since DateTime.MinValue, as a double.
                        awriter.Write(ts.TotalMilliseconds);
                        break;
                    default:
                        throw new InvalidOperationException("Unexpected FieldDataType");
                }
            }
            catch (InvalidCastException e)
            {
                // Only cast failures are traced, with the data type and the value, and then
                // rethrown unchanged; other exceptions pass straight through.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SerializeValue", e, String.Format("Parameters: adatatype = {0}, avalue = {1}",
                    adatatype.ToString(),
                    avalue != null ? avalue.ToString() : "NULL"));

                throw;
            }
        }

        private IDomainFieldDefinition DomainFieldDefinition
        {
            get
            {
                return this.fieldDefinition;
            }
        }

        private SetValuesOperation Operation
        {
            get
            {
                return this.operation;
            }
        }

        private object NewValue
        {
            get
            {
                return this.newValue;
            }
        }

        private IDomainElementEditorModel DomainElementEditorModel
        {
            get
            {
                return this.domainEditorModel;
            }
        }
    }
}
