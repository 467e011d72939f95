/*
 * Returns an initialized profile chosen by the shape of the wall's location curve. A Line gives a
 * StraightWallProfile and an Arc gives an ArcWallProfile, each with InitProfile already called. A
 * null wall, a wall with no location curve, or any other curve type returns null.
 */
using NordeRix.CompoundStructureExtensions.Extensions;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementUtils;

namespace NordeRix.Revit.SmartWalls.Classes.Profile
{
    public class WallProfileProvider : IValueProvider<Autodesk.Revit.DB.Wall, IWallProfile>
    {
        public IWallProfile Provide(Wall item)
        {
            if (item != null)
            {
                // This copy is used only to test the curve type. Each profile class reads the
                // wall's geometry itself.
                Curve curve = LocationUtils.GetLocationCurveCurveAsCopy(item); 
                if(curve != null)
                {
                    if(curve is Line line)
                    {
                        StraightWallProfile swp = new StraightWallProfile(item);
                        swp.InitProfile();
                        return swp;
                    }
                    else if(curve is Arc arc)
                    {
                        ArcWallProfile awp = new ArcWallProfile(item);
                        awp.InitProfile();
                        return awp;
                    }
                }
            }
            return null;
        }
    }
}
