namespace Syrofen.Domain
{
    public enum ReferenceCardinality
    {
        /// <summary>
        /// OneToMany is 0, so an unset value reads as one-to-many.
        /// </summary>
        OneToMany,
        OneToOne,
        // Another name the storm-sewer sanitary hydrographs (139) use.
        ZeroToOne = OneToOne
    }
}
