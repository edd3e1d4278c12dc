/*
 * Enumerations for the origin of a definition set and the kinds of node in a definition tree.
 */
namespace Syrofen.DesignStandards
{
  public enum DesignStandardDefinitionManagerType
  {
    Project = 0,
    Shared,
    Predefined
  }

  public enum DesignStandardDefinitionNodeType
  {
    Root,
    DesignStandardDefinitionElement,
    Folder
  }
}
