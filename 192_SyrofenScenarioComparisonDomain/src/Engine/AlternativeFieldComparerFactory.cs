using System;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Domain.Engine
{
    /// <summary>
    /// A factory class that provides instances of classes that implement <see cref="IAlternativeFieldComparer"/>.
    /// </summary>
    public static class AlternativeFieldComparerFactory
    {
        /// <summary>
        /// Creates a new instance of a class that implements the <see cref="IAlternativeFieldComparer"/>.
        /// </summary>
        /// <param name="connType">The type of dataabase connection.</param>
        /// <returns>A new instance of a class that implements the <see cref="IAlternativeFieldComparer"/>.</returns>
        public static IAlternativeFieldComparer NewComparer(ConnectionType connType)
        {
            // Each call returns a new comparer, which must be initialized before use. Connection
            // types other than Dao and Sqlite throw ArgumentException.
            switch (connType)
            {
                case ConnectionType.Jet4pt0:
                    return new DaoAlternativeFieldComparer();
                case ConnectionType.Sqlite:
                    return new SqliteAlternativeFieldComparer();
                default:
                    throw new ArgumentException();
            }
        }
    }
}
