/*
 * Numerical engine type built on ModelingElementTypeBase with
 * ModelingElementType.CalculationOptions, so the inherited field types are its calculation
 * options. Options are added through the modeling element field-type broker and returned through
 * the cached FieldType lookup. Result field support is a separate set of ids in the
 * numerical-engine field-type broker, with record types resolved from DomainDataSetType. Class
 * name, assembly name and product filtering are read and written through the engine type broker on
 * each access, with no local copy. MakeComposite copies result support from sub-engines and adds
 * an enumerated option, "HmiActiveSubNumericalEngine", choosing among them; IsComposite tests
 * whether that option exists.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Specialized;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class NumericalEngineTypeBase : ModelingElementTypeBase, INumericalEngineType
    {
        /// <summary>
        /// The modeling element type is fixed to CalculationOptions, so every inherited lookup is
        /// scoped to calculation options.
        /// </summary>
        public NumericalEngineTypeBase(int id, INumericalEngineTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType)
                : base(id, dataBroker, domainDataSetType, ModelingElementType.CalculationOptions)
        {
        }

        ///<summary>
        /// Returns a field type for this object.
        ///</summary>
        ///<param name="name"></param>
        public IFieldType CalculationOptionsFieldType( string name )
        {
            // Goes through the base name-to-id lookup, so the cached instance is returned.
            return FieldType(name);
        }

        ///<summary>
        /// Determines if there is a field type with the passed in name.
        ///</summary>
        ///<param name="name"></param>
        public bool CalculationOptionsFieldTypeExists( string name)
        {
            // Same broker query as the inherited FieldTypeExists, with the element type written
            // out.
            return ModelingElementFieldTypeDataBroker.Exists(name, ModelingElementType.CalculationOptions, Id);
        }

        ///<summary>
        /// Returns an array of all the field types.
        ///</summary>
        public FieldTypeCollection CalculationOptionsFieldTypes()
        {
            return FieldTypes();
        }

        ///<summary>
        /// Returns a field type for a result element.
        ///</summary>
        public IResultFieldType ResultFieldType( string name , string resultRecordTypeName )
        {
            IResultRecordType resultRecordType = DomainDataSetType.ResultRecordType(resultRecordTypeName);
            // The field is found by name in the record type without checking this engine's
            // support; a field that is not an IResultFieldType throws InvalidCastException.
            return (IResultFieldType)resultRecordType.FieldType(name);
        }

        /// <summary>
        /// Gets all field types that are supported by this numerical engine that match the domain element type for a 
        /// given result record type.
        /// </summary>
        public FieldTypeCollection ResultFieldTypes( string resultRecordTypeName , int domainElementTypeID )
        {
            // The record name becomes an id, the broker returns only ids this engine supports for
            // that domain element type, and each id is resolved through the record type.
            int resultRecordTypeId = TypeDataBroker.Connection.ResultRecordTypeDataBroker.GetId(resultRecordTypeName);

            HmIDCollection fieldTypeIDs = NumericalEngineFieldTypeDataBroker.FieldTypeIDs(resultRecordTypeId, Id, domainElementTypeID);

            FieldTypeCollection collection = new FieldTypeCollection( fieldTypeIDs.Count );
            IResultRecordType resutRecordType = DomainDataSetType.ResultRecordType(resultRecordTypeName);
            for( int fieldTypeRow = 0; fieldTypeRow < fieldTypeIDs.Count; fieldTypeRow++ )
            {
                collection.Add(resutRecordType.FieldType(fieldTypeIDs[fieldTypeRow]));
            }
            return collection;
        }

        ///<summary>
        /// Returns all of the field types that are supported by this numerical engine .
        ///</summary>
        public FieldTypeCollection ScenarioResultFieldTypes()
        {
            // Uses the fixed scenario result record and filters only by this engine, not by domain
            // element type.
            int resultRecordTypeID = TypeDataBroker.Connection.ResultRecordTypeDataBroker.GetId("HmiScenarioResultRecord");
            HmIDCollection fieldTypeIds = NumericalEngineFieldTypeDataBroker.FieldTypeIDs(resultRecordTypeID, Id);

            IResultRecordType resultRecordType = DomainDataSetType.ResultRecordType("HmiScenarioResultRecord");
            FieldTypeCollection collection = new FieldTypeCollection( fieldTypeIds.Count );
            for ( int fieldTypeRow = 0; fieldTypeRow < fieldTypeIds.Count; fieldTypeRow++ )
            {
                collection.Add(resultRecordType.FieldType(fieldTypeIds[fieldTypeRow]));
            }
            return collection;
        }

        /// <summary>
        /// Returns all of the result record type names that this numerical engine supports.
        /// </summary>
        public StringCollection SupportedResultRecordTypeNames()
        {
            // Record ids are turned into names one by one through the result record broker,
            // keeping the broker's order.
            HmIDCollection resultTypeIDs = NumericalEngineTypeDataBroker.SupportedResultRecordTypeIDs(Id);

            IResultRecordTypeDataBroker dataBroker = TypeDataBroker.Connection.ResultRecordTypeDataBroker;
            StringCollection resultRecordTypes = new StringCollection();
            for ( int resultTypeMemberRow = 0; resultTypeMemberRow < resultTypeIDs.Count; resultTypeMemberRow++ )
            {
                resultRecordTypes.Add(dataBroker.GetName(resultTypeIDs[resultTypeMemberRow]));
            }
            return resultRecordTypes;
        }

        /// <summary>
        /// Removes only the support link between this engine and the field; the field type itself
        /// stays.
        /// </summary>
        public void DropResultFieldType(int resultFieldTypeID)
        {
            NumericalEngineFieldTypeDataBroker.DropSupportedNumericalEngineType( Id, resultFieldTypeID );
        }

        ///<summary>
        /// Adds a field type that has no parent field type.
        ///</summary>
        /// <remarks>
        /// You must call UpdateNotSupported after making this call to update the numerical engines supported
        /// result records.
        /// </remarks>
        public IFieldType AddCalculationOptionsFieldType(String name, FieldDataType type)
        {
            // The new field is returned through the cache, so the caller holds the same instance
            // later lookups return.
            int fieldTypeId = ModelingElementFieldTypeDataBroker.Add(name, type, ModelingElementType.CalculationOptions, Id, false);
            return FieldType(fieldTypeId);
        }

        ///<summary>
        /// Adds a field type that has no parent field type.
        ///</summary>
        /// <remarks>
        /// You must call UpdateNotSupported after making this call to update the numerical engines supported
        /// result records.
        /// </remarks>
        public IFieldType AddCalculationOptionsFieldType(String name, FieldDataType type,
            int enumFieldTypeID, string[] sharedEnumMembers)
        {
            // Member names are converted to ids before the add; if the match count differs,
            // GetSharedEnumMemberIDs throws and nothing is added.
            int fieldTypeId = ModelingElementFieldTypeDataBroker.Add(name, type, ModelingElementType.CalculationOptions, Id
                , false , GetSharedEnumMemberIDs(enumFieldTypeID , sharedEnumMembers));
            return FieldType(fieldTypeId);
        }

        ///<summary>
        /// Adds a field type that has no parent field type.
        ///</summary>
        /// <remarks>
        /// You must call UpdateNotSupported after making this call to update the numerical engines supported
        /// result records.
        /// </remarks>
        public IFieldType AddCalculationOptionsCollectionFieldType(String name, bool serializeAsBinary)
        {
            // Collection options always use FieldDataType.Collection; serializeAsBinary is passed
            // straight to the broker.
            int fieldTypeId = ModelingElementFieldTypeDataBroker.Add(name, FieldDataType.Collection, ModelingElementType.CalculationOptions, Id, serializeAsBinary );
            return FieldType(fieldTypeId);
        }

        ///<summary>
        /// Deletes the field type with the specified name.
        ///</summary>
        public void DeleteCalculationOptionsFieldType(String name)
        {
            ITypeDataBroker dataBroker = ModelingElementFieldTypeDataBroker;

            // The name is resolved to an id among this engine's calculation options before the
            // delete.
            dataBroker.Delete(ModelingElementFieldTypeDataBroker.GetId(name, Id, ModelingElementType.CalculationOptions));
        }

        public void AddResultFieldType( int resultFieldTypeID )
        {
            // Records that this engine supports the given result field id.
            NumericalEngineFieldTypeDataBroker.AddSupportedNumericalEngineType(Id, resultFieldTypeID);
        }


        #region Internals
        protected INumericalEngineTypeDataBroker NumericalEngineTypeDataBroker
        {
            // The constructor only accepts an INumericalEngineTypeDataBroker, so this cast holds
            // for objects built through it.
            get { return ((INumericalEngineTypeDataBroker)TypeDataBroker); }
        }

        /// <summary>
        /// Nothing is cached here; each get and set goes to the broker for this Id.
        /// </summary>
        public string CalculationClassName
        {
            get
            {
                return NumericalEngineTypeDataBroker.GetCalculationClassName(Id);
            }
            set
            {
                NumericalEngineTypeDataBroker.SetCalculationClassName(Id, value);
            }
        }

        public string CalculationAssemblyName
        {
            get
            {
                return NumericalEngineTypeDataBroker.GetCalculationAssemblyName(Id);
            }
            set
            {
                NumericalEngineTypeDataBroker.SetCalculationAssemblyName(Id, value);
            }
        }

        protected INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker
        {
            get
            {
                // Taken from the connection on each access, unlike the base's broker, which is
                // kept after first use.
                return TypeDataBroker.Connection.NumericalEngineFieldTypeDataBroker;
            }
        }

        public bool SupportsFieldType(int fieldTypeID)
        {
            return NumericalEngineFieldTypeDataBroker.NumericalEngineSupportsFieldTypeID( fieldTypeID, Id );
        }

        #endregion


        /// <summary>
        /// Composite state is derived from the option's presence, so it becomes true once
        /// MakeComposite has added it.
        /// </summary>
        public bool IsComposite
        {
            get { return CalculationOptionsFieldTypeExists("HmiActiveSubNumericalEngine"); }
        }

        public void MakeComposite(INumericalEngineType[] subNumericalEngineTypes, INumericalEngineType defaultActiveNumericalEngineType)
        {
            // An engine can be made composite only once; a second call throws ArgumentException.
            if ( IsComposite )
            {
                throw new ArgumentException();
            }

            //Vaildation - the actual activeNumEngine must be part of subs.
            bool found = false;
            // Parallel arrays: index i holds sub-engine i's name and id, later used as the
            // enumerated member names and values.
            string[] composedEngineNames = new string[subNumericalEngineTypes.Length];
            int[] composedEngineTypeIds = new int[subNumericalEngineTypes.Length];
            for (int i = 0; i < subNumericalEngineTypes.Length; i++)
            {
                if ( !found && subNumericalEngineTypes[i].Id == defaultActiveNumericalEngineType.Id )
                {
                    found = true;
                }

                //check supported results
                composedEngineTypeIds[i] = subNumericalEngineTypes[i].Id;
                composedEngineNames[i] = subNumericalEngineTypes[i].Name;

                StringCollection resultedRecordTypeNames = subNumericalEngineTypes[i].SupportedResultRecordTypeNames();


                foreach (string resultRecordType in resultedRecordTypeNames)
                {
                    IResultRecordType rrt = DomainDataSetType.ResultRecordType(resultRecordType);
                    foreach (IFieldType ft in rrt.FieldTypes())
                    {
                        // A field is added when the sub-engine supports it, this engine does not
                        // yet, and its name does not end in "Count"; two subs both supporting
                        // field 12 add it once. These additions happen before the check at 674, so
                        // they stay if that check throws.
                        if ( subNumericalEngineTypes[i].SupportsFieldType(ft.Id) && !SupportsFieldType(ft.Id) && !ft.Name.EndsWith("Count") )
                        {
                            AddResultFieldType(ft.Id);   
                        }
                    }
                }
            }

            if ( !found )
            {
                throw new ArgumentException();
            }



            // Add
            IFieldType activeMethodology = AddCalculationOptionsFieldType("HmiActiveSubNumericalEngine",
                FieldDataType.Enumerated);
            // Each sub-engine becomes an enumerated member named after it, with its id as value;
            // the default is the default engine's id.
            activeMethodology.SetEnumeratedTypeMembers(composedEngineNames,
                composedEngineTypeIds);
            activeMethodology.DefaultValue(defaultActiveNumericalEngineType.Id);

            activeMethodology.Label = "hdm.info.ActiveEngineFieldLabel";
            activeMethodology.Notes = "hdm.info.ActiveEngineFieldNotes";
            activeMethodology.Category = "domainStandardFieldsCategory";


          
                    // Labels and notes are copied by index, pairing member i with sub-engine i,
                    // which holds when members come back in the order set on 684.
                    IEnumeratedTypeMember[] members = activeMethodology.GetEnumeratedTypeMembers();

                    for (int enumRow = 0; enumRow < subNumericalEngineTypes.Length; enumRow++)
                    {
                        members[enumRow].Label = subNumericalEngineTypes[enumRow].Label;
                        members[enumRow].Notes = subNumericalEngineTypes[enumRow].Notes;
                    }

        }


        public System.Collections.Generic.IList<string> GetFilteringByProduct()
        {
            return NumericalEngineTypeDataBroker.GetFilteringByProduct(Id);
        }

        public void SetFilteringByProduct(System.Collections.Generic.IList<string> products)
        {
            // A null or empty list reaches the broker as null; otherwise the list is copied into
            // an array, so ["A","B"] becomes a 2-element array.
            string[] aryProducts = (products == null || products.Count == 0) ? null : new string[products.Count];
            if ( aryProducts != null )
            {
                for ( int i = 0; i < products.Count; i++ )
                {
                    aryProducts[i] = products[i];
                }
            }

            NumericalEngineTypeDataBroker.SetFilteringByProduct(Id, aryProducts);
        }
    }
}
