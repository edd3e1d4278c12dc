using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.EC.SchemaMapping;
using System.Globalization;

namespace Bentley.EC.SQLAdapter
    {
    /// <summary>
    /// This class represents an identifier for a SQLInstance
    /// </summary>
    public class SQLInstanceIdentifier
        {
        /// <summary>
        /// Constant representing the <c>InstanceID</c> Data Tag
        /// </summary>
        public const string InstanceID = "Instance ID";

        private object _id;
        private string _className;
        private string _schemaName;
        private string _globalIdSpecProperty;

        /// <summary>
        /// The instance id
        /// </summary>
        public object ID
            {
            get { return _id; }
            set { _id = value; }
            }

        /// <summary>
        /// Name of Class Property used to specify Global IDs for this class;
        /// </summary>
        public string GlobalIdSpecificationProperty
            {
            get { return _globalIdSpecProperty; }
            set { _globalIdSpecProperty = value; }
            }

        /// <summary>
        /// Return a String representation of the ID normalized to ensure it can
        /// supplyed as a part of a SQL predicate.
        /// </summary>
        public string ComparableID
            {
            get
                {
                // A Guid is returned in braced upper-case form. For example, "{0A1B...}" makes IDs
                // compare consistently in SQL text.
                if (_id is Guid)
                    {
                    Guid g = (Guid)_id;
                    return g.ToString("B").ToUpper(CultureInfo.InvariantCulture);
                    }

                else
                    {
                    // _id must be set. A null ID throws NullReferenceException here, outside the
                    // try block.
                    string idAsString = _id.ToString();
                    try
                        {
                        // Lengths from 33 to 40 cover the textual Guid forms, from 32 hex digits
                        // up to braced or parenthesised forms. Anything in that range that parses
                        // is normalised to braced upper case.
                        if (idAsString.Length >= 33 && idAsString.Length <= 40)
                            {
                            // id might be a guid!
                            return new Guid(idAsString).ToString("B").ToUpper(CultureInfo.InvariantCulture);
                            }
                        else
                            {
                            // Return the string as-is
                            return idAsString;
                            }
                        }
                    catch (Exception)
                        {
                        // A string of Guid-like length that does not parse is returned unchanged.
                        return idAsString;
                        }
                    }
                }
            }

        /// <summary>
        /// The name of the ECClass
        /// </summary>
        public string ClassName
            {
            get
            {
                return _className;
            }
            set { _className = value; }
            }

        /// <summary>
        /// The name of the ECSchema
        /// </summary>
        public string SchemaName
            {
            get
            {
                return _schemaName;
            }
            set { _schemaName = value; }
            }

        /// <summary>
        /// Combines the ECSchemaName with the ecClassName to identify the full name of
        /// this ECClass
        /// </summary>
        public string FullName
            {
            get
                {
                // The full name is always derived from the schema and class names, so setting
                // FullName replaces both.
                return ECClassMap.BuildFullName(_schemaName, _className);
                }
            set
                {
                // Null is rejected. Any other value is split by ECClassMap into schema and class
                // name.
                if ( null == value )
                    {
                    throw new ArgumentNullException ( "value", LocalizedStrings.CannotSetSQLInstanceFullNameToNULL );
                    }
                else
                    {
                    _schemaName = ECClassMap.GetSchemaName(value);
                    _className = ECClassMap.GetClassName(value);
                    }
                }
            }
        }

    /// <summary>
    /// This class represents a SQL Instance
    /// </summary>
    public class SQLInstance : SQLInstanceIdentifier, Bentley.Collections.IExtendable
        {
        /// <summary>
        /// Key under which the unmapped-column dictionary is kept in the extended data.
        /// </summary>
        private const string _notMappedColumnsKey = "SQLInstance_Not_Mapped_Columns_Key";
        /// <summary>
        /// Created with the instance and never replaced, so callers may keep the reference.
        /// </summary>
        private readonly Hashtable _properties = new Hashtable();

        private Bentley.Collections.OptimizedDictionary<object> _extendedData;

        private object m_name;
        private object m_label;
        /// <summary>
        /// Constant representing the <c>Instance Name</c> Data Tag
        /// </summary>
        public const string InstanceName = "Instance Name";
        /// <summary>
        /// Constant representing the <c>Instance Label</c> Data Tag
        /// </summary>
        public const string InstanceLabel = "Instance Label";

        /// <summary>
        /// Gets or sets the instance name of this SQLInstance
        /// </summary>
        public object Name
            {
            get { return m_name; }
            set { m_name = value; }
            }
        /// <summary>
        /// Gets or sets the instance label of this SQLInstance
        /// </summary>
        public object Label
            {
            get { return m_label; }
            set { m_label = value; }
            }

        /// <summary>
        /// Gets the Hashtable of DataPoints that correspond to this SQLInstance
        /// </summary>
        public Hashtable Properties
            {
            get
                {
                return _properties;
                }
            }

        /// <summary>
        /// Gets the interface used to add or change the extended data of this SQLInstance.
        /// </summary>
        public Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            // Passed by reference so the dictionary can be created on first write.
            [System.Diagnostics.DebuggerStepThrough]
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref _extendedData); }
            }

        /// <summary>
        /// Gets the interface used to remove or read the current set of 
        /// extended data on this SQLInstance
        /// </summary>
        public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(_extendedData); }
            }

        /// <summary>
        /// It stores the columns of each row that are not mapped from any ECProperty
        /// They are categorized by TableName and are expressed in columnName:columnValue pairs 
        /// Useful for Inserting or Updating Rows or to certain Tables
        /// </summary>
        public Dictionary<string, object> ExtraColumns
            {
            get
                {
                // Created lazily, so reading ExtraColumns stores an empty dictionary in the
                // extended data.
                if ( false == ExtendedData.ContainsKey (_notMappedColumnsKey) )
                    {
                    ExtendedDataValueSetter[_notMappedColumnsKey] = new Dictionary<String, Object>();
                    }

                // Another value stored under the same key by other code is reported as corruption
                // rather than being overwritten.
                if ( ExtendedData[_notMappedColumnsKey] is Dictionary<String, Object> )
                    {
                    return ExtendedData[_notMappedColumnsKey] as Dictionary<String, Object>;
                    }
                else
                    {
                    throw new Exception(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.SQLInstanceExtendedDataHasBeenCorruptedNotMappedColumnsItemHasIncorrectType0, 
																	ExtendedData[_notMappedColumnsKey].GetType().Name));
                    }
                }
            }
        }
    }
