/*
 * Extends the domain, project and general application model interfaces with two members: access to
 * a flex table manager element factory, and a lookup that returns the label for a flex table type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Application
{

    public interface IFlexTableApplicationModel : IDomainApplicationModel, IProjectApplicationModel, IApplicationModel
    {
        [SuppressMessage("Blocker Code Smell", "S3953:\"Enum.ToString\" calls should be replaced with \"nameof\"", Justification = "<Pending>")]
        IFlexTableManagerElementFactory FlexTableManagerElementFactory { get; }
        string FlexTableLabelFor(FlexTableManagerTreeEditorModel.FlexTableType flexTableType);
    }

}
