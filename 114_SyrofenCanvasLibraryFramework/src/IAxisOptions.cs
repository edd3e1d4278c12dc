/*
 * Declares the settings of one canvas axis as a storable, nameable and cloneable object. It holds
 * separate metric and US scales, separate increments with a default for each, and an integer
 * direction type. It also holds either automatic scaling or a fixed minimum and maximum. CopyFrom
 * takes an untyped object.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface IAxisOptions : IStorageAtom, INamable, ICloneable
    {
        double MetricScale { get;
            set;
        }

        double USScale { get;
            set;
        }

        int DirectionType { get;
            set;
        }

        bool AutomaticScaling { get; set; }
        double Minimum { get; set; }
        double Maximum { get; set; }

        double MetricIncrement {get;
            set;
        }

        double USIncrement { get;
            set;
        }

        double DefaultMetricIncrement { get; set; }
        double DefaultUSIncrement { get; set; }

        void CopyFrom(object axisOptions);
    }
}
