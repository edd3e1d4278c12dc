/*
 * Model for the billing meter aggregation method, built on the custom meter data base model. It
 * pairs a polygon service-area layer, and a manhole field on that layer, with a point
 * billing-meter layer. With no stored method, InitializeDefaultValues picks the first polygon and
 * point layers and their first text and real fields. Otherwise it copies the stored
 * BillingMeterAggregation, turning nulls into empty strings and replacing layer names with local
 * file names from any file proxies. InitializeFieldDefinitionsImpl adds the base fields, then the
 * label, layers and a manhole choice field whose candidates ManholeFieldList computes from the
 * current service-area layer.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.LoadBuilder.Adapting
{

    public class BillingMeterAggregationModel : CustomMeterDataLoadBuilderModelBase
    {
        #region Constructors

        /// <summary>
        /// Passes a null method, so Data is null and InitializeDefaultValues takes the
        /// default-picking path.
        /// </summary>
        public BillingMeterAggregationModel(
            IDisconnectedElementManager amanager,
            NumericPresentationManager anpm,
            InputDataContext acontext)
            : this(null, amanager, anpm, acontext)
        {
        }
        public BillingMeterAggregationModel(
            BillingMeterAggregation adata,
            IDisconnectedElementManager amanager,
            NumericPresentationManager anpm,
            InputDataContext acontext)
            : base(adata, "BillingMeterAggregationModel", amanager, anpm, acontext)
        {
        }
        /// <summary>
        /// Only forwards to the base Dispose.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion // Constructors

        #region Properties
        public override LoadBuilderMethods LoadBuilderMethodType 
        {
            get
            {
                return LoadBuilderMethods.BillingMeterAggregation;
            }
        }

        /// <summary>
        /// Returns the constant 1.
        /// </summary>
        public override int ElementTypeID
        {
            get
            {
                return 1;
            }
        }
        public string LoadBuildLabel
        {
            get
            {
                return Label;
            }
            set
            {
                SetLabel(value);
            }
        }
        public string LoadBuildTypeLabel
        {
            get
            {
                return TextManager.Current[LoadBuilderFieldNames.BillingMeterAggregation];
            }
        }
        public string ServiceAreaLayer
        {
            get
            {
                return m_strServiceArea;
            }
            set
            {
                m_strServiceArea = value;
            }
        }
        public string ManholeField
        {
            get
            {
                return m_strManholeField;
            }
            set
            {
                m_strManholeField = value;
            }
        }
        /// <summary>
        /// Read-only, and reports the inherited usage field's unit; no separate result unit is
        /// stored.
        /// </summary>
        public Unit ResultFlowUnit
        {
            get
            {
                return this.UsageFieldFlowUnit;
            }
        }
        public IFileProxy ServiceAreaLayerProxy
        {
            get
            {
                return m_serviceAreaLayerPWProxy;
            }
            set
            {
                m_serviceAreaLayerPWProxy = value;
            }
        }
        #endregion // Properties

        #region Methods
        protected override void InitializeDefaultValues()
        {
            // A null Data means a new method with no saved settings, so layers are chosen from the
            // active dataset.
            if (Data == null)
            {
                ServiceAreaLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Polygon, this.Context.ActiveEnumDataset);
                BillingMeterLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Point, this.Context.ActiveEnumDataset);
                // The first-field lookup runs only when a layer name came back non-empty;
                // otherwise ManholeField keeps its empty default.
                if (ServiceAreaLayer != string.Empty)
                {
                    ManholeField = LoadBuilderLibrary.FirstFieldForLayer(ServiceAreaLayer, FieldDataType.Text, this.Context.ActiveEnumDataset);
                }
                if (BillingMeterLayer != string.Empty)
                {
                    UsageField = LoadBuilderLibrary.FirstFieldForLayer(BillingMeterLayer, FieldDataType.Real, this.Context.ActiveEnumDataset);
                }
            }
            else
            {
                SetLabel(Data.Label);
                ServiceAreaLayer = Data.ServiceAreaLayer;
                // Nulls from the stored object are turned into empty strings here and below,
                // because later checks such as ManholeFieldList compare with string.Empty.
                if (ServiceAreaLayer == null)
                {
                    ServiceAreaLayer = string.Empty;
                }
                BillingMeterLayer = Data.BillingMeterLayer;
                if (BillingMeterLayer == null)
                {
                    BillingMeterLayer = string.Empty;
                }
                LoadTypeField = Data.LoadTypeField;
                if (LoadTypeField == null)
                {
                    LoadTypeField = string.Empty;
                }
                ManholeField = Data.ManholeField;
                if (ManholeField == null)
                {
                    ManholeField = string.Empty;
                }
                // Proxies are copied before they are checked. When present, each one's
                // LocalFileName replaces the layer name read just above.
                ServiceAreaLayerProxy = Data.ServiceAreaLayerProxy;
                BillingMeterLayerProxy = Data.BillingMeterLayerProxy;
                if (ServiceAreaLayerProxy != null)
                {
                    // If the local copy cannot be brought up to date, DoNotShowException aborts
                    // the whole initialization. Because the service area is handled first, a
                    // failure here stops before the billing meter proxy, usage field and unit are
                    // set.
                    if (!ServiceAreaLayerProxy.EnsureFileIsUpToDate())
                    {
                        throw new DoNotShowException();
                    }
                    ServiceAreaLayer = ServiceAreaLayerProxy.LocalFileName;
                }
                // LocalFileName may itself be null, so the value is normalized again after the
                // proxy step.
                if (ServiceAreaLayer == null)
                {
                    ServiceAreaLayer = string.Empty;
                }

                if (BillingMeterLayerProxy != null)
                {
                    if (!BillingMeterLayerProxy.EnsureFileIsUpToDate())
                    {
                        throw new DoNotShowException();
                    }
                    BillingMeterLayer = BillingMeterLayerProxy.LocalFileName;
                }
                if (BillingMeterLayer == null)
                {
                    BillingMeterLayer = string.Empty;
                }

                // A null or empty stored usage field is shown as the localized "None" text, not as
                // a blank value.
                UsageField = string.IsNullOrEmpty(Data.UsageField) ? TextManager.Current["None"] : Data.UsageField;
                // The stored unit value is turned back into a Unit through UnitConversionManager.
                UsageFieldFlowUnit = UnitConversionManager.Current.UnitAt(Data.UsageFieldFlowUnit);
            }
        }
        #region Non-Public Methods

        protected override void InitializeFieldDefinitionsImpl()
        {
            // Base definitions are added first, so the fields below come after them in
            // FieldDefinitions.
            base.InitializeFieldDefinitionsImpl();

            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
                new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadBuildLabel, typeof(string), "label"),
                this, LoadBuilderFieldNames.LoadBuildLabel)));
            // The current ServiceAreaLayer value is passed as this definition's default; the
            // billing meter layer below works the same way.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
                new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ServiceAreaLayer, typeof(string), "label", Unit.None, null, "servicearea", string.Empty, string.Empty, ServiceAreaLayer),
                this, LoadBuilderFieldNames.ServiceAreaLayer)));
            IField flayer = new ObjectAttributeModel(
                new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ManholeField, typeof(string), "layerFields", Unit.None, null, 
                LoadBuilderFieldNames.ManholeField, string.Empty, string.Empty, ManholeField),
                this, LoadBuilderFieldNames.ManholeField);
            // The choices come from ManholeFieldList, so they are recomputed from whatever
            // ServiceAreaLayer holds when they are requested.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(flayer.Name, this, flayer, new ChoicesDelegate(this.ManholeFieldList), true));
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
                new DisconnectedAttributeDefinition(LoadBuilderFieldNames.BillingMeterLayer, typeof(string), "label", Unit.None, null, "billingmeter", string.Empty, string.Empty, BillingMeterLayer),
                this, LoadBuilderFieldNames.BillingMeterLayer)));
            
        }
        /// <summary>
        /// Nothing is cached here: each call queries the library again, and it may also change
        /// ManholeField so that it matches the returned list.
        /// </summary>
        private IList ManholeFieldList(IFieldDefinition afd, int aintIndexOrPosition)
        {
            IList ilist = new System.Collections.ArrayList(1);
            // While the model is still initializing, the method returns "None" without querying
            // the library, and ManholeField is left unchanged.
            if (Initializing)
            {
                ilist.Add(TextManager.Current["None"]);
                return ilist;
            }
            string layerName = ServiceAreaLayer;
            // A blank or unknown service-area layer yields a one-item "None" list.
            if (layerName == string.Empty || LoadBuilderLibrary.LayerExists(layerName) == false)
            {
                IList il = new System.Collections.ArrayList(1);
                il.Add(TextManager.Current["None"]);
                return il;
            }
            // Text and Real fields of the service-area layer are the manhole candidates.
            ilist = LoadBuilderLibrary.Fields(layerName, new FieldDataType[] { FieldDataType.Text, FieldDataType.Real }, this.Context.ActiveEnumDataset);
            // When no candidates are found, "None" is added to the list the library returned, and
            // that list is what the method returns.
            if (ilist.Count == 0)
            {
                ilist.Add(TextManager.Current["None"]);
            }
            else if (ManholeField == string.Empty || ManholeField == null)
            {
                // A blank ManholeField takes the first candidate.
                ManholeField = (string) ilist[0];
            }
            else if (!ilist.Contains(ManholeField))
            {
                // A selection not among the current layer's fields, such as a name kept after
                // switching layers, is replaced by the first candidate.
                ManholeField = (string) ilist[0];
            }
            return ilist;
        }
        #endregion // Non-Public Methods
        #endregion // Methods

        #region Non-Public Members

        #region Non-Public Properties

        #endregion // // Non-Public Properties

        #region Non-Public Data Members
 
        #endregion // Non-Public Data Members

        #region Non-Public Methods
        /// <summary>
        /// Casts the stored method on each read. A null method stays null, and a method of another
        /// type throws InvalidCastException.
        /// </summary>
        BillingMeterAggregation Data
        {
            get
            {
                return (BillingMeterAggregation) LoadBuilderMethod;
            }
        }
        /// <summary>
        /// Backing fields start as empty strings so the string.Empty checks above work before any
        /// data is loaded.
        /// </summary>
        string m_strServiceArea = string.Empty;
        string m_strManholeField = string.Empty;
        private IFileProxy m_serviceAreaLayerPWProxy;

        #endregion // Non-Public Methods

        #endregion // Non-Public Members
    }
}
