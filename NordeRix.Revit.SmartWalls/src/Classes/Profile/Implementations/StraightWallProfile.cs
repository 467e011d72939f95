namespace NordeRix.Revit.SmartWalls.Classes.Profile.Implementations {
    using NordeRix.ElementUtils;
    using NordeRix.Geometry;
    using NordeRix.Geometry.Extensions;
    using NordeRix.GeometryAnalyzer.Analyzers;
    using NordeRix.GeometryAnalyzer.ValueObjects;
    using NordeRix.LoggingUtility;
    using NordeRix.Revit.Extentions.Utilities;
    using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
    using NordeRix.Revit.SmartWalls.Classes.WallInformation;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.DirectContext3D;

    using System.Collections.Generic;
    using System.Linq;

    using XYZ = Autodesk.Revit.DB.XYZ;

    /// <summary>
    /// Represents a straight wall profile, encapsulating geometric and physical properties.
    /// </summary>
    public class StraightWallProfile : IWallProfile {

        /// <summary>
        /// The Revit wall element
        /// </summary>
        private Wall _wall;

        /// <summary>
        /// The wall width.
        /// </summary>
        private double _width;

        /// <summary>
        /// The wall curve array profile.
        /// </summary>
        private CurveArray _profile;

        /// <summary>
        /// The wall profile.
        /// </summary>
        private ProfileByVectors _profileByVectors;

        /// <summary>
        /// The wall openings profiles.
        /// </summary>
        private List<CurveArray> _profileOpenings;

        /// <summary>
        /// The wall normal.
        /// </summary>
        private XYZ _normal;

        /// <summary>
        /// The wall profile curves translation on normal.
        /// </summary>
        private Transform _profileCurvesTranslation;

        /// <summary>
        /// The wall profile plane.
        /// </summary>
        private Plane _profilePlane;

        /// <summary>
        /// The wall profile line.
        /// </summary>
        private Autodesk.Revit.DB.Curve _profileCurve;

        /// <summary>
        /// Gets or sets the wall information.
        /// </summary>
        /// <value>
        /// The wall information.
        /// </value>
        public OriginalWallInformation WallInfo { get; set; }

        /// <summary>
        /// Gets or sets the profile vectors.
        /// </summary>
        /// <value>
        /// The profile vectors.
        /// </value>
        public ProfileByVectors ProfileByVectors {
            // The profile vectors are built on first read from the profile and plane, which are
            // themselves built on first read, so this works before Init or InitProfile too.
            get {
                if (this._profileByVectors == null) {
                    this.CalculateProfileByVectors();
                }
                return this._profileByVectors;
            }
            set {
                this._profileByVectors = value;
            }
        }

        /// <summary>
        /// Gets or sets the wall profile projection points translation.
        /// </summary>
        /// <value>
        /// The wall profile points translation.
        /// </value>
        public Transform ProfileCurvesTranslation {
            // Built lazily from Normal and the width; with the parameterless constructor the width
            // stays zero and the translation is zero.
            get {
                if (this._profileCurvesTranslation == null) {
                    // Moves curves half the thickness against the normal, e.g. a 0.8 thick wall
                    // shifts them 0.4 toward the internal face.
                    this._profileCurvesTranslation = Transform.CreateTranslation(this.Normal.Negate() * (this._width / 2d));
                }
                return this._profileCurvesTranslation;
            }
            set {
                this._profileCurvesTranslation = value;
            }
        }

        /// <summary>
        /// Gets or sets the normal.
        /// </summary>
        /// <value>
        /// The normal.
        /// </value>
        public XYZ Normal {
            get {
                // Cached after first read, so a later change to WallElement does not refresh the
                // normal.
                if (this._normal == null) {
                    this._normal = HostObjectUtilities.GetHostObjectNormal(this.WallElement);
                }
                return this._normal;
            }
            set {
                this._normal = value;
            }
        }

        /// <summary>
        /// Gets or sets the profile line location.
        /// </summary>
        /// <value>
        /// The profile line location.
        /// </value>
        public Autodesk.Revit.DB.Curve ProfileCurve {
            get {
                // A clone is cached so later edits to this curve do not touch the wall's location
                // curve.
                if (this._profileCurve == null) {
                    this._profileCurve = LocationUtils.GetLocationCurveCurve(this._wall).Clone();
                }
                return this._profileCurve;
            }
            set {
                this._profileCurve = value;
            }
        }

        /// <summary>
        /// Gets or sets the profile line.
        /// </summary>
        /// <value>
        /// The profile line.
        /// </value>
        public Autodesk.Revit.DB.Curve ProfileCurveByLocationLineParam {
            get {
                return this.ProfileCurve;
            }
            set {
                this._profileCurve = value;
            }
        }

        /// <summary>
        /// Gets or sets the wall element.
        /// </summary>
        /// <value>
        /// The wall element.
        /// </value>
        public Wall WallElement {
            get {
                return this._wall;
            }
            set {
                this._wall = value;
            }
        }

        /// <summary>
        /// Gets or sets the wall profile.
        /// </summary>
        /// <value>
        /// The wall profile.
        /// </value>
        public CurveArray Profile {
            get {
                // The raw profile is computed once and then shifted by ProfileCurvesTranslation,
                // so the cached profile lies on the internal face, not the location line.
                if (this._profile == null) {
                    this._profile = BaseProfileManager.CalculateProfile(this._wall);
                    this._profile = this._profile.GetCurvesTransformed(this.ProfileCurvesTranslation);
                }

                return this._profile;
            }
            set {
                this._profile = value;
            }
        }

        /// <summary>
        /// Gets or sets the wall init openings profiles.
        /// </summary>
        /// <value>
        /// The wall openings profile curves.
        /// </value>
        public List<CurveArray> OpeningsProfiles {
            get {
                // If the wall has no opening data the list becomes null and that null is passed on
                // to the transform step.
                if (this._profileOpenings == null) {
                    var wallOpeningsOutlinesAndEdges = OpeningProfilesUtilities.GetWallOpeningsOutlinesAndEdges(this._wall);
                    this._profileOpenings = wallOpeningsOutlinesAndEdges != null ? wallOpeningsOutlinesAndEdges.Select(x => x.Item2).ToList() : null;
                    this._profileOpenings = this._profileOpenings.GetCurvesTransformed(this.ProfileCurvesTranslation);
                }
                return this._profileOpenings;
            }
            set {
                this._profileOpenings = value;
            }
        }

        /// <summary>
        /// Gets or sets the wall profile plane.
        /// </summary>
        /// <value>
        /// The wall profile plane.
        /// </value>
        public Plane ProfilePlane {
            get {
                if (this._profilePlane == null) {
                    this._profilePlane = this.GetProfilePlane();
                }
                return this._profilePlane;
            }
        }

        public Autodesk.Revit.DB.Curve ProfileCurveInternal { get; set; }

        public Autodesk.Revit.DB.Curve ProfileCurveExternal { get; set; }

        /// <summary>
        /// Gets the profile plane.
        /// </summary>
        /// <returns></returns>
        public Plane GetProfilePlane() {
            // Any failure building the plane is logged and null is returned, so callers must
            // handle a null plane.
            Plane profileCurvePlane = null;
            try {
                profileCurvePlane = PlaneUtils.NewPlane(this.Normal,
                    CurveUtils.GetMiddlePointOfCurve(this.ProfileCurve));
            } catch (System.Exception ex) {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }
            return profileCurvePlane;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StraightWallProfile" /> class.
        /// </summary>
        public StraightWallProfile() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StraightWallProfile"/> class.
        /// </summary>
        /// <param name="wall">The wall.</param>
        public StraightWallProfile(Wall wall) {
            this._wall = wall;
            this._width = wall.GetThickness();
        }

        /// <summary>
        /// Initializes the profile.
        /// </summary>
        public void InitProfile() {
            this._profileCurve = this.ProfileCurve;
            this._profilePlane = this.ProfilePlane;
            this._profile = this.Profile;
            this._profileOpenings = this.OpeningsProfiles;

            // The external and internal curves sit half the thickness on each side of the location
            // curve along the normal.
            var offsetTransformExternal = Transform.CreateTranslation(this.Normal * this._width / 2d);
            var offsetTransformInternal = Transform.CreateTranslation(this.Normal.Negate() * this._width / 2d);

            this.ProfileCurveInternal = this._profileCurve.CreateTransformed(offsetTransformInternal);
            this.ProfileCurveExternal = this._profileCurve.CreateTransformed(offsetTransformExternal);

            this.CalculateProfileByVectors();
        }

        /// <summary>
        /// Calculates the profile vectors.
        /// </summary>
        private void CalculateProfileByVectors() {
            var vectors = new FrameVectorBase(this._wall).GetPV(this.Normal);
            this._profileByVectors = ProfileByVectorsAnalyzer.GetProfileByVectors(
                this.Profile.ToList(),
                this.ProfilePlane,
                vectors);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Init() {
            this._profileCurve = this.ProfileCurve;
            this._profilePlane = this.ProfilePlane;
            this._profile = this.Profile;
            this._profileOpenings = this.OpeningsProfiles;
            this.WallInfo = new OriginalWallInformation(WallElement);
        }
    }
}
