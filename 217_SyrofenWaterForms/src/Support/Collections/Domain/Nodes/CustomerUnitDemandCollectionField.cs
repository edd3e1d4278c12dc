using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Collections.Domain.Nodes;

namespace Syrofen.Water.Forms.Support.Collections.Domain.Nodes
{
    /// <summary>
    /// Customer unit demand collection field. It works the same way as the customer demand field,
    /// but builds unit-demand list managers.
    /// </summary>
    public class CustomerUnitDemandCollectionField : IField, IEditField, IDomainElementField, IDomainField, IDataField, ICollectionField
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerUnitDemandCollectionField"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="field">The field.</param>
        public CustomerUnitDemandCollectionField(IDomainDataSet domainDataSet, IField field)
        {
            DomainDataSet = domainDataSet;
            Field = field;
        }

        #endregion

        #region IField Members

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public object GetValue(int id)
        {
            // Creates a new manager and reloads the data on every call, so edits made to an
            // earlier manager are not carried over.
            return new CustomerUnitDemandCollectionFieldListManager(DomainDataSet, id);
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return new Hashtable();
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns></returns>
        public IDictionary GetValues()
        {
            return new Hashtable();
        }

        #endregion

        #region IEditField Members

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        public void SetValue(int id, object value)
        {
            // Cant set, only edit.
        }

        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="value">The value.</param>
        public void SetValues(SetValuesOperation operation, object value)
        {
        }

        #endregion

        #region IDomainElementField Members

        /// <summary>
        /// Alternatives the record.
        /// </summary>
        /// <returns></returns>
        public IAlternativeRecord AlternativeRecord()
        {
            return ((IDomainElementField)Field).AlternativeRecord();
        }

        /// <summary>
        /// Gets the unique values.
        /// </summary>
        /// <returns></returns>
        public Array GetUniqueValues()
        {
            return new string[0];
        }

        #endregion

        #region ICollectionField Members

        /// <summary>
        /// Gets the empty ICollectionFieldListManager.
        /// </summary>
        /// <returns></returns>
        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            // An empty manager with element id 0, so it is created without querying the data set.
            return DefaultValue as ICollectionFieldListManager;
        }
        #endregion


        #region IField Members

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get
            {
                return Field.Id;
            }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get
            {
                return Field.Label;
            }
            set
            {
                Field.Label = value;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return Field.Name;
            }
        }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>The notes.</value>
        public string Notes
        {
            get
            {
                return Field.Notes;
            }
            set
            {
                Field.Notes = value;
            }
        }
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category
        {
            get
            {
                return Field.Category;
            }
            set
            {
                Field.Category = value;
            }
        }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Collection;
            }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public object DefaultValue
        {
            get 
            { 
                return new CustomerUnitDemandCollectionFieldListManager(null, 0);
            }
        }

        #endregion

        #region IDomainField Members

        /// <summary>
        /// Gets the type of the alternative.
        /// </summary>
        /// <value>The type of the alternative.</value>
        public IAlternativeType AlternativeType
        {
            get
            {
                return ((IDomainElementField)Field).AlternativeType;
            }
        }

        /// <summary>
        /// Gets the type of the domain element.
        /// </summary>
        /// <value>The type of the domain element.</value>
        public IDomainElementType DomainElementType
        {
            get
            {
                return ((IDomainElementField)Field).DomainElementType;
            }
        }

        /// <summary>
        /// Gets the type of the owner domain element.
        /// </summary>
        /// <value>The type of the owner domain element.</value>
        public IDomainElementType OwnerDomainElementType
        {
            get
            {
                return ((IDomainElementField)Field).OwnerDomainElementType;
            }
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public string TableName
        {
            get
            {
                // The wrapped field must implement both interfaces, or this cast throws.
                return ((IDomainElementField)Field).TableName;
            }
        }

        /// <summary>
        /// Gets the type of the field.
        /// </summary>
        /// <value>The type of the field.</value>
        public IFieldType FieldType
        {
            get
            {
                return ((IDomainField)Field).FieldType;
            }
        }

        #endregion

        #region Properties
        private IDomainDataSet DomainDataSet
        {
            get;
            set;
        }

        private IField Field
        {
            get;
            set;
        }
        #endregion
    }
}
