/*
 * Represents one saved query: SQL filter text tied to a domain element type, or to a list of
 * types, which can be run against a domain data set to get back the ids of matching elements.
 * Execute works out which managers to query and builds a filter context for each one with
 * CreateFilterContext. It then joins every manager's selected ids into a single collection.
 * Validate passes the same kind of filter context to the manager's validation instead. Write and
 * Read store the element as XML attributes. Read decides which attributes exist from the stream
 * version, and it relies on the caller setting Id and DefaultQueryElementManagerType before it
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
    public class DomainQueryElement :
        IStorageElement, IDomainElementTypeIdentifiable, IQueryElementNodeModel, IEditLabeled
    {
        private string m_stringLabel = string.Empty;
        private string m_stringLabelKey = string.Empty;
        private string m_stringNotes = string.Empty;
        private string m_stringSQLStatement = string.Empty;
        /// <summary>
        /// 0 means no type is set: Execute then returns null for domain-element queries, Validate
        /// throws, and QueryElementManager.PostRead removes such project domain queries.
        /// </summary>
        private int m_intDomainElementTypeId = 0;
        /// <summary>
        /// When this list is non-empty, Execute uses it instead of DomainElementTypeId and queries
        /// each id through the domain element manager; Read always leaves it non-null, but a newly
        /// constructed element holds null.
        /// </summary>
        private HmIDCollection m_multipleTypeIds;
        private QueryNodeType m_typeQueryNode = QueryNodeType.DomainQuery;
        /// <summary>
        /// -1 is the default parent value; QueryElementManager.NodesWithParentId groups nodes by
        /// this value.
        /// </summary>
        private int m_intParentId = -1;
        /// <summary>
        /// -1 marks an id that has not been assigned; QueryElementManager.Write replaces any
        /// negative id with the element's list position before saving.
        /// </summary>
        private int m_intId = -1;
        private int m_intVersion = 1;
        private bool m_boolExpanded;
        /// <summary>
        /// AlternativeId and AlternativeTypeId stay at -1 unless set. CreateFilterContext uses the
        /// manager's own fields only while both are negative, and switches to alternative fields
        /// once either is zero or more. Write stores neither value.
        /// </summary>
        private int m_intAlternativeId = -1;
        private int m_intAlternativeTypeId = -1;
        private QueryElementManagerType m_typeQueryElementManager;
        /// <summary>
        /// Fallback for QueryElementManagerType when Read finds a stream of version 4 or older, or
        /// one without that attribute; the owning manager sets it before calling Read.
        /// </summary>
        private QueryElementManagerType m_typeDefaultQueryElementManagerType;
        private ModelingElementType m_modelingElementType = ModelingElementType.DomainElement;

        public DomainQueryElement()
            : base()
        {            
        }

        /// <summary>
        /// Convenience overload that runs the query against the project's domain data set.
        /// </summary>
        public HmIDCollection Execute(IDomainProject aproject, NumericPresentationManager anpm, IMessageHandler ahandler, out string aerrorMessage)
        {
            return this.Execute(aproject.DomainDataSet,anpm, ahandler, out aerrorMessage);
        }

        /// <summary>
        /// Returns the ids matched by SQLStatement, or null when no usable type is set or a non-DAO
        /// error was handled; aerrorMessage stays empty on success. The handler is only tested for
        /// null: with a handler, unexpected exceptions become the message, and without one they are
        /// rethrown.
        /// </summary>
        public HmIDCollection Execute(IDomainDataSet domainDataSet, NumericPresentationManager anpm, IMessageHandler ahandler, out string aerrorMessage)
        {
            aerrorMessage = string.Empty;

            IDomainDataSet domainDS = domainDataSet;
            // A query is rejected here only when it has no type list, its DomainElementTypeId is 0
            // or unknown, and it targets domain elements; a support-element query goes on to
            // SupportElementManager without this existence check.
            if (MultipleDomainElementTypeIds == null || MultipleDomainElementTypeIds.Count == 0)
            {
                if (DomainElementTypeId == 0 || !domainDS.DomainDataSetType().DomainElementTypeExists(DomainElementTypeId))
                {
                    if (ModelingElementType == ModelingElementType.DomainElement)
                    {
                        return null;
                    }
                }
            }

            List<Domain.ISelectableManager> selectableManagers;

            if (MultipleDomainElementTypeIds == null || MultipleDomainElementTypeIds.Count == 0)
            {
                if (ModelingElementType == ModelingElementType.DomainElement)
                {
                    selectableManagers = new List<Domain.ISelectableManager>(
                        new Domain.ISelectableManager[]{domainDS.DomainElementManager(this.DomainElementTypeId)});
                }
                else
                {
                    selectableManagers = new List<Domain.ISelectableManager>(
                        new ISelectableManager[] { domainDS.SupportElementManager(this.DomainElementTypeId) });
                }                    
            }
            else
            {
                // With a type list, every id goes through DomainElementManager, whatever
                // ModelingElementType holds.
                selectableManagers = new List<Domain.ISelectableManager>(MultipleDomainElementTypeIds.Count);
                foreach (int typeID in MultipleDomainElementTypeIds)
                {
                    selectableManagers.Add(domainDS.DomainElementManager(typeID));
                }
            }            


            HmIDCollection hmIDs = null;

            try
            {
                foreach (Domain.ISelectableManager manager in selectableManagers)
                {                    
                    // Each manager gets its own filter context because the field map is built from
                    // that manager's fields.
                    FilterContextCollection fcColl = CreateFilterContext(manager,domainDS,anpm);

                    SortContextCollection scColl = new SortContextCollection();
                    scColl.UseSmartLabels = fcColl.UseSmartLabels;

                    // The cast below requires SelectElementIDs to return an HmIDCollection; the
                    // using block disposes the delayed collection once its ids have been copied.
                    using (IHmIDDelayedCollection tempHmIds = manager.SelectElementIDs(scColl, fcColl))
                    {
                        // The result is sized from the first manager's count and later managers'
                        // ids are appended, so type A with 3 ids and type B with 2 ids give 5 ids,
                        // A's first.
                        if (hmIDs == null)
                        {
                            hmIDs = new HmIDCollection(tempHmIds.Count);
                        }
                        hmIDs.AddRange((HmIDCollection)tempHmIds);
                    }
                }
            }
            catch (DAOException)
            {
                // A data-access failure yields a localized message; hmIDs is not cleared on this
                // path, so ids gathered from earlier managers are still returned.
                aerrorMessage = TextManager.Current["QueryCouldNotExecute"];
            }
            catch (Exception e)
            {
                if (ahandler != null)
                {
                    aerrorMessage = e.Message;
                }
                else
                {
                    throw e;
                }
                // This line runs only when a handler is present, so a handled general failure
                // always returns null.
                hmIDs = null;
            }
            return hmIDs;
        }

        /// <summary>
        /// Callback form: does nothing when no delegate is given; otherwise it runs the query
        /// synchronously and passes the ids (null on failure) and the error message to the
        /// delegate.
        /// </summary>
        public void Execute(IDomainProject project, NumericPresentationManager numericPresentationManager, IMessageHandler messageHandler, QueryResultsDelegate queryResultsDelegate)
        {
            if (queryResultsDelegate != null)
            {
                string errorMessage = string.Empty;

                HmIDCollection hmIDs = this.Execute(project, numericPresentationManager, messageHandler, out errorMessage);

                queryResultsDelegate.Invoke(hmIDs, errorMessage);
            }
        }

        /// <summary>
        /// Checks only DomainElementTypeId and the domain element manager, ignoring
        /// MultipleDomainElementTypeIds and ModelingElementType. An unset or unknown type throws
        /// ApplicationException with the query id in its text, and anything else is left to the
        /// manager's Validate.
        /// </summary>
        public void Validate(IDomainProject aproject, NumericPresentationManager anpm)
        {
            IDomainDataSet domainDS = aproject.DomainDataSet;

            if (this.DomainElementTypeId == 0 || ! domainDS.DomainDataSetType().DomainElementTypeExists(this.DomainElementTypeId))
            {
                throw new ApplicationException(TextManager.Current["hfm.error.QueryElementApplicationExceptionDomainElementTypeIdNotProvidedForQueryWithId", this.Id.ToString(CultureInfo.InvariantCulture)]);
            }

            ISelectableManager manager = domainDS.DomainElementManager(this.DomainElementTypeId);

            manager.Validate(CreateFilterContext(manager,domainDS,anpm));
        }

        /// <summary>
        /// Writes a flat set of attributes that Read expects. Predefined queries store LabelKey
        /// instead of Label, because Read rebuilds their label from localized text. Notes and the
        /// alternative ids are not written.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream)astream;
            writeStream.WriteAttribute("DomainElementTypeId", this.DomainElementTypeId);
            writeStream.WriteAttribute("Id", this.Id);
            if (this.QueryElementManagerType != QueryElementManagerType.Predefined)
                writeStream.WriteAttribute("Label", this.Label);
            else
                writeStream.WriteAttribute("LabelKey", this.LabelKey);
            writeStream.WriteAttribute("ParentId", this.ParentId);
            writeStream.WriteAttribute("QueryNodeType", (int)this.QueryNodeType);
            writeStream.WriteAttribute("SQLStatement", this.SQLStatement);
            writeStream.WriteAttribute("Expanded", this.Expanded);
            writeStream.WriteAttribute("QueryElementManagerType", (int)this.QueryElementManagerType);
            // The type ids go out as one comma-separated string; a null list becomes an empty
            // attribute.
            writeStream.WriteAttribute("MultipleDomainElementTypeIds", this.MultipleDomainElementTypeIds != null ? StringLibrary.ToCsv(this.MultipleDomainElementTypeIds) : String.Empty);
            writeStream.WriteAttribute("ModelingElementType", (int)this.ModelingElementType);
        }

        /// <summary>
        /// Reads the attributes written by Write, with aiVersion deciding which of them are
        /// present; missing attributes fall back to the defaults given in each call.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream readStream = (IStorageXmlReadStream)astream;
            
            // Stored type ids pass through DomainElementTypeLibrary.UpdateElementTypeID before
            // use, and 0 is the default when the attribute is missing.
            this.DomainElementTypeId = DomainElementTypeLibrary.UpdateElementTypeID(
                readStream.ReadIntAttribute("DomainElementTypeId", 0));

            // The current Id, which QueryElementManager.Read sets to the list position, is the
            // fallback when the stream has no Id attribute.
            int readId = this.Id;
            this.Id = readStream.ReadIntAttribute("Id", readId);

            this.ParentId = readStream.ReadIntAttribute("ParentId", -1);
            this.QueryNodeType = (QueryNodeType)readStream.ReadIntAttribute("QueryNodeType", (int)QueryNodeType.DomainQuery);
            // The SQL text goes through FixUpSQLStatementIfRequired, so a stored query that names
            // one fixed identifier is loaded with the other.
            this.SQLStatement = FixUpSQLStatementIfRequired(readStream.ReadStringAttribute("SQLStatement", string.Empty));

            if(aiVersion > 1)
                this.Expanded = readStream.ReadBooleanAttribute("Expanded", false);
            else
                this.Expanded = false;

            // Streams of version 4 or older carry no manager type, so the default set by the
            // owning manager is used.
            if (aiVersion > 4)
                this.QueryElementManagerType = (QueryElementManagerType)readStream.ReadIntAttribute("QueryElementManagerType", (int)this.DefaultQueryElementManagerType);
            else
                this.QueryElementManagerType = this.DefaultQueryElementManagerType;

            // For predefined queries in version 6 and later, the label is looked up under the text
            // key "Query_" plus LabelKey; for example, LabelKey "Pipes" is shown as the text
            // stored under "Query_Pipes".
            if (aiVersion > 5 && this.QueryElementManagerType == QueryElementManagerType.Predefined)
            {
                this.LabelKey = readStream.ReadStringAttribute("LabelKey", string.Empty);
                this.Label = TextManager.Current["Query_"+this.LabelKey];
            }
            else
            {
                this.Label = readStream.ReadStringAttribute("Label", string.Empty);
            }

            // From version 6 on, Notes are never read from the stream: they come from the text key
            // "QueryDescr_" plus LabelKey, and fall back to Label when the lookup returns text
            // starting with "#".
            if (aiVersion > 5)
            {
                this.LabelKey = readStream.ReadStringAttribute("LabelKey", string.Empty);
                this.Notes = TextManager.Current["QueryDescr_" + this.LabelKey];
                if (this.Notes.StartsWith("#")) //loc.. key not found
                    this.Notes = this.Label;
            }
            else
            {
                this.Notes = readStream.ReadStringAttribute("Notes", string.Empty);
            }


            // Version 7 streams carry the type list, and each comma-separated token must parse as
            // an int or Int32.Parse throws FormatException. Older streams get an empty list rather
            // than null.
            if (aiVersion > 6)
            {
                string tmpTypeIds = readStream.ReadStringAttribute("MultipleDomainElementTypeIds", string.Empty);
                string[] tokens = StringLibrary.TokenizeCsv(tmpTypeIds);
                this.MultipleDomainElementTypeIds = new HmIDCollection(tokens.Length);
                foreach (string tmpId in tokens)
                {
                    this.MultipleDomainElementTypeIds.Add(Int32.Parse(tmpId));
                }
            }
            else
            {
                this.MultipleDomainElementTypeIds = new HmIDCollection(0);
            }

            // Read with a DomainElement default at every version, so older streams load as
            // domain-element queries.
            this.ModelingElementType = (ModelingElementType) readStream.ReadIntAttribute("ModelingElementType", (int) ModelingElementType.DomainElement);
        }

        /// <summary>
        /// Replaces every occurrence of one fixed identifier with another in the SQL text; text
        /// without it is returned unchanged.
        /// </summary>
        private string FixUpSQLStatementIfRequired(string sqlStatement)
        {
            if (sqlStatement.Contains("IdahoPipeResults_PipeUnifiedLength"))
            {
                return sqlStatement.Replace("IdahoPipeResults_PipeUnifiedLength", "IdahoPipeLengthResults_PipeUnifiedLength");
            }

            return sqlStatement;
        }

        public void PostRead()
        {
        }
     
       
        /// <summary>
        /// Always false, so QueryElementManager.Combine includes elements of this class whether
        /// their node type is a domain or a drawing query.
        /// </summary>
        public bool IsParameterized
        {
            get { return false; }
        }

        public string Label
        {
            get { return this.m_stringLabel;}
            set { this.m_stringLabel = value; }
        }

        public string Notes
        {
            get { return this.m_stringNotes; }
            set { this.m_stringNotes = value; }
        }

        public string SQLStatement
        {
            get { return this.m_stringSQLStatement; }
            set { this.m_stringSQLStatement = value; }
        }

        public int DomainElementTypeId
        {
            get { return this.m_intDomainElementTypeId; }
            set { this.m_intDomainElementTypeId = value; }
        }

        public QueryNodeType QueryNodeType
        {
            get { return this.m_typeQueryNode; }
            set { this.m_typeQueryNode = value; }
        }

        public int ParentId
        {
            get { return this.m_intParentId; }
            set { this.m_intParentId = value; }
        }
 
        public int Id
        {
            get { return this.m_intId; }
            set { this.m_intId = value; }
        }

        public string LabelKey
        {
            get { return this.m_stringLabelKey; }
            set { this.m_stringLabelKey = value; }
        }

        public bool Expanded
        {
            get { return this.m_boolExpanded; }
            set { this.m_boolExpanded = value; }
        }
        public QueryElementManagerType QueryElementManagerType
        {
            get { return this.m_typeQueryElementManager; }
            set { this.m_typeQueryElementManager = value; }
        }

        /// <summary>
        /// Localized name of the standard type for DomainElementTypeId, or an empty string when the
        /// type is 0; assignments to this property are ignored.
        /// </summary>
        public string DomainElementTypeLabel
        {
            get 
            {
                if (this.DomainElementTypeId == 0)
                    return string.Empty;

                return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.DomainElementTypeId)];
            }
            set { }
        }


        /// <summary>
        /// QueryElementManager.Read sets this from its own Version before the element reads itself.
        /// </summary>
        public int Version
        {
            get { return this.m_intVersion; }
            set { this.m_intVersion = value; }
        }

        public bool LazyRead
        {
            get { return false; }
        }
        public string Name
        {
            get { return "QueryElement"; }
        }

        public int AlternativeTypeId
        {
            get { return this.m_intAlternativeTypeId; }
            set { this.m_intAlternativeTypeId = value; }
        }

        public int AlternativeId
        {
            get { return this.m_intAlternativeId; }
            set { this.m_intAlternativeId = value; }
        }

        public QueryElementManagerType DefaultQueryElementManagerType
        {
            get { return this.m_typeDefaultQueryElementManagerType; }
            set { m_typeDefaultQueryElementManagerType = value; }
        }

        public HmIDCollection MultipleDomainElementTypeIds
        {
            get { return this.m_multipleTypeIds; }
            set { this.m_multipleTypeIds = value; }
        }

        public ModelingElementType ModelingElementType
        {
            get { return this.m_modelingElementType; }
            set { this.m_modelingElementType = value; }
        }

        #region IEditLabeled Members

        /// <summary>
        /// Reads and writes Label directly, so edits through this property change the stored label.
        /// </summary>
        public string EditableLabel
        {
            get
            {
                return this.Label;
            }
            set
            {
                this.Label = value;
            }
        }

        #endregion

        /// <summary>
        /// Builds the filter for one manager: the whole SQLStatement as additional filter SQL, plus
        /// AdditionalFilterStringToFieldsMap, which maps each field name to its field object.
        /// </summary>
        private FilterContextCollection CreateFilterContext(ISelectableManager amanager, IDomainDataSet adataSet, NumericPresentationManager anpm)
        {
            FilterContextCollection fcColl = new FilterContextCollection();
            // Smart labels are on only when the upper-cased SQL starts with LIKE: "like '%a%'"
            // gives index 0 and true, while "Label LIKE 'a'" gives 6 and false.
            fcColl.UseSmartLabels = (this.SQLStatement.ToUpper(CultureInfo.InvariantCulture).IndexOf("LIKE") == 0);
            fcColl.AdditionalFilterSQL = this.SQLStatement;
            
            FieldCollection fields = null;
            // Without an alternative, the manager's own supported fields are used, and the cast
            // requires the manager to be an IModelingElementManager. With an alternative, its
            // fields are fetched and an extra IsLocal field is added.
            if (this.AlternativeTypeId < 0 && this.AlternativeId < 0)
            {
                fields = ((IModelingElementManager)amanager).SupportedFields();
            }
            else
            {
                fields = adataSet.FieldManager.AlternativeFields(
                    this.AlternativeTypeId, this.DomainElementTypeId, this.AlternativeId);
                fields.Add(adataSet.FieldManager.AlternativeField("IsLocal",
                    this.AlternativeTypeId, this.DomainElementTypeId, this.AlternativeId));
            }

            for (int i = 0; i < fields.Count; i++)
            {
                IField field = fields[i];
                // Real fields get their working unit set to the display unit of the numeric
                // formatter named by the field type. A null formatter leaves the unit unchanged,
                // and so does a lookup that throws, which is only traced.
                if (field.FieldDataType == FieldDataType.Real)
                {
                    IDomainField domainField = (IDomainField)field;
                    try
                    {
                        NumericFormatter nf = anpm[domainField.FieldType.NumericFormatterName];

                        if (nf != null)
                        {
                            ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(nf.DisplayUnit);
                        }
                    }
                    catch
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "CreateFilterContext", @"NumericFormatter not defined.");
                    }
                }
                // Assignment through the indexer, so a later field with the same name replaces an
                // earlier one instead of throwing.
                fcColl.AdditionalFilterStringToFieldsMap[field.Name] = field;
            }

            // Result fields are added only for domain element managers without an alternative,
            // with the same unit setup; they overwrite supported fields that share a name.
            if (this.AlternativeTypeId < 0 && this.AlternativeId < 0)
            {
                if (amanager is IDomainElementManager)
                {
                    fields = ((IDomainElementManager)amanager).SupportedResultFields();

                    for (int i = 0; i < fields.Count; i++)
                    {
                        IField field = fields[i];
                        if (field.FieldDataType == FieldDataType.Real)
                        {
                            IDomainField domainField = (IDomainField)field;
                            try
                            {
                                NumericFormatter nf = anpm[domainField.FieldType.NumericFormatterName];

                                if (nf != null)
                                {
                                    ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(nf.DisplayUnit);
                                }
                            }
                            catch
                            {
                                TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "CreateFilterContext", @"NumericFormatter not defined.");
                            }
                        }
                        fcColl.AdditionalFilterStringToFieldsMap[field.Name] = field;
                    }
                }
            }

            return fcColl;
        }
    }
}
