using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.ComponentModel;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Defines the behavior for a column with Geometry values.
    /// </summary>
    public class DomainYGeometryFieldDefinition : UnitizedDomainFieldDefinition
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DomainYGeometryFieldDefinition"/> class.
        /// </summary>
        /// <param name="aeditormodel">The editormodel.</param>
        /// <param name="anattribute">The attribute.</param>
        /// <param name="aname">Name of the attribute.</param>
        /// <param name="adefaultValue">The default value.</param>
        /// <param name="aformatter">The formatter information for this field.</param>
        public DomainYGeometryFieldDefinition(DomainElementEditorModelBase aeditormodel, IField anattribute, string aname, object adefaultValue, NumericFormatter aformatter) : 
            base(aeditormodel, anattribute, aname, adefaultValue, aformatter) {}
        #endregion


        #region IDomainFieldDefinition Members

        /// <summary>
        /// Gets the display label for the YGeometry column.
        /// </summary>
        /// <value>The label.</value>
        protected override string DefaultLabel
        {
            get { return Syrofen.Support.Support.TextManager.Current["ycoordinate"]; }
        }

        /// <summary>
        /// Gets the type of the field.
        /// </summary>
        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        /// <summary>
        /// Gets the attribute value from the dataset.
        /// </summary>
        /// <param name="aid">The id.</param>
        protected override object GetAttributeValue(int aid)
        {
            // Only Y of the stored point is exposed. The attribute must be an IGeometryPointField.
            return (Attribute as IGeometryPointField).GetPoint(aid).Y;
        }

        /// <summary>
        /// Sets the value on the attribute.
        /// </summary>
        /// <param name="aid">The id.</param>
        /// <param name="avalue">The value.</param>
        protected override void SetAttributeValue(int aid, object avalue)
        {
            GeometryPoint gc = (Attribute as IGeometryPointField).GetPoint(aid);
            // Only the local point instance changes. Subscribers to GeometryUpdated get the full
            // point, with X kept, and are responsible for persisting it.
            gc.Y = (double)avalue;
            OnGeometryUpdated(aid, gc);
        }

        /// <summary>
        /// Sets the value of the field as a string allowing us to strip out any non-literal characters that happen to be entered in
        /// such as the word 'feet'.
        /// </summary>
        /// <param name="aid">A.id.</param>
        /// <param name="value">The value.</param>
        public override void SetValue(int aid, object value)
        {
            // The base stores first. The string cast below throws for non-string input after that
            // store.
            base.SetValue(aid, value);

            // Storage-unit Y is parsed from the view text.
            double newValue = NumericConversionHandler.StorageDoubleFromViewString((string)value);
            // The update event is raised, then the pending edit is cancelled so it does not
            // overwrite the point.
            SetAttributeValue(aid, newValue);
            ((IEditableObject)this).CancelEdit();
        }

        #endregion

        #region Events
        /// <summary>
        /// Occurs when [geometry updated].
        /// </summary>
        public event GeometryUpdatedEventHandler GeometryUpdated;

        /// <summary>
        /// Called when [geometry updated].
        /// </summary>
        /// <param name="aid">The aid.</param>
        /// <param name="apoint">The apoint.</param>
        protected void OnGeometryUpdated(int aid, GeometryPoint apoint)
        {
            // With no subscribers the new Y goes nowhere.
            if (GeometryUpdated != null)
            {
                GeometryUpdated(this, new GeometryUpdatedEventArgs(aid, apoint));
            }
        }
        #endregion

    }
}
