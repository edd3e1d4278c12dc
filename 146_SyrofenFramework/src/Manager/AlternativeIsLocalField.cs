using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;


namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Provides access to the local/inherit value for an alternative in a scenario.
    /// <para>True means that the alternative is local to the current scenario.</para>
    /// <para>False means that the alternative is being inherited.</para>
    /// </summary>
	public class AlternativeIsLocalField : EditFieldBase
	{
		#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AlternativeIsLocalField"/> class.
        /// </summary>
        /// <param name="alternativetype">The alternativetype.</param>
        /// <param name="domainDataSet">The domain data set.</param>
		public AlternativeIsLocalField(IAlternativeType alternativetype, IDomainDataSet domainDataSet)
            : base(domainDataSet, null)
		{
            // Id, Name and Label all come from this alternative type.
            m_alternativetype=alternativetype;
		}

		#endregion

        #region IField Members

        public override Object Clone()
        {
            return new AlternativeIsLocalField(AlternativeType, DomainDataSet);
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default val.</value>
		public override Object DefaultValue
		{
			get { return false; }
		}

        /// <summary>
        /// Gets the type of data that is stored in this field.
        /// </summary>
        /// <value>The type of data that is stored in this field.</value>
		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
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
            get { return m_alternativetype.Label; }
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
            // The Name ends in "alternativeIsLocal", which keeps it distinct from the
            // ScenarioField name for the same alternative type.
            get { return AlternativeType.Name + "alternativeIsLocal"; }
		}

        /// <summary>
        /// Gets the value for an provided element.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <returns></returns>
		public override Object GetValue(int elementID)
		{
            return ((IScenario)DomainDataSet.ScenarioManager.Element(elementID)).IsAlternativeLocal(AlternativeType.Id);
		}

        /// <summary>
        /// Sets the value for a provided element.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="value">The value.</param>
		public override void SetValue(int elementID, Object value)
		{
            // The value must be a boxed bool, or the cast throws.
            bool val = (bool)value;
            
            // True makes the alternative local to the scenario. False makes it inherited again.
            if (val)
            {
                ((IScenario)DomainDataSet.ScenarioManager.Element(elementID)).MakeAlternativeLocal(AlternativeType.Id);
            }
            else
            {
                ((IScenario)DomainDataSet.ScenarioManager.Element(elementID)).MakeAlternativeInherited(AlternativeType.Id);
            }

		}

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <returns><see cref="NotSupportedException"/></returns>
        public override System.Collections.IDictionary GetValues()
        {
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
            get { return m_alternativetype; }
        }
        #endregion

        #region Fields

		private IAlternativeType m_alternativetype;

        #endregion 

	}
}
