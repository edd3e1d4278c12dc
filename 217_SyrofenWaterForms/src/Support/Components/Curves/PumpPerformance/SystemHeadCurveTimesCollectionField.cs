using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance
{
    /// <summary>
    /// Field that hands out the list of system head curve time steps. It keeps one list manager and
    /// gives callers copies of it, so edits made through a returned value do not reach the stored
    /// list until they are passed back through SetValue.
    /// </summary>
    public class SystemHeadCurveTimesCollectionField : IField, IEditField, ICollectionField
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemHeadCurveTimesCollectionField"/> class.
        /// </summary>
        public SystemHeadCurveTimesCollectionField()
        {
            _value = new SystemHeadCurveTimesCollectionFieldListManager();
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
            // The id is ignored: there is only one list, and each call returns a new copy of it.
            return CloneOf(_value);
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns></returns>
        public IDictionary GetValues()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException();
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
            // A value that is not a list manager, including null, is ignored and the current list
            // is kept.
            if (value is ICollectionFieldListManager)
            {
                // The passed manager is stored by reference, not copied, so later edits to it by
                // the caller show up here.
                _value = (ICollectionFieldListManager)value;
            }
        }

        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="value">The value.</param>
        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException();
        }


        #endregion

        #region ICollectionField Members

        /// <summary>
        /// Gets the empty ICollectionFieldListManager.
        /// </summary>
        /// <returns></returns>
        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            return new SystemHeadCurveTimesCollectionFieldListManager();
        }
        #endregion
        #region IField Members

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public object DefaultValue
        {
            get
            {
                return new SystemHeadCurveTimesCollectionFieldListManager();
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get
            {
                return 0;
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
                return "SystemHeadCurveTimes";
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
                return TextManager.Current[this.Name];
            }
            set
            {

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
                return String.Empty;
            }
            set
            {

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
                return String.Empty;
            }
            set
            {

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

        #endregion

        #region Private Members
        /// <summary>
        /// Copies row by row: it adds an empty row to the new manager, then copies each supported
        /// field by name. For example, a source with 3 rows and 2 fields gives 3 Add calls and 6
        /// SetValue calls. The target is found through Field(name), so both managers must expose
        /// the same field names.
        /// </summary>
        private object CloneOf(ICollectionFieldListManager value)
        {
            ICollectionFieldListManager clonedValue = GetEmptyCollectionFieldListManager();
            FieldCollection supportedFields = value.SupportedFields();
            for (int i = 0; i < value.Count; i++)
            {
                // Add() returns the index of the new row, which is the same as i because the copy
                // starts empty.
                int id = clonedValue.Add();
                for (int j = 0; j < supportedFields.Count; j++)
                {
                    IEditField editField = supportedFields[j] as IEditField;
                    ((IEditField)clonedValue.Field(editField.Name)).SetValue(id, editField.GetValue(i));
                }
            }
            return clonedValue;
        }
        #endregion
        #region Private Fields

        /// <summary>The value.</summary>
        private ICollectionFieldListManager _value;

        #endregion

    }

}
