/*
 * Two cardinalities; OneToMany is 0 and so the default.
 */
namespace Syrofen.Domain
{
    public enum ReferenceCardinality
    {
        OneToMany,
        OneToOne
    }
}
