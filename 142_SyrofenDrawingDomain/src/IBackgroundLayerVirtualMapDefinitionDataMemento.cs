/*
 * Lets callers capture virtual map definition state as a memento and later restore it from one.
 */
namespace Syrofen.Drawing.Domain
{
    public interface IBackgroundLayerVirtualMapDefinitionDataMemento
    {
        VirtualMapsDefinitionDataMemento CreateBingMapMemento();
        void SetBingMapMemento(VirtualMapsDefinitionDataMemento memento);
    }
}
