/*
 * Builds placeholder parameter entries that are identified by three GUID strings held in the
 * static fields, and lets callers recognize those entries later by comparing a uid against the
 * same strings. The factory methods attach localized captions through TranslationUtilities, with
 * English fallback text. The Is methods read the current field values, so an entry matches only
 * while its uid equals the value its factory used.
 */
using NordeRix.BimCore.Enums;
using NordeRix.BimCore.Models.Parameters;
using NordeRix.ElementExtentions;
using NordeRix.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
	public static class AdditionalCalculatedParamInfoUtils
	{
		public static string ByConfigParamGuid = "6D0E0173-3C21-4896-B996-9FB0F8EF743B";

		public static string CreateSharedParamGuid = "9F2B2CB6-2F4E-4915-B0DB-F47B31083911";

		public static string CalculatedSortMarkParamGuid = "954C61B0-1066-4FE2-89EE-4832D32C8857";

		public static ParamInfo ConstructByConfigurationParamInfo()
		{
			return new ParamInfo(ByConfigParamGuid, TranslationUtilities.GetText("globalCaptionParameterByConfiguration", "<Select Predefined Configuration with Parameter>"));
		}

		public static ParamInfo ConstructCreateSharedParamParamInfo()
		{
			return new ParamInfo(CreateSharedParamGuid, TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem", "<Create New Shared Parameter>"));
		}

		/// <summary>
		/// Same uid and caption as ConstructCreateSharedParamParamInfo, but built as a
		/// ParameterInfo flagged Virtual with StorageType.None.
		/// </summary>
		public static ParameterInfo ConstructCreateSharedParamParameterInfo()
		{
			return new ParameterInfo(TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem", "<Create New Shared Parameter>"), StorageType.None)
			{
				Virtual = true,
				Uid = CreateSharedParamGuid
			};
		}

		/// <summary>
		/// Fills the entry through property setters and marks it calculated, integer-typed and
		/// read-only.
		/// </summary>
		public static ParamInfo ConstructSortMarkNumberParameterData()
		{
			ParamInfo paramInfo = new ParamInfo();
			paramInfo.Uid = CalculatedSortMarkParamGuid;
			paramInfo.Name = TranslationUtilities.GetText("globalCaptionSortMarkNumber", "Sort Mark Number");
			paramInfo.Source = ParameterSource.Calculated;
			paramInfo.ParamStorageType = StorageType.Integer;
			paramInfo.IsReadOnly = true;
			return paramInfo;
		}

		/// <summary>
		/// Uses C# string equality, which is ordinal and case-sensitive, so a lowercase spelling of
		/// the GUID or a null uid returns false.
		/// </summary>
		public static bool IsByConfigParam(this string uid)
		{
			return uid == ByConfigParamGuid;
		}

		public static bool IsCreateSharedParamGuid(this string uid)
		{
			return uid == CreateSharedParamGuid;
		}

		public static bool IsCalculatedSortMarkParamGuid(this string uid)
		{
			return uid == CalculatedSortMarkParamGuid;
		}
	}
}
