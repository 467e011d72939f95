/*
 * Terminal provider of the join chain: it ignores its input and always returns null, meaning no
 * joined profile.
 */
using System.Collections.Generic;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers.PofilesJoin
{
	public class EmptyProfileJoinProvider : IValueProvider<List<WallInfo>, IJoinedWallProfile>
	{
		public IJoinedWallProfile Provide(List<WallInfo> item)
		{
			return null;
		}
	}
}
