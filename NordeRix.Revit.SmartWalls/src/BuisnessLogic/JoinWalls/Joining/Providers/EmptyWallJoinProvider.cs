/*
 * A join provider that never merges: Provide ignores its input and always returns null.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

using NordeRix.Common.ValueProviders.Interfaces;


namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers
{

    public class EmptyWallJoinProvider : IValueProvider<List<Wall>, List<Wall>>
    {

        public List<Wall>? Provide(List<Wall> item)
        {


            return null;

        }





    }
}
