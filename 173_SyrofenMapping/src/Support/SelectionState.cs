/*
 * Selection count that IFeatureManager.GetSelectionState returns: none, one or many.
 */
namespace Syrofen.Mapping.Support
{
public enum SelectionState {None, One, Many
}

}
