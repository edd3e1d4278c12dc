/*
 * Event arguments that hand a gutter section collection field and an element id delegate to
 * handlers, along with the application model passed to the base. Both values are set once in the
 * constructor and exposed read-only.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewerProduct.EditorModel.Domain.GutterSections
{
    public class GutterSectionCollectionArgs : CollectionEventArgs
    {
        public GutterSectionCollectionArgs(IApplicationModel applicationModel, ElementIdDelegate elementIdDelegate,
            IGutterSectionCollectionField gutterCollectionField)
            : base(applicationModel)
        {
            GutterSectionCollectionField = gutterCollectionField;
            ElementIdDelegate = elementIdDelegate;
        }

        public IGutterSectionCollectionField GutterSectionCollectionField { get; private set; }

        public ElementIdDelegate ElementIdDelegate { get; private set; }
    }
}
