using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using NordeRix.Repository.Data.Factory.Interfaces;
using NordeRix.Utilities;

namespace NordeRix.BimCore.Services.Parameters.ParameterValues
{
    /// <summary>Comparers of parameter values by storage type: doubles within the tolerance, others by value.</summary>
    public class ParameterValueEqaulityComparerFactory : IFactory<IEqualityComparer<object>, StorageType>
    {
        public IEqualityComparer<object> Construct(StorageType storageType) =>
            storageType == StorageType.Double ? (IEqualityComparer<object>)new DoubleValueComparer() : EqualityComparer<object>.Default;

        private class DoubleValueComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) =>
                x == null || y == null ? x == y : Convert.ToDouble(x).IsDoublesEqual(Convert.ToDouble(y));

            public int GetHashCode(object obj) => obj == null ? 0 : DoubleUtilities.RoundTruncateSplitWall(Convert.ToDouble(obj)).GetHashCode();
        }
    }
}
