using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// Geometry of a storage chamber. The shape values (rise, span, radii, wall thickness) sit beside
  /// precomputed level-width and depth-volume-per-length curves. Nothing in this contract keeps the
  /// curves in step with the shape values. StartSectionLength and EndSectionLength apply only when
  /// SectionLengthVaries is true. The contract exposes no way to change a chamber's state.
  /// </summary>
  public interface IStorageChamberSystem : IHHElement, IEditLabeled, IDisposable {
    /// <summary>
    /// Gets the effective length.
    /// </summary>
    /// <value>The effective length.</value>
    double EffectiveLength { get; }
    /// <summary>
    /// Gets the storage multiplier.
    /// </summary>
    /// <value>The storage multiplier.</value>
    double StorageMultiplier { get; }
    /// <summary>
    /// Gets the default spacing.
    /// </summary>
    /// <value>The default spacing.</value>
    double DefaultSpacing { get; }
    /// <summary>
    /// Gets a value indicating whether [section length varies].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [section length varies]; otherwise, <c>false</c>.
    /// </value>
    bool SectionLengthVaries { get; }
    /// <summary>
    /// Gets the length of the start section.
    /// </summary>
    /// <value>The length of the start section.</value>
    double StartSectionLength { get; }
    /// <summary>
    /// Gets the length of the end section.
    /// </summary>
    /// <value>The length of the end section.</value>
    double EndSectionLength { get; }
    /// <summary>
    /// Gets the manufacturer.
    /// </summary>
    /// <value>The manufacturer.</value>
    string Manufacturer { get; }
    /// <summary>
    /// Gets the website.
    /// </summary>
    /// <value>The website.</value>
    string Website { get; }
    /// <summary>
    /// Gets the type of the storm storage chamber.
    /// </summary>
    /// <value>The type of the storm storage chamber.</value>
    StorageChamberType StorageChamberType { get; }
    /// <summary>
    /// Gets the wall thickness.
    /// </summary>
    /// <value>The wall thickness.</value>
    double WallThickness { get; }
    /// <summary>
    /// Gets the rise.
    /// </summary>
    /// <value>The rise.</value>
    double Rise { get; }
    /// <summary>
    /// Gets the span.
    /// </summary>
    /// <value>The span.</value>
    double Span { get; }
    /// <summary>
    /// Gets the maximum hydraulic diameter.
    /// </summary>
    /// <value>The maximum hydraulic diameter.</value>
    double Diameter { get; }
    /// <summary>
    /// Gets the area of the full section of the chamber.
    /// </summary>
    /// <value>The cross-sectional area.</value>
    double FullArea { get; }
    /// <summary>
    /// Gets the bottom radius.
    /// </summary>
    /// <value>The bottom radius.</value>
    double BottomRadius { get; }
    /// <summary>
    /// Gets the corner radius.
    /// </summary>
    /// <value>The corner radius.</value>
    double CornerRadius { get; }
    /// <summary>
    /// Gets the bottom distance.
    /// </summary>
    /// <value>The bottom distance.</value>
    double BottomDistance { get; }
    /// <summary>
    /// Gets the top radius.
    /// </summary>
    /// <value>The top radius.</value>
    double TopRadius { get; }
    /// <summary>
    /// Gets the maximum width of the chamber.
    /// </summary>
    /// <value>The width.</value>
    double MaximumWidth { get; }
    /// <summary>
    /// Gets the level-width curve.
    /// </summary>
    /// <value>The level width curve.</value>
    ISeries<ILevelWidth> LevelWidthCurve  { get; }
    /// <summary>
    /// Gets the depth-volume per length curve.
    /// </summary>
    /// <value>The depth volume per length curve.</value>
    ISeries<IDepthVolumePerLength> DepthVolumePerLengthCurve  { get; }
  }
}
