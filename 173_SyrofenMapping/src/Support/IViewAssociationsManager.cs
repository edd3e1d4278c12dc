/*
 * Tracks a symbology definition id and a scenario id per view index, plus a view mode for each
 * kind. Both setters take a suppressEvents flag, and the mode setters also take the active view
 * index.
 */
using Haframework = Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public interface IViewAssociationsManager
    {                     
        Haframework.Support.ViewAssociationsMode SymbologyDefinitionsViewMode { get; }        

        Haframework.Support.ViewAssociationsMode ScenarioViewMode { get; }
        
        ViewAssociation[] GetViewAssociations();
                        
        int GetSymbologyDefinitionID(int viewIndex);

        void SetSymbologyDefinitionID(int viewIndex, int symbologyDefinitionId, bool suppressEvents);

        int GetScenarioID(int viewIndex);

        void SetScenarioID(int viewIndex, int scenarioId, bool suppressEvents);

        void SetScenarioViewMode(Haframework.Support.ViewAssociationsMode viewAssociationMode, int activeViewIndex);

        void SetSymbologyDefinitionsViewMode(Haframework.Support.ViewAssociationsMode viewAssociationMode, int activeViewIndex);
    }
}
