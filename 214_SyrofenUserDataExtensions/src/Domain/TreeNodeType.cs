/*
 * Enum with two values that tag a tree node as either a domain element type or a UDX field.
 */
namespace Syrofen.UserDataExtensions.Domain
{
  public enum TreeNodeType
  {
    DomainElementType,
    UserDataExtensionField
  }
}
