using System.IO;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.Reporting
{
    /// <summary>
    /// Finds the flex tables a report definition names: by label and folder path within the
    /// project's, the shared or the predefined tables.
    /// </summary>
    public static class FlexTableLibrary
    {
        /// <summary>
        /// The tables of the given kind; Project and Default are the open project's own.
        /// </summary>
        public static FlexTableManager GetFlexTableManager(IDomainApplicationModel applicationModel, FlexTableType flexTableType)
        {
            IDomainProject project = (IDomainProject)applicationModel.ProjectManager.CurrentProject;
            switch (flexTableType)
            {
                case FlexTableType.Shared:
                    return SharedFlexTableManager.Current(applicationModel, project.DomainDataSet);
                case FlexTableType.Predefined:
                    return SharedFlexTableManager.CurrentPredefined(applicationModel, project.DomainDataSet);
                default:
                    return ((DomainProjectBase)project).FlexTableManager;
            }
        }

        /// <summary>
        /// The id of the first table with this label (matched with case) in this folder path
        /// (matched without case), or 0 when there is none.
        /// </summary>
        public static int GetFlexTableID(IDomainApplicationModel applicationModel, string label, string path, FlexTableType flexTableType)
        {
            foreach (IElementListManagerElement element in GetFlexTableManager(applicationModel, flexTableType).Elements())
            {
                FlexTableManagerElement flexTable = element as FlexTableManagerElement;
                if (flexTable != null && flexTable.Label == label && string.Compare(GetFlexTablePath(applicationModel, flexTable, flexTableType), path, true) == 0)
                {
                    return flexTable.ID;
                }
            }
            return 0;
        }

        public static FlexTableManagerElement GetFlexTable(IDomainApplicationModel applicationModel, int flexTableID, out int domainElementTypeID, FlexTableType flexTableType)
        {
            domainElementTypeID = 0;
            foreach (IElementListManagerElement element in GetFlexTableManager(applicationModel, flexTableType).Elements())
            {
                FlexTableManagerElement flexTable = element as FlexTableManagerElement;
                if (flexTable != null && flexTable.ID == flexTableID)
                {
                    domainElementTypeID = flexTable.GetTableType();
                    return flexTable;
                }
            }
            return null;
        }

        /// <summary>
        /// The labels of the table's folders from the top down, e.g. "A\B"; a table at the top has
        /// an empty path.
        /// </summary>
        public static string GetFlexTablePath(IDomainApplicationModel applicationModel, FlexTableManagerElement flexTable, FlexTableType flexTableType)
        {
            string path = string.Empty;
            for (ITreeElementListManagerElement folder = flexTable.Parent as ITreeElementListManagerElement; folder != null; folder = folder.Parent as ITreeElementListManagerElement)
            {
                path = path.Length == 0 ? folder.Label : Path.Combine(folder.Label, path);
            }
            return path;
        }

        /// <summary>
        /// The kind of tables that holds this table: the project's, else the shared, else the
        /// predefined ones.
        /// </summary>
        public static FlexTableType GetFlexTableTypeFor(IDomainApplicationModel applicationModel, FlexTableManagerElement flexTable)
        {
            foreach (FlexTableType flexTableType in new[] { FlexTableType.Project, FlexTableType.Shared, FlexTableType.Predefined })
            {
                if (GetFlexTableManager(applicationModel, flexTableType).Elements().Contains(flexTable))
                {
                    return flexTableType;
                }
            }
            return FlexTableType.Project;
        }
    }
}
