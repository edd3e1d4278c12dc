/*
 * Builds and tears down the property-grid editor models for prototype elements in the storm sewer
 * product. The base class holds a map from element IDs to editor models. This subclass supplies
 * the factory hook that creates each model and, on disposal, disposes every non-null stored model
 * before clearing the map and deferring to the base.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Application;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
    public class StormSewerProductPrototypeUserControlModel : PrototypeUserControlModelBase
    {
        public StormSewerProductPrototypeUserControlModel(IDomainApplicationModel applicationModel, HmIDCollection aelementIds)
            : base(applicationModel, aelementIds)
        {
        }

        #region IDisposable Members
        public override void Dispose()
        {
            IHmIDToObjectDictionaryEnumerator enumerator = base.PrototypeEditorModelMap.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (enumerator.Value != null)
                {
                    // Storm sewer editor models get ResetDispose before Dispose; every other model
                    // is only disposed.
                    if (enumerator.Value is StormSewerElementEditorModelBase)
                    {
                        ((StormSewerElementEditorModelBase)enumerator.Value).ResetDispose();
                    }
                    ((IDomainElementEditorModel)enumerator.Value).Dispose();
                }
            }

            // Clearing happens after the loop, so the map is not changed while it is being
            // enumerated.
            base.PrototypeEditorModelMap.Clear();

            base.Dispose();
        }
        #endregion

        protected override IPropertyGridEditorModel NewPrototypeEditorModelForElementType(int elementTypeID, int prototypeElementID, IModelingElementManager prototypeManager)
        {
            bool includeHeaderText = true;
            // Both casts throw InvalidCastException if the application model or its factory is of
            // another type.
            return ((StormSewerProductEditorModelFactory)((DomainApplicationModel)ApplicationModel).EditorModelFactory).PrototypePropertyGridEditorModelFor(prototypeElementID, prototypeManager, elementTypeID, includeHeaderText);
        }

    } // end StormSewerProductPrototypeUserControlModel

}
