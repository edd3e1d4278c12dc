/*
 * Declares a contract that shows a form from a form model, a table editor model, the application
 * model and an ArcGIS helper, and returns selected element IDs as a list of integers for a project
 * application model.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using System.Collections.Generic;
using Syrofen.Support.Support;


namespace Syrofen.Framework.Adapting
{
    public interface IShowCustomerExtDForm
    {
        void ShowCustomerExtDForm(SyrofenFormModel formModel, ITableEditorModel tableModel, IApplicationModel aApplicationModel, ISyrofenArcGisHelper arcGisHelper);
        List<int> GetSelectedElements(IProjectApplicationModel appModel);
    }
}
