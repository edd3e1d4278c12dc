using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Application.StormEvents {
    /// <summary>
    /// Form model for the IDF storm selector dialog. It wraps an element, which is a data set or a
    /// storm events collection here, in an editor model that is created on first use and disposed
    /// with the form.
    /// </summary>
    public class IDFStormSelectorFormModel : SyrofenFormModel {
        private SingleElementEditorModelBase _editorModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="IDFStormSelectorFormModel"/> class.
        /// </summary>
        /// <param name="applicationModel">The application model.</param>
        /// <param name="element">The element.</param>
        public IDFStormSelectorFormModel(IApplicationModel applicationModel, object element)
            : this("IDFStormSelectorFormModel", applicationModel, element) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IDFStormSelectorFormModel"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="applicationModel">The application model.</param>
        /// <param name="element">The element.</param>
        public IDFStormSelectorFormModel(string name, IApplicationModel applicationModel, object element)
            : base(name, applicationModel) {
            Element = element;
        }

        /// <summary>
        /// Oks this instance.
        /// </summary>
        public override void Ok() {
            // Ok commits the selection so callers can read SelectedIDFStorm once the dialog
            // returns OK. Cancel reverts the edit instead.
            ChicagoStormEditorModel.Commit();
            base.Ok();
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public override void Cancel() {
            ChicagoStormEditorModel.CancelEdit();
            base.Cancel();
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose() {
            if (_editorModel != null) {
                _editorModel.Dispose();
            }
            _editorModel = null;
            base.Dispose();
        }

        /// <summary>
        /// Gets the storm editor model.
        /// </summary>
        /// <value>The storm editor model.</value>
        public SingleElementEditorModelBase ChicagoStormEditorModel {
            get {
                if (_editorModel == null) {
                    // Created on first access. Subclasses pick the editor type by overriding
                    // NewChicagoStormEditorModel, as the time interval prompt, which reuses this
                    // dialog, relies on.
                    _editorModel = NewChicagoStormEditorModel(Element);
                }
                return _editorModel;
            }
        }

        /// <summary>
        /// Creates the editor model for the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        protected virtual SingleElementEditorModelBase NewChicagoStormEditorModel(object element) {
            // Override this to show a different editor in the same dialog. The element is passed
            // through unchanged.
            return new IDFStormSelectorEditorModel(element);
        }

        /// <summary>
        /// Gets or sets the element.
        /// </summary>
        /// <value>The element.</value>
        private object Element { get; set; }
    }
}
