using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Framework;


namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// This field provides access to all global and local subalternatives within a scenario.
    /// </summary>
    public class ScenarioField : EditFieldBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScenarioField"/> class.
        /// </summary>
        /// <param name="alternativetype">The alternativetype.</param>
        /// <param name="domainDataSet">The domain data set.</param>
        public ScenarioField(IAlternativeType alternativetype, IDomainDataSet domainDataSet)
            : base(domainDataSet, null)
        {
            // Every member of this field is keyed by this one alternative type. Id, Name and Label
            // all come from it.
            this.alternativetype = alternativetype;
        }

        #endregion

        #region IField Members
        public override Object Clone()
        {
            return new ScenarioField(AlternativeType, DomainDataSet);
        }

        /// <summary>
        /// Gets the cateogry name.
        /// </summary>
        /// <value>The category.</value>
        public override string Category
        {
            get { return TextManager.Current["alternativecategory"]; }
            set { }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default val.</value>
        public override Object DefaultValue
        {
            // 0 is the value returned when the scenario inherits this alternative rather than
            // holding it locally.
            get { return 0; }
        }

        /// <summary>
        /// Gets the type of data that is stored in this field.
        /// </summary>
        /// <value>The type of data that is stored in this field.</value>
        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Integer; }
        }

        /// <summary>
        /// The field's id.
        /// </summary>
        /// <value>The field's id.</value>
        public override int Id
        {
            get { return AlternativeType.Id; }
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>The label that is displayed to the user.</value>
        public override string Label
        {
            get { return alternativetype.Label; }
            set
            {
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            // The Name carries the suffix "Alternative", which gives each alternative type a
            // distinct field name. Notes looks up its text by this Name.
            get { return AlternativeType.Name + "Alternative"; }
        }

        /// <summary>
        /// Gets a user-friendly description of the field.
        /// </summary>
        /// <value>A user-friendly description of the field.</value>
        public override string Notes
        {
            get
            {
                return TextManager.Current[Name + Resources.StrFieldDefinitionSuffix];
            }
            set
            {
                base.Notes = value;
            }
        }

        /// <summary>
        /// Gets the value for an provided element.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <returns></returns>
		public override Object GetValue(int elementID)
        {
            // Only a local alternative reports its id. An inherited one reads as 0, the same as
            // DefaultValue. The cast assumes the id belongs to a scenario.
            if (((IScenario)DomainDataSet.ScenarioManager.Element(elementID)).IsAlternativeLocal(AlternativeType.Id))
            {
                return ((IScenario)DomainDataSet.ScenarioManager.Element(elementID)).AlternativeID(AlternativeType.Id);
            }

            return 0;
        }

        /// <summary>
        /// Sets the value for a provided element.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="value">The value.</param>
		public override void SetValue(int elementID, Object value)
        {
            // Values of 0 or less are ignored, so writing 0 does not make the alternative
            // inherited. The value must be a boxed int, or the cast throws.
            if ((int)value > 0)
            {
                ((IScenario)DomainDataSet.ScenarioManager.Element(elementID)).AlternativeID(AlternativeType.Id, (int)value);
            }
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <returns><see cref="NotSupportedException"/></returns>
        public override System.Collections.IDictionary GetValues()
        {
            // This field only reads or writes one scenario at a time.
            throw new NotSupportedException("GetValues for " + GetType().ToString() + " not supported.");
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="val">The val.</param>
        /// <exception cref="NotSupportedException"></exception>
        public override void SetValues(SetValuesOperation operation, object val)
        {
            throw new NotSupportedException("SetValues for " + GetType().ToString() + " not supported.");
        }

        #endregion

        #region Properties

        private IAlternativeType AlternativeType
        {
            get { return alternativetype; }
        }
        #endregion

        #region Fields

        private IAlternativeType alternativetype;

        #endregion

    }
}
