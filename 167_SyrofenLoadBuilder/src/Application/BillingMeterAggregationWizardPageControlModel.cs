/*
 * Backs the wizard page where the billing meter aggregation inputs are edited. It wraps a
 * BillingMeterAggregationModel, checks the chosen layers and fields, and copies them onto the
 * domain element. Both constructors build that inner model, from defaults or from an existing
 * element, and every other member reads only that model. Validate is meant to run before Commit,
 * since Commit copies values without checking them. Whether the context has a customer type
 * decides both whether the usage field is required and whether Run does any work.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Support;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Framework.Adapting;

using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Support;

using Syrofen.LoadBuilder.Calculations;
using Syrofen.Framework.Manager;

namespace Syrofen.LoadBuilder.Application
{
    public class BillingMeterAggregationWizardPageControlModel: LoadBuilderPageControlModelBase
    {
        #region Constructors

        /// <summary>
        /// Builds the inner model with default values. The base constructor runs first, so
        /// LoadBuilderManager, NumericPresentationManager and Context are already set when the
        /// model is created.
        /// </summary>
        public BillingMeterAggregationWizardPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel,
            InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            this.m_modelBillingMeterAggregationModel = new BillingMeterAggregationModel(this.LoadBuilderManager,
                this.NumericPresentationManager, this.Context);
        }

        /// <summary>
        /// Seeds the inner model from an existing element's data instead of defaults.
        /// </summary>
        public BillingMeterAggregationWizardPageControlModel(IMessageHandler ahandler, Domain.BillingMeterAggregation adata, 
            IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            this.m_modelBillingMeterAggregationModel = new BillingMeterAggregationModel(adata, this.LoadBuilderManager,
                this.NumericPresentationManager, this.Context);
        }

        #endregion Constructors

        #region Base Methods

        /// <summary>
        /// Disposes the inner model and then clears the field, so a second call skips the inner
        /// dispose because the reference is null by then. The base is disposed last.
        /// </summary>
        public override void Dispose()
        {
            if (m_modelBillingMeterAggregationModel != null)
            {
                m_modelBillingMeterAggregationModel.Dispose();
            }
            m_modelBillingMeterAggregationModel = null;

            base.Dispose();
        }

        public override bool Validate()
        {
            // Cleared first, so a passing run leaves no message from an earlier failed run.
            this.ValidationMessage = string.Empty;

            // A proxy is only present for layers tied to a file proxy. If bringing that file up to
            // date fails, validation stops without setting a message of its own.
            if (this.BillingMeterAggregationModel.BillingMeterLayerProxy != null &&
                !this.BillingMeterAggregationModel.BillingMeterLayerProxy.EnsureFileIsUpToDate())
            {
                return false;
            }

            if (this.BillingMeterAggregationModel.ServiceAreaLayerProxy != null &&
                !this.BillingMeterAggregationModel.ServiceAreaLayerProxy.EnsureFileIsUpToDate())
            {
                return false;
            }

            // An empty name and a layer that cannot be found fail with the same message. The first
            // failing check returns, so later checks are not reached.
            if (this.BillingMeterAggregationModel.ServiceAreaLayer == string.Empty ||
                !LoadBuilderLibrary.LayerExists(this.BillingMeterAggregationModel.ServiceAreaLayer))
            {
                this.ValidationMessage = TextManager.Current["ServiceAreaLayer_NotProvided"];
                return false;
            }

            // Compares the lowercased field name with the lowercased localized "None" text.
            if (this.BillingMeterAggregationModel.ManholeField == null ||
                (this.BillingMeterAggregationModel.ManholeField != null &&
                (this.BillingMeterAggregationModel.ManholeField == string.Empty ||
                this.BillingMeterAggregationModel.ManholeField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())))
            {
                this.ValidationMessage = TextManager.Current["ManholeField_NotProvided", TextManager.Current["ManholeField"]];
                return false;
            }

            if (this.BillingMeterAggregationModel.BillingMeterLayer == string.Empty ||
                !LoadBuilderLibrary.LayerExists(this.BillingMeterAggregationModel.BillingMeterLayer))
            {
                this.ValidationMessage = TextManager.Current["BillingMeter_NotProvided"];
                return false;
            }

            // The usage field is only required when the context has no customer type, the same
            // condition under which Run does the calculation.
            if (Context.CustomerType == null)
            {
                if (this.BillingMeterAggregationModel.UsageField == null || 
                    (this.BillingMeterAggregationModel != null && (this.BillingMeterAggregationModel.UsageField == string.Empty ||
                    this.BillingMeterAggregationModel.UsageField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())))
                {
                    this.ValidationMessage = TextManager.Current["UsageField_NotProvided"];
                    return false;
                }
            }
            
            return true;
        }

        public override void Commit()
        {
            // The element written is whichever one sits at the list view's current position when
            // Commit runs.
            Domain.BillingMeterAggregation adata = (Domain.BillingMeterAggregation) LoadBuilderManager.ElementAt(
                LoadBuilderListViewEditorModel.Position);
            adata.ManholeField = this.BillingMeterAggregationModel.ManholeField;
            adata.Label = this.BillingMeterAggregationModel.Label;
            adata.ServiceAreaLayer = BillingMeterAggregationModel.ServiceAreaLayer;
            adata.BillingMeterLayer = BillingMeterAggregationModel.BillingMeterLayer;
            // Each proxy is stored both as its serialized string and as the live object. A null
            // proxy stores a null string.
            adata.ServiceAreaLayerPWPersistenceString = BillingMeterAggregationModel.ServiceAreaLayerProxy == null ? null : BillingMeterAggregationModel.ServiceAreaLayerProxy.Serialize();
            adata.BillingMeterLayerPWPersistenceString = BillingMeterAggregationModel.BillingMeterLayerProxy == null ? null : BillingMeterAggregationModel.BillingMeterLayerProxy.Serialize();
            adata.BillingMeterLayerProxy = BillingMeterAggregationModel.BillingMeterLayerProxy;
            adata.ServiceAreaLayerProxy = BillingMeterAggregationModel.ServiceAreaLayerProxy;
            // This comparison is exact and case-sensitive, so only the exact localized None text
            // becomes an empty field name.
            if (BillingMeterAggregationModel.UsageField != TextManager.Current["None"])
            {
                adata.UsageField = this.BillingMeterAggregationModel.UsageField;
            }
            else
            {
                adata.UsageField = string.Empty;
            }
            // The model's unit is converted to a unit index before it is stored.
            adata.UsageFieldFlowUnit = UnitConversionManager.Current.UnitIndexFor(this.BillingMeterAggregationModel.UsageFieldFlowUnit);
            if (BillingMeterAggregationModel.LoadTypeField != TextManager.Current["None"])
            {
                adata.LoadTypeField = this.BillingMeterAggregationModel.LoadTypeField;
            }
            else
            {
                adata.LoadTypeField = string.Empty;
            }
        }

        /// <summary>
        /// With a customer type set, the run is skipped and reported as a success.
        /// </summary>
        public override bool Run(IProgressIndicator aindicator)
        {
            if (Context.CustomerType == null)
            {
                return base.Run(aindicator);
            }
            else
            {
                return true;
            }

        }

        #endregion Base Methods

        #region AttributeTablePageControlModel Region

        public override string Title
        {
            get { return TextManager.Current[LoadBuilderFieldNames.BillingMethodAggregationTitle]; }
        }

        public override string Description
        {
            get { return TextManager.Current["GenericFormInstructions"]; }
        }

        #endregion

        #region Public Properties

        public BillingMeterAggregationModel BillingMeterAggregationModel
        {
            get { return m_modelBillingMeterAggregationModel; }
        }

        #endregion Public Properties

        #region Helpers

        private LoadBuilderManagerListViewModel LoadBuilderManagerListViewModel
        {
            get { return (LoadBuilderManagerListViewModel)LoadBuilderListViewEditorModel; }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Created in a constructor and set to null by Dispose, so BillingMeterAggregationModel
        /// returns null after disposal.
        /// </summary>
        private BillingMeterAggregationModel m_modelBillingMeterAggregationModel;

        #endregion Private Variables
    }
}
