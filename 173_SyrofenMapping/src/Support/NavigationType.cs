/*
 * Two-value choice between the upstream and downstream directions.
 */
namespace Syrofen.Mapping.Support
{
public enum NavigationType{Upstream, Downstream}
}
