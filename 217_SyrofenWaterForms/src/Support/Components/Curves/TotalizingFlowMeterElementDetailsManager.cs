/*
 * Holds a list of TotalizingFlowMeterElementDetails entries and describes six columns over them:
 * element label, element type label, and net, negative, positive and total volumes. Each column is
 * bound by name to the property of the same name on the details class. Compute runs every entry
 * over the same start and stop indexes under one progress task, passing each entry the batch size
 * and flags, so only the first entry begins the task and the manager ends it. The field collection
 * and its name lookup are built together on first request. New entries are created from argument
 * arrays of three or four items.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class TotalizingFlowMeterElementDetailsManager : SelectableObjectListManagerBase, 
                                                            ICollectionFieldListManager
	{
        #region Member Variables
        IDomainDataSet          m_domainDataSet     = null;
        FieldCollection         m_fields            = null;
        IDictionary             m_fieldDictionary   = null;
        #endregion

        #region Constructors
        public TotalizingFlowMeterElementDetailsManager( IDomainDataSet domainDataSet)
        {
            m_domainDataSet   = domainDataSet;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The indicator is used here without a null check, although each element accepts null.
        /// Each element gets the batch size, an end-task flag of false and a begin-task flag only
        /// at index 0, which is the three-argument form it expects. Every element that runs to the
        /// end adds one step, so three such elements fill a task of three steps.
        /// </summary>
        public void Compute( int startIndex, int stopIndex, IProgressIndicator progressIndicator  )
        {
            progressIndicator.AddTask( TextManager.Current["TFM_ProcessingElements"] );
            progressIndicator.IncrementTask();
        
            for (int i = 0; i < Count; i++)
            {
                TotalizingFlowMeterElementDetails element = 
                    (TotalizingFlowMeterElementDetails)Elements()[i];

                element.Compute(startIndex, stopIndex, progressIndicator, 
                                                            Count, false, i == 0);     
            }

            progressIndicator.EndTask();
            progressIndicator.Done();
        }
        #endregion

        #region Overriden Methods
        public int Insert(int position)
		{
			return 0;
        }

        /// <summary>
        /// The fields and their name lookup are built on the first call and reused afterwards.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (m_fields == null)
            {
                InitializeFields();
            }

            return m_fields;
        }

        /// <summary>
        /// Empties the underlying element list directly.
        /// </summary>
        public void Clear()
        {
            Elements().Clear();
        }

        /// <summary>
        /// Builds the fields if needed; a name not in the Hashtable gives null.
        /// </summary>
        public IField Field( string name )
        {
            if (m_fields == null)
            {
                InitializeFields();
            }

            return (IField) FieldDictionary[name];
        }
        #endregion

        #region Properties
        public override Type ElementType
        {
            get{ return typeof(TotalizingFlowMeterElementDetails);}
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// With four items, index 0 is not read, index 1 is the element id, and indexes 2 and 3 are
        /// the positive and negative volumes. With three items they are the element id, the flow
        /// series and the time series in seconds, which builds the form Compute can integrate. Any
        /// other count returns null.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            TotalizingFlowMeterElementDetails calc = null;

            if (aarrayArgs.Length == 4)
            {
                calc = new TotalizingFlowMeterElementDetails(DomainDataSet,
                                                       (int)aarrayArgs[1],
                                                       (double)aarrayArgs[2],
                                                       (double)aarrayArgs[3]);
            }

            if( aarrayArgs.Length == 3 )
            {
                calc = new TotalizingFlowMeterElementDetails(DomainDataSet,
                                                       (int)aarrayArgs[0],
                                                       (double[])aarrayArgs[1],
                                                       (double[])aarrayArgs[2]);
            }

            return calc;
        }

        /// <summary>
        /// Leaves new entries as their constructor built them.
        /// </summary>
        protected override void SetDefaultValues( int aiPosition )
        {
            
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Each definition names a string or double attribute, its label key and its category; the
        /// names match the details properties bound in InitializeFields.
        /// </summary>
        private IAttributeDefinition NewElementTypeLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition( "ElementTypeLabel",
                                                        typeof(string), string.Empty, Unit.None,
                                                        ChoiceValidaterFactory.Current.None(),
                                                        "ElementTypeLabelLabel", "domainStandardFieldsCategory",
                                                        null, string.Empty )
                                                        ;
		}

        private IAttributeDefinition NewLabelAttributeDefinition( )
        {
            return new DisconnectedAttributeDefinition( "ElementLabel",
                                                        typeof(string), string.Empty, Unit.None,
                                                        ChoiceValidaterFactory.Current.None(),
                                                        "ElementLabelLabel", "domainStandardFieldsCategory",
                                                        null, string.Empty );
		}

        /// <summary>
        /// The four volume definitions share the cubic-foot unit and display formatter and a
        /// default of 0.0; only the name and the label key differ.
        /// </summary>
        private IAttributeDefinition NewNetVolumeAttributeDefintiion()
        {
            return new DisconnectedAttributeDefinition( "NetVolume",
                                                        typeof(double), 
                                                        NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.CubicFootVolumnDisplay ), 
                                                        Unit.CubicFeet,
                                                        ChoiceValidaterFactory.Current.None(),
                                                        "TotalizingFlowMeterCalculatorNetVolume", "domainStandardFieldsCategory", 
                                                        null, 0.0 );
        }

        private IAttributeDefinition NewPositiveVolumeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition( "PosVolume",
                                                        typeof(double), 
                                                        NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.CubicFootVolumnDisplay ),                                                        
                                                        Unit.CubicFeet,
                                                        ChoiceValidaterFactory.Current.None(),
                                                        "TotalizingFlowMeterCalculatorPositiveVolume", "domainStandardFieldsCategory", 
                                                        null, 0.0 );
            
        }

        private IAttributeDefinition NewNegativeVolumeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition( "NegVolume",
                                                        typeof(double), 
                                                        NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.CubicFootVolumnDisplay ), 
                                                        Unit.CubicFeet,
                                                        ChoiceValidaterFactory.Current.None(),
                                                        "TotalizingFlowMeterCalculatorNegativeVolume", "domainStandardFieldsCategory", 
                                                        null, 0.0 );

        }

        private IAttributeDefinition NewTotalVolumeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition( "TotVolume",
                                                        typeof(double), 
                                                        NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.CubicFootVolumnDisplay ), 
                                                        Unit.CubicFeet,
                                                        ChoiceValidaterFactory.Current.None(),
                                                        "TotalizingFlowMeterCalculatorTotalVolume", "domainStandardFieldsCategory", 
                                                        null, 0.0 );            

        }
        
        /// <summary>
        /// The order of adds fixes the column order and the indexes 0 to 5 used for the name
        /// lookup. Each column model pairs a definition with this list and the details property it
        /// reads.
        /// </summary>
        private void InitializeFields()
        {
            m_fields = new Syrofen.Support.Support.FieldCollection();

            Fields.Add( new ObjectListAttributeModel( NewLabelAttributeDefinition(), this, "ElementLabel" ) );
            Fields.Add( new ObjectListAttributeModel( NewElementTypeLabelAttributeDefinition(), this, "ElementTypeLabel" ) );
            Fields.Add( new ObjectListAttributeModel( NewNetVolumeAttributeDefintiion(), this, "NetVolume" ) );
            Fields.Add( new ObjectListAttributeModel( NewNegativeVolumeAttributeDefinition(), this, "NegVolume" ) );
            Fields.Add( new ObjectListAttributeModel( NewPositiveVolumeAttributeDefinition(), this, "PosVolume" ) );
            Fields.Add( new ObjectListAttributeModel( NewTotalVolumeAttributeDefinition(), this, "TotVolume" ) );

            // The table is keyed by each field's Name. Hashtable.Add throws on a repeated key, so
            // the six names must stay distinct. The capacity of 2 only sets the starting size.
            m_fieldDictionary = new System.Collections.Hashtable(2);
            FieldDictionary.Add( Fields[0].Name, Fields[0]);
            FieldDictionary.Add( Fields[1].Name, Fields[1] );
            FieldDictionary.Add( Fields[2].Name, Fields[2] );
            FieldDictionary.Add( Fields[3].Name, Fields[3] );
            FieldDictionary.Add( Fields[4].Name, Fields[4]);
            FieldDictionary.Add( Fields[5].Name, Fields[5]);
        }
        #endregion

        #region Private Properties
        private FieldCollection Fields
        {
            get{ return m_fields;}
        }
        
        private IDomainDataSet DomainDataSet
        {
            get{ return m_domainDataSet;}
        }

        private IDictionary FieldDictionary
        {
            get{ return m_fieldDictionary;}
        }

        #endregion
   }
}
