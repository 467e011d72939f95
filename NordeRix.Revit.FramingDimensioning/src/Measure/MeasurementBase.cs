namespace NordeRix.Revit.FramingDimensioning.BusinessLogic.Measure;

/// <summary>
/// Represents the base class for measurements, encapsulating common properties and methods
/// for measurement operations related to Revit elements.
/// </summary>
using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using Enums;
using System.Collections.Generic;

public class MeasurementBase
{
    /// <summary>
    /// Gets or sets the real measurement direction in sloped structural framing.
    /// </summary>
    /// <value>The real measurement direction in sloped structural framing.</value>
    public XYZ RealMeasurementDirectionInSlopedStrFraming { get; set; }

    /// <summary>
    /// Gets or sets the perpendicular to real measurement direction in sloped structural framing.
    /// </summary>
    /// <value>The perpendicular to real measurement direction in sloped structural framing.</value>
    public XYZ PerpendicularToRealMeasurementDirectionInSlopedStrFraming { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to flip the dimension.
    /// </summary>
    /// <value><c>true</c> if the dimension should be flipped; otherwise, <c>false</c>.</value>
    public bool FlipDimension { get; set; }

    /// <summary>
    /// Gets or sets the measure line.
    /// </summary>
    /// <value>The measure line.</value>
    public virtual Line MeasureLine { get; set; }

    /// <summary>
    /// Gets or sets the references.
    /// </summary>
    /// <value>The references.</value>
    public virtual ReferenceArray References { get; set; }

    /// <summary>
    /// Gets or sets the duplicate references.
    /// </summary>
    /// <value>The duplicate references.</value>
    public virtual Dictionary<string, Reference> DuplicateReferences { get; set; }

    /// <summary>
    /// Gets or sets the direction.
    /// </summary>
    /// <value>The direction.</value>
    public virtual XYZ Direction { get; set; }

    /// <summary>
    /// Gets or sets the type of the measurement category.
    /// </summary>
    /// <value>The type of the measurement category.</value>
    public MeasurementCategory MeasurementCategoryType { get; set; }

    /// <summary>
    /// Gets or sets the tag.
    /// </summary>
    /// <value>The tag.</value>
    public string Tag { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="MeasurementBase"/> class.
    /// </summary>
    public MeasurementBase()
    {
        // The References, DuplicateReferences and Direction setters are virtual, so a derived
        // override runs here, before that class's own constructor body.
        Initialize();
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void Initialize()
    {
        // Both collections start empty, so callers can add to them without a null check.
        References = new ReferenceArray();
        DuplicateReferences = new Dictionary<string, Reference>();
        // Direction starts as the zero vector rather than null, so it has no usable direction
        // until a caller sets one.
        Direction = XYZ.Zero;
    }

    /// <summary>
    /// Moves the measure line to the specified point.
    /// </summary>
    /// <param name="point">The point.</param>
    public virtual void MoveTo(XYZ point)
    {
        // The returned line replaces the stored one. The constructor never sets MeasureLine, so it
        // must be assigned before this is called.
        MeasureLine = MeasureLine.MoveTo(point);
    }

    /// <summary>
    /// Determines whether framing is set to sloped
    /// </summary>
    public bool IsSlopedStrFraming()
    {
        // This reads only the category. The two sloped-direction vectors stay null unless set
        // separately.
        return MeasurementCategoryType == MeasurementCategory.Sloped;
    }
}
