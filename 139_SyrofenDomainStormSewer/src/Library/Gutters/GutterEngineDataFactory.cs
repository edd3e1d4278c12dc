/*
 * Supplies the gutter data loader and data setter for one scenario of a domain data set, reading
 * in single mode, and adds a validation check for gutters with no sections. The loader and the
 * setter are each created on first access and reused afterward, and both are given this factory.
 */
using System;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
    public class GutterEngineDataFactory : DataLoaderFactoryBase
    {
        #region FIELDS

        private GutterDataLoader _GutterLoader;
        private GutterDataSetter _GutterSetter;

        #endregion

        #region Constructor

        public GutterEngineDataFactory(IDomainDataSet dataSet, int scenarioID)
            : base(dataSet, scenarioID, LoaderReadMethod.Single)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null for every element type; the gutter loader is exposed only through the
        /// GutterLoader property.
        /// </summary>
        public override object GetDataLoaderForType(DomainElementType domType)
        {
            return null;
        }

        public GutterDataLoader GutterLoader
        {
            get
            {
                if (_GutterLoader == null)
                {
                    _GutterLoader = new GutterDataLoader(LoaderReadMethod.Single, this);
                }

                return _GutterLoader;
            }
        }

        public GutterDataSetter GutterSetter
        {
            get
            {
                if (_GutterSetter == null)
                {
                    _GutterSetter = new GutterDataSetter(this);
                }

                return _GutterSetter;
            }
        }

        #endregion

        #region Protected Methods

        protected override void InitializeValidatorManager()
        {
            base.InitializeValidatorManager();
            // The base validators are set up first, then an error-level check keyed by
            // GutterHasNoSections is added.
            ValidationManager.AddFieldValidator(new GenericValidator(MessageKeys.GutterHasNoSections, NotificationLevel.Error, ValidationManager));
        }
        #endregion
    }
}
