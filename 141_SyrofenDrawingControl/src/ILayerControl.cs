/*
 * Contract for a control that manages an ordered list of layer definitions. One set of events
 * reports user commands: insert, edit, rename, delete, shift up and shift down. A second set
 * reports changes made to the list, and a third reports per-layer changes to visibility, symbol,
 * label, style, size and selection. Methods add, remove, shift, edit and rename definitions,
 * either by the definition itself or by its index. LoadLayerControl takes a
 * LayerDefinitionFormModel, and FormModel exposes one.
 */
using Syrofen.Drawing.Control.Application;

namespace Syrofen.Drawing.Control
{
    public interface ILayerControl
    {
        event InsertLayerEventHandler InsertLayerClicked;
        event EditLayerEventHandler EditLayerClicked;
        event RenameLayerEventHandler RenameLayerClicked;
        event System.EventHandler DeleteLayerClicked;
        event System.EventHandler ShiftUpClicked;
        event System.EventHandler ShiftDownClicked;

        event LayerEventHandler LayerDefinitionAdded;
        event LayerEventHandler LayerDefinitionEdited;
        event LayerEventHandler LayerDefinitionRenamed;
        event LayerEventHandler LayerDefinitionDeleted;
        event LayerEventHandler LayerDefinitionShiftedUp;
        event LayerEventHandler LayerDefinitionShiftedDown;
        event System.EventHandler AllLayerDefinitionsDeleted;

        event LayerEventHandler LayerDefinitionVisibilityChanged;
        event LayerEventHandler LayerDefinitionSymbolChanged;
        event LayerEventHandler LayerDefinitionLabelChanged;
        event LayerEventHandler LayerDefinitionSymbolStyleChanged;
        event LayerEventHandler LayerDefinitionSymbolSizeChanged;
        event LayerEventHandler LayerDefinitionSelected;

        int AddLayerDefinition(ILayerDefinition layerDefinition);

        void RemoveLayerDefinition(ILayerDefinition layerDefinition);

        void RemoveLayerDefinitionAt(int index);

        void RemoveAllLayerDefinitions();

        /// <summary>
        /// Each shift method takes a definition, or its index, together with the number of places
        /// to move it.
        /// </summary>
        void ShiftLayerDefinitionUp(ILayerDefinition layerDefinition, int amount);

        void ShiftLayerDefinitionUpAt(int index, int amount);

        void ShiftLayerDefinitionDown(ILayerDefinition layerDefinition, int amount);

        void ShiftLayerDefinitionDownAt(int index, int amount);

        void EditLayerDefinition(ILayerDefinition layerDefinition);

        void RenameLayerDefinition(ILayerDefinition layerDefinition, string newName);

        void RenameLayerDefinitionAt(int index, string newName);

        LayerDefinitionFormModel FormModel { get;}

        void LoadLayerControl(LayerDefinitionFormModel formmodel );
    }
}
