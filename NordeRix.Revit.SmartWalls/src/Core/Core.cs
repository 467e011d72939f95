/*
 * Runs one Smart Walls command in Revit, chosen by the action string, and wraps everything it
 * changes in a transaction group. On success the group is merged into a single undo step; on any
 * other result it is rolled back. StartProtected sets up culture, logging and analytics, opens the
 * group, creates an unstarted transaction, and switches to one handler per command. Some handlers
 * run inside that shared transaction; others open their own transactions through a document
 * container. The Result each handler returns is the only thing that decides commit or rollback.
 * Most split and join handlers follow the same steps: get walls from the selection or a prompt, do
 * the work, then report walls that could not be split.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Ac.Mui.Utils;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.DataAnalytics.GoogleAnalytics;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.Geometry;
using NordeRix.Global;
using NordeRix.Licensing;
using NordeRix.LoggingUtility;
using NordeRix.LoggingUtility.ExceptionHandlingForms;
using NordeRix.ProgressBar;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.Revit.Extentions.Common.Controls;
using NordeRix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.Extentions.GravityPoint;
using NordeRix.Revit.Extentions.Utilities;
using NordeRix.Revit.FramingExtensions4D;
using NordeRix.Revit.FramingExtensions4D.Forms.HostLink;
using NordeRix.Revit.FramingExtensions4D.ViewModels.SmartWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.RepositoryProviders;
using NordeRix.Revit.SmartWalls.BuisnessLogic.Selection;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking;
using NordeRix.Revit.SmartWalls.Classes;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.Commands;
using NordeRix.Revit.SmartWalls.Properties;
using NordeRix.Revit.SmartWalls.UI.Controllers;
using NordeRix.Revit.SmartWalls.UI.InterlockSplit;
using NordeRix.Revit.SmartWalls.UI.ModelessMenu;
using NordeRix.Revit.SmartWalls.UI.ModelessMenu.Commands;
using NordeRix.Revit.SmartWalls.UI.ViewModels.InterlockingViewModels;
using NordeRix.Revit.UnitUtilities;
using NordeRix.Revit.UValue.Forms;
using NordeRix.Revit.UValue.Utils;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.View.ProfileSplitSettings;
using NordeRix.SplitExtentions.View.ViewModels;
using NordeRix.Survey.BusinessLogic;
using NordeRix.Utilities;
using NordeRix.Utilities.AppDomainUtils;
using NordeRix.Utilities.Extensions;
using Prism.Events;
using CustomMLang = Ac.Mui.Localization;
namespace NordeRix.Revit.SmartWalls.Core
{
	/// <summary>
	/// Holds the state of one command run. The static uiApp and the action string must both be set
	/// before Start, because StartProtected reads them without null checks. StartProtected fills
	/// document, uiDocument and the transaction group itself.
	/// </summary>
	internal class Core
	{
		/// <summary>
		/// Per-wall-type join and gap settings. GapConfig loads them from an XML file and saves
		/// them back on OK. While the gap form is open, CallbackFill and Callback read and update
		/// them.
		/// </summary>
		private WallTypesXmlInformation _wallTypesXML;

		/// <summary>
		/// Command key for the switch in StartProtected. It is also the localization key for
		/// transaction and group names and the event name sent to analytics. OnFailuresProcessing
		/// compares transaction names against it.
		/// </summary>
		public string action;

		public string actionParam;

		public string message;

		/// <summary>
		/// Static, so the static helpers GetWalls and GetWallsAsElements can reach the active
		/// document without an instance.
		/// </summary>
		public static UIApplication uiApp;

		public Autodesk.Revit.DB.Document document;

		public UIDocument uiDocument;

		public ElementSet elements;

		/// <summary>
		/// Outcome of the run, reset to Failed at the start of StartProtected. Any path that never
		/// assigns Succeeded, including an unknown action, therefore ends in rollback.
		/// DecomposeWallsLinkConfig also writes this field directly.
		/// </summary>
		public Result Result;

		/// <summary>
		/// StartProtected sets this and _allElements to empty collections. GapConfig works on
		/// locals with the same names, not on these fields.
		/// </summary>
		private HashSet<ElementInfoCS> _selectedElements;

		private List<ElementInfoCS> _allElements;

		/// <summary>
		/// Wraps every transaction the command commits. On success it is assimilated under the
		/// localized action name, so the whole command shows as one undo entry.
		/// </summary>
		private TransactionGroup _transactionGroup;

		/// <summary>
		/// Static flag that outlives the recursion in JoinWalls. The cJoinWalls case resets it to
		/// Cancelled, and it turns Succeeded once any pair in that session joins.
		/// </summary>
		public static Result JoinSesionResult = Result.Cancelled;

		/// <summary>
		/// Left at its default of false, ModifyElements refuses a selection that spans several
		/// categories. It also disables the pick-categories button and turns off multi-select in
		/// the element browser.
		/// </summary>
		private bool enableMultipleCategories;

		public void Start()
		{
		    // StartProtected is passed to the licensing helper together with the Smart Walls
		    // licence check, not called directly.
		    LicencingValidation.StartIfValid(StartProtected, NordeRix.Licensing.Licenses.CheckForSmartWallsLicense);
		}
		public void StartProtected()
		{
			// Declared outside the try so the catch block can still roll back a transaction a
			// handler left started.
			Transaction tr = null;
			try
			{
				// Turns on the global Smart Walls mode and points CommandRunner's linked-wall-type
				// lookup at the decompose-walls configuration before any handler runs.
				GLOBAL_STATE.SMART_WALLS = true;
				CommandRunner.GetLinkedWallType = WallTypeToDecomoseWallsConfig.GetLinkedWallType;
				Result = Result.Failed;
				// Returning here leaves before the transaction group exists. It also skips the
				// progress hide, survey and analytics calls at the end of the method.
				if (GlobalErrorHandler.HaveGlobalErrors())
				{
					return;
				}

				// Order matters here. The culture is reset first, then the language is resolved
				// with "en" passed as the argument, then the English decimal format is applied.
				// InitAppDomain reads CustomMLang.Language, so the language must be set before
				// that call.
				Culture.ResetCurrentCultureToOriginal();
                Ac.Mui.Localization.Language = NordeRix.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
                Culture.SetEnglishDecimalNumberFormat();
                NordeRix.Utilities.AppDomainUtils.ConfigAppDomain.InitAppDomain(CustomMLang.Language, Resources.ApplicationData_ProductG70, Resources.ApplicationData_SubProductG70, cEHelp.GetHelpURL(), CurrentComponent.Component.DisplayName);

                NordeRix.Utilities.AppDomainUtils.ConfigAppDomain.SetComponentName(CurrentComponent.Component.Definition.Name);


                CustomMLang.DebugMode = false;
				// document and uiDocument both come from the active UI document of the static
				// uiApp.
				document = uiApp.ActiveUIDocument.Document;
				uiDocument = uiApp.ActiveUIDocument;
				_allElements = new List<ElementInfoCS>();
				_selectedElements = new HashSet<ElementInfoCS>();
				// The group starts before dispatch, so every transaction any handler commits,
				// shared or its own, nests inside it and is undone together on rollback.
				_transactionGroup = new TransactionGroup(document);
				_transactionGroup.Start(CurrentComponent.Component.DisplayName);
				// Copies Revit's short-curve tolerance into LineUtils so the geometry helpers use
				// the application's value.
				InitializeGlobalVariables(uiApp.Application);
				InitializeGA();
				// Created but not started. Each case decides whether to start it, and cases that
				// never do leave it in a not-started state. That is why the commit and rollback
				// below first check its status.
				tr = new Transaction(uiApp.ActiveUIDocument.Document, CurrentComponent.Component.DisplayName);

				// preload windows
                new NordeRix.Wpf.Extensions.WpfStylesPreload();
                // Both WPF style libraries are loaded up front, before any handler opens a WPF
                // window.
                new NordeRix.Wpf.Styles.WpfStylesPreload();

				// Sets up the log file in application data, passing the Subscribe action for when
				// the file already exists.
				FileLogigng.InitLogger(NordeRix.Utilities.AppDomainUtils.ApplicationData.GetFileName("SmartWallsLog.txt", NordeRix.Utilities.AppDomainUtils.ApplicationData.FileExistsAction.Subscribe));

				// The switch only assigns Result. Whether changes are kept is decided after the
				// switch, from that value.
				switch (action)
				{
					// No transaction is started here; DecomposeWallsLinkConfig starts, commits or
					// rolls back tr itself.
					case "cDecomposeWallsLinkConfig":
						{
							Result = DecomposeWallsLinkConfig(tr);
							break;
						}
					case "commandModifyElements":
						{
							tr.Start(CustomMLang.GetString(action));
							// The sort/filter controller's key extends the multi-configuration key
							// with a sub-path. It is attached to that controller before
							// ModifyElements builds the form.
							MultiConfigurationController2 controllerMC = new MultiConfigurationController2("BID_MEMC02");
							SortFilterController2 controllerSF = new SortFilterController2("BID_MEMC02\\_SFS");
							controllerMC.SortFilterController = controllerSF;
							Result = ModifyElements(tr, controllerMC);
							break;
						}
					case "commandDecomposeWallsConfiguration":
						{
							tr.Start(CustomMLang.GetString(action));
							Result = ShowDecomposeWallsConfiguration();
							break;
						}
					case "commandDecomoseWalls":
						{
							tr.Start(CustomMLang.GetString(action));
							Result = DecomposeWallsTransaction();
							break;
						}
					case "commandGapByTypeConfiguration":
						{
							tr.Start(CustomMLang.GetString(action));
							Result = GapConfig(uiApp);
							break;
						}
					case "commandConfiguration":
						{
							Result = ShowConfiguration();
							break;
						}
					// Both disallow keys share one handler. The shared transaction is started
					// first, using the localized action key as its name.
					case "commandDisAllowJoins":
					case "commandCustomDisAllow":
						{
							tr.Start(CustomMLang.GetString(action));
							Result = DisAllowCustomTypeConfig();
							break;
						}
					// Allow runs without starting the shared transaction, unlike disallow.
					case "commandAllowJoins":
					case "commandCustomAllow":
						{
							Result = AllowCustom();
							break;
						}
					// The click-join commands run with tr unstarted and always return Succeeded,
					// so the group is always assimilated.
					case "commandOnClickShorten":
						{
							Result = ClickJoinShorten();
							break;
						}
					case "commandOnClickLengthen":
						{
							Result = ClickJoinLengthen();
							break;
						}
					case "commandOnClickReverse":
						{
							Result = ClickJoinsReverse();
							break;
						}
					case "commandChangeGapToDefault":
						{
							Result = ChangeGapDistanceTYPEConfig();
							break;
						}
					// The six grid and reference-plane cases differ only in where the cutting
					// elements come from (selected, all or visible) and which kind they are.
					case "cSplitWallsBySelectedGrids":
						{
							Result = SplitSelectedWallsByGridsNew(ElementsSourceProvider.Selected, SplitBy.GridElements);
							break;
						}
					case "cSplitWallsByAllGrids":
						{
							Result = SplitSelectedWallsByGridsNew(ElementsSourceProvider.All, SplitBy.GridElements);
							break;
						}
					case "cSplitWallsByVisibleGrids":
						{
							Result = SplitSelectedWallsByGridsNew(ElementsSourceProvider.Visible, SplitBy.GridElements);
							break;
						}
					case "cSplitWallsBySelectedReferencePlanes":
						{
							Result = SplitSelectedWallsByGridsNew(ElementsSourceProvider.Selected, SplitBy.ReferencePlaneElements);
							break;
						}
					case "cSplitWallsByAllReferencePlanes":
						{
							Result = SplitSelectedWallsByGridsNew(ElementsSourceProvider.All, SplitBy.ReferencePlaneElements);
							break;
						}
					case "cSplitWallsByVisibleReferencePlanes":
						{
							Result = SplitSelectedWallsByGridsNew(ElementsSourceProvider.Visible, SplitBy.ReferencePlaneElements);
							break;
						}
					// Both core cases ask for a reference wall first and then for faces or walls
					// that define the cut points.
					case "cSplitWallsByCoreFace":
						{
							Result = SplitWallsByCoreFaceNew();
							break;
						}
					case "cSplitWallsByCoreCenter":
						{
							Result = SplitWallsByCoreCenterNew();
							break;
						}
					// Both gravity-point cases start tr before calling the manager. The handler
					// does not use the tr argument.
					case "cInsertGravityPoints":
						{
							tr.Start(CustomMLang.GetString(action));
							Result = InsertGravityPoints(tr);
							break;
						}
					case "cInsertOneGravityPoint":
						{
							tr.Start(CustomMLang.GetString(action));
							Result = InsertOneGravityPoint(tr);
							break;
						}

					case "cOpenSplitSettings":
						{
							Result = OpenSplitSettings();
							break;
						}
					case "cSplitWallsFromPickedEnd":
						{

							Result = SplitWallsFromPickedEndNew();

							break;
						}
					// Each of these cases maps one action to a SpacingType and shares a single
					// handler. The handler opens its own transaction through a document container,
					// not tr.
					case "cSplitWallsInHalf":
						{

							Result = SplitWallsBySpacingNewForAll(SpacingType.Center);

							break;
						}

					case "cSplitWallsByMaximalSpacing":
						{

							Result = SplitWallsBySpacingNewForAll(SpacingType.ByMaximalSpacing);

							break;
						}
					case "cSplitWallsFromStart":
						{

							Result = SplitWallsBySpacingNewForAll(SpacingType.FromStart);

							break;
						}
					case "cSplitWallsFromEnd":
						{

							Result = SplitWallsBySpacingNewForAll(SpacingType.FromEnd);

							break;
						}
					case "cSplitWallsFromBoth":
						{

							Result = SplitWallsBySpacingNewForAll(SpacingType.FromBoth);

							break;
						}
					case "cSplitWallsByMiddle":
						{

							Result = SplitWallsBySpacingNewForAll(SpacingType.Interval);

							break;
						}
					case "cSplitWallsInMiddle":
						{

							Result = SplitWallsBySpacingNewForAll(SpacingType.Interval2);

							break;
						}
					case "cSplitWallsByOpenings":
						{
							Result = SplitWallsBySpacingNewForAll(SpacingType.OnOpenings);
							break;
						}
					case "cSplitWallsByOpeningsMiddle":
						{
							Result = SplitWallsBySpacingNewForAll(SpacingType.OnOpeningsCenter);
							break;
						}
					case "cSplitWallsInMiddleBetweenOpeningEdges":
						{
							Result = SplitWallsBySpacingNewForAll(SpacingType.DistanceBetweenOpeningEdgesToEdges);

							break;
						}
					case "cSplitWallsInMiddleBetweenOpeningEdgesAndOpeningsMiddle":
						{
							Result = SplitWallsBySpacingNewForAll(SpacingType.DistanceBetweenOpeningEdgesAndOpeningsMiddle);

							break;
						}
					// Resets the static session flag, because it survives between command runs.
					case "cJoinWalls":
						{
							JoinSesionResult = Result.Cancelled;
							Result = JoinWalls();
							break;
						}
					// Both modeless menus return Succeeded as soon as the menu is shown; the menu
					// then stays open after the command ends.
					case "cShowModelessMenu":
						{
							Result = ShowModelessMenu();
							break;
						}
					case "cInterlockSplitMenu":
						{
							Result = ShowInterlockSplitModelessMenu();
							break;
						}
					case "cSplitWallsByNumber":
						{

							Result = SplitWallsBySpacingNewForAll(SpacingType.ByTotalNumberPerSelectionWalls);

							break;
						}
					case "cSplitWallsByBoundary":
						{
							Result = SplitWallsBySpacingNewForAll(SpacingType.OnTopBoundary);

							break;
						}
					// The settings cases return Cancelled, so the empty transaction group is
					// rolled back.
					case "cHorizontalSplitSettings":
						{
							Result = OpenHorizontalSplitSettings();
							break;
						}
					case "cSplitHorizontally":
						{
							Result = SplitWallsHorizontally(SpacingType.SpacingHorizontalSplit);

							break;
						}

					case "cSplitWallsByLevel":
						{
							Result = SplitWallsHorizontally(SpacingType.ByTopBoundary);

							break;
						}

					case "cSplitWallsByReferencePlaneHorizontal":
						{
							Result = SplitWallsHorizontally(SpacingType.ByLowerBoundary);

							break;
						}
					case "cSplitByDoor":
						{
							Result = SplitWallAroundDoorOpening();
							break;
						}
					case "cDoorSplitSettings":
						{
							Result = OpenDoorSplitSettings();
							break;
						}
					case "cOpenInterlockSplitSettings":
						{
							Result = OpenInterlockSplitSettings();
							break;
						}
					case "cSplitByInterlockingSettings":
						{
							Result = SplitByInterlockingSettings();
							break;
						}
					// One handler serves the three interlock cases, switched by the update type.
					case "cUpdateInterlockSplit":
						{
							Result = UpdateInterlockSplit(InterlockUpdateType.Update);
							break;
						}
					case "cModifyInterlockSplit":
						{
							Result = UpdateInterlockSplit(InterlockUpdateType.Modify);
							break;
						}
					case "cChangeOrderOfInterlockSplit":
						{
							Result = UpdateInterlockSplit(InterlockUpdateType.ChangePosition);
							break;
						}
					// An unknown action leaves Result at Failed, so the group is rolled back.
					default:
						break;
				}

				// An analytics event is sent for any non-blank action other than "default", with
				// the result name as a value. This includes actions that matched no case.
				if (!string.IsNullOrWhiteSpace(action) && action != "default")
				{
					Ga4Helper.SendCommandEventToGa(action, Result.ToString(), "None");
				}

				// The group is renamed to the localized action, so the undo entry carries the
				// command's name rather than the component name used at start.
				if (Result == Result.Succeeded)
				{
	                _transactionGroup.SetName(CustomMLang.GetString(action));
					try
					{
						// Handlers such as DecomposeWallsLinkConfig may already have committed or
						// rolled back tr. Committing is only attempted while it is still started,
						// and any failure is swallowed.
						if (tr.GetStatus() == TransactionStatus.Started)
						{
							tr.Commit();
						}
					}
					catch
					{
					}

					// Merges every transaction committed in the group into one undo step.
					_transactionGroup.Assimilate();
				}
				else
				{
					// Any result other than Succeeded, Cancelled included, discards every change
					// made during the run.
					try
					{
						if (tr.GetStatus() == TransactionStatus.Started)
						{
							tr.RollBack();
						}
					}
					catch
					{
					}

					_transactionGroup.RollBack();
				}
			}
			catch (Exception e)
			{
				// Hides progress first so the error dialog is not covered by it.
				Progress.Hide();

				try
				{
					// The group rolls back only once the transaction a command left open is closed.
					if (tr != null && tr.GetStatus() == TransactionStatus.Started)
					{
						tr.RollBack();
					}
					_transactionGroup.RollBack();
				}
				catch (Exception)
				{
					// ignored
				}
				// The exception dialog appears only after the rollback attempt, whether or not
				// that attempt threw.
				ExceptionHandler.Show(e);
			}

			// Reached on both the normal and the exception path, but not after the early return
			// above.
			Progress.Hide();

			// Runs the survey check, then flushes the analytics events queued during the command,
			// including the command event sent above.
			SurveyHelper.InitializeSurvey();

			Ga4Helper.SendEvents();
		}

		private void InitializeGlobalVariables(Autodesk.Revit.ApplicationServices.Application app)
		{
			LineUtils.ShortCurveTolerance = app.ShortCurveTolerance;
		}





		/// <summary>
		/// Only transactions whose name equals the action string are handled. For those, each
		/// failure message is deleted as a warning; if deleting throws, the failure is resolved
		/// instead, and then the commit proceeds. An empty failure list, or a transaction with
		/// another name, continues with normal failure processing.
		/// </summary>
		private void OnFailuresProcessing(object sender, Autodesk.Revit.DB.Events.FailuresProcessingEventArgs e)
		{
			FailuresAccessor failuresAccessor = e.GetFailuresAccessor();
			String transactionName = failuresAccessor.GetTransactionName();

			IList<FailureMessageAccessor> fmas = failuresAccessor.GetFailureMessages();

			// With no messages there is nothing to clear, so processing continues unchanged.
			if (fmas.Count == 0)
			{
				e.SetProcessingResult(FailureProcessingResult.Continue);
				return;
			}

			if (transactionName.Equals(action))
			{
				foreach (FailureMessageAccessor fma in fmas)
				{
					fma.GetFailureDefinitionId();

					try
					{
						// Deleting works for warnings. For an error, DeleteWarning throws and the
						// catch block resolves it instead.
						failuresAccessor.DeleteWarning(fma);
					}
					catch
					{
						failuresAccessor.ResolveFailure(fma);
					}
				}

				// Tells Revit to go on with the commit after the failures were cleared or
				// resolved.
				e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
				return;
			}

			e.SetProcessingResult(FailureProcessingResult.Continue);
		}

		/// <summary>
		/// Sets up GA4 tracking with the Revit login user id, the Revit version number, the
		/// installed package name and the package minor version. Any exception is swallowed so an
		/// analytics failure never stops the command.
		/// </summary>
		private void InitializeGA()
		{
			try
			{
				var keyId = uiApp.Application.LoginUserId;
				var gaTrackingId = "GA_MEASUREMENT_ID";
				var gaConversionKey = "GA_API_SECRET";

				var ProductVersion = uiApp.Application.VersionNumber;
				var ProductName = CurrentPackage.InstalledPackage.Name;
				var ProductVersionFamilyPackage = CurrentPackage.Package.VersionMinor.ToString();

				// ga4 tracking protocol
				Ga4Helper.InitializeGA4Tracking(
					keyId,
					gaTrackingId,
					gaConversionKey,
					ProductVersion,
					ProductName,
					ProductVersionFamilyPackage);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Inserts gravity points for the selected walls. It returns Cancelled when no usable
		/// generic family exists, when no elements are selected or picked, or when anything throws.
		/// Otherwise it returns whatever InsertGravityPointsByMass reports.
		/// </summary>
		private Result InsertGravityPoints(Transaction tr)
		{
			try
			{
				// The library location depends on the document's display unit system and the
				// installed component's library path. The ?. operator passes null when no
				// component is installed.
				GravityPointManager gravityPointManager = new GravityPointManager(uiApp, CustomMLang.GetString("menuItemInsertGravityPoints"), isInsertingOnlyOneGP: false, LibraryUtilities.GetLibraryLocation(uiApp.ActiveUIDocument.Document.DisplayUnitSystem, installedLibraryLocation: LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation)));
				gravityPointManager.AllowedCategories = new List<long> { (long)BuiltInCategory.OST_Walls };
				gravityPointManager.AllowedSelectionCategories = new BuiltInCategory[] { BuiltInCategory.OST_Walls };
				// Both the stored categories and the selection categories are limited to walls
				// before this availability check runs.
				if (gravityPointManager.CheckIfAnyGenericFamilyIsAvailableForInsertionAsGravityPoint())
				{
					if (gravityPointManager.RetrieveOrPromptToGetSelectedElements())
					{
						gravityPointManager.FillAllDocumentsInformation();

						return gravityPointManager.InsertGravityPointsByMass();
					}


				}
			}
			catch
			{
			}

			return Result.Cancelled;
		}

		/// <summary>
		/// Same flow as InsertGravityPoints, but the manager is built with isInsertingOnlyOneGP set
		/// to true and a different title key.
		/// </summary>
		private Result InsertOneGravityPoint(Transaction tr)
		{
			try
			{
				// Only the title key and the isInsertingOnlyOneGP flag differ from the multi-point
				// version.
				GravityPointManager gravityPointManager = new GravityPointManager(uiApp, CustomMLang.GetString("menuItemInsertOneGravityPoint"), isInsertingOnlyOneGP: true, LibraryUtilities.GetLibraryLocation(uiApp.ActiveUIDocument.Document.DisplayUnitSystem, installedLibraryLocation: LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation)));
				gravityPointManager.AllowedCategories = new List<long> { (long)BuiltInCategory.OST_Walls };
				gravityPointManager.AllowedSelectionCategories = new BuiltInCategory[] { BuiltInCategory.OST_Walls };
				if (gravityPointManager.CheckIfAnyGenericFamilyIsAvailableForInsertionAsGravityPoint())
				{
					if (gravityPointManager.RetrieveOrPromptToGetSelectedElements())
					{
						gravityPointManager.FillAllDocumentsInformation();

						return gravityPointManager.InsertGravityPointsByMass();
					}


				}
			}
			catch
			{
			}

			return Result.Cancelled;
		}

		/// <summary>
		/// Repeats the join in a loop by calling itself. Each pass asks for exactly two basic
		/// walls, and each successful join starts another prompt. Example: A–B joins, C–D joins,
		/// then the user escapes; the result is Succeeded. If the very first prompt is escaped, the
		/// result is Cancelled.
		/// </summary>
		private Result JoinWalls()
		{
			JoinManager joinManager = new JoinManager(new DocumentContainer(uiApp));
			bool userCanceled = false;
			// The selection manager is asked for exactly two walls, with the basic-wall filter and
			// the select-wall prompt.
			List<Wall> wallsSelected = WallSelectionManager.GetSpecificNumberOfWallsOrPrompt(uiDocument, CustomMLang.GetString("messageSelectWall"), new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsBasicWall)), 2, ref userCanceled);

			// The pattern is false for null and for lists of zero or one wall, which ends the
			// session.
			if (wallsSelected is { Count: > 1 } && joinManager.Join(wallsSelected) == Result.Succeeded)
			{
				JoinSesionResult = Result.Succeeded;
				// Each successful pair adds one level of recursion. The value returned at the
				// bottom is the shared static flag, not this pass's result.
				return JoinWalls();
			}

			return JoinSesionResult;
		}

		/// <summary>
		/// Applies the configured join allowances to the straight walls from the selection or a
		/// prompt. Errors from the manager are swallowed and the result is always Succeeded, even
		/// for an empty wall list. ModifyElements also calls this while the shared transaction is
		/// committed.
		/// </summary>
		private Result AllowCustom()
		{
			List<Wall> wallList = GetWalls();
			WallJoinsManager wallJoinsManager = new WallJoinsManager(uiApp);
			Progress.Show(CustomMLang.GetString("commandCustomAllow"));
			try
			{
				// Wrapped so a failing manager call still hides progress and refreshes the view.
				wallJoinsManager.AllowWallJoinsToSelectedFormConfig(wallList, uiApp);
			}
			catch
			{
			}

			Progress.Hide(true);
			DocumentRefreshUtils.RefreshActiveView(uiApp.ActiveUIDocument);
			// The active view is refreshed before returning so the changed joins are visible at
			// once.
			return Result.Succeeded;
		}



		/// <summary>
		/// The shorten, lengthen and reverse handlers each build a WallJoinsManager and pass null
		/// plus uiApp. They report Succeeded whatever the manager did.
		/// </summary>
		private Result ClickJoinShorten()
		{
			WallJoinsManager wallJoinsManager = new WallJoinsManager(uiApp);
			wallJoinsManager.ClickJoinsShorten(null, uiApp);
			return Result.Succeeded;
		}

		private Result ClickJoinLengthen()
		{
			WallJoinsManager wallJoinsManager = new WallJoinsManager(uiApp);
			wallJoinsManager.ClickJoinsLenthen(null, uiApp);
			return Result.Succeeded;
		}

		/// <summary>
		/// Used from ModifyElements. It applies the per-type gap from the configuration, then the
		/// default split gap, to the same walls. Each step has its own try, so the second still
		/// runs if the first throws, and the view is refreshed at the end.
		/// </summary>
		private Result ChangeGapDistanceConfig()
		{

			List<Wall> wallList = GetWalls();
			WallJoinsManager wallJoinsManager = new WallJoinsManager(uiApp);
			try
			{
				wallJoinsManager.ChangeGapDistanceFromTYPEConfig(wallList);
			}
			catch
			{
			}



			// Runs even if the type-configuration step above threw.
			try
			{
				SplitManager splitManager = new SplitManager(new DocumentContainer(uiApp));
				splitManager.ChangeGapDistanceToDefault(wallList);
			}
			catch
			{
			}

			DocumentRefreshUtils.RefreshActiveView(uiApp.ActiveUIDocument);

			return Result.Succeeded;
		}




		/// <summary>
		/// Same two steps as ChangeGapDistanceConfig, but shown with a progress bar and without
		/// refreshing the view; the dispatch case uses this variant.
		/// </summary>
		private Result ChangeGapDistanceTYPEConfig()
		{
			List<Wall> wallList = GetWalls();
			WallJoinsManager wallJoinsManager = new WallJoinsManager(uiApp);
			Progress.Show(CustomMLang.GetString("commandChangeGapToDefault"));
			try
			{
				wallJoinsManager.ChangeGapDistanceFromTYPEConfig(wallList);
			}
			catch
			{
			}



			try
			{
				SplitManager splitManager = new SplitManager(new DocumentContainer(uiApp));
				splitManager.ChangeGapDistanceToDefault(wallList);
			}
			catch
			{
			}

			Progress.Hide(true);

			return Result.Succeeded;
		}

		/// <summary>
		/// Like the other click-join handlers, returns Succeeded unconditionally.
		/// </summary>
		private Result ClickJoinsReverse()
		{
			WallJoinsManager wallJoinsManager = new WallJoinsManager(uiApp);
			wallJoinsManager.ClickJoinsReverse(null, uiApp);
			return Result.Succeeded;
		}

		/// <summary>
		/// Variant used by ModifyElements. It has no try, so an exception from the manager reaches
		/// the caller, where a finally block commits the shared transaction.
		/// </summary>
		private Result DisAllowCustom()
		{
			List<Wall> wallList = GetWalls();
			new WallJoinsManager(uiApp).DisallowWallJoinsToSelectedFormTypesConfig(wallList, uiApp);
			DocumentRefreshUtils.RefreshActiveView(uiApp.ActiveUIDocument);
			return Result.Succeeded;
		}

		/// <summary>
		/// Dispatch variant that shows progress and swallows manager exceptions. It always returns
		/// Succeeded, so tr, which the case started, gets committed.
		/// </summary>
		private Result DisAllowCustomTypeConfig()
		{
			List<Wall> wallList = GetWalls();
			WallJoinsManager wallJoinsManager = new WallJoinsManager(uiApp);
			Progress.Show(CustomMLang.GetString("commandCustomDisAllow"));
			try
			{
				wallJoinsManager.DisallowWallJoinsToSelectedFormTypesConfig(wallList, uiApp);
			}
			catch (Exception)
			{
				//ignored
			}

			Progress.Hide(true);
			return Result.Succeeded;
		}
		/// <summary>
		/// Runs without starting tr and always returns Succeeded.
		/// </summary>
		private Result ShowConfiguration()
		{
			WallJoinsConfiguration.ShowConfigurationForm(uiApp, CustomMLang.GetString("commandConfiguration"));
			return Result.Succeeded;
		}

		/// <summary>
		/// Returns Cancelled only when no walls are obtained. An exception is logged but still
		/// reported as Succeeded, so any partial changes are kept.
		/// </summary>
		private Result DecomposeWallsTransaction()
		{
			try
			{
				List<Element> walls = GetWallsAsElements();
				// Covers both a null list from the selection manager and an empty one.
				if (walls == null || walls.Count == 0)
					return Result.Cancelled;

				CommandRunner explodeWallManager = new CommandRunner(uiApp);
				explodeWallManager.ExplodeTransaction(walls);
			}
			catch (Exception ex)
			{
				FileLogigng.WriteLine("Unexpected error:", ex);
			}

			// Reached both after a normal explode and after a logged exception.
			return Result.Succeeded;
		}

		/// <summary>
		/// Static because it only needs the static uiApp. It filters for straight walls and prompts
		/// with the select-wall message when the selection has none.
		/// </summary>
		private static List<Wall> GetWalls()
		{
			return WallSelectionManager.GetSelectedWallsOrPrompt(uiApp.ActiveUIDocument, CustomMLang.GetString("messageSelectWall"), new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsStraightWall)));
		}

		/// <summary>
		/// Same selection as GetWalls, returned as Element instances for the decompose runner.
		/// </summary>
		private static List<Element> GetWallsAsElements()
		{
			List<Wall> walllist = WallSelectionManager.GetSelectedWallsOrPrompt(uiApp.ActiveUIDocument, CustomMLang.GetString("messageSelectWall"), new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsStraightWall)));
			// The null-conditional operator passes null through, and DecomposeWallsTransaction
			// treats null like an empty list.
			return walllist?.Cast<Element>().ToList();
		}

		/// <summary>
		/// Shows the modify form and reacts to the exit codes it closes with. The outer loop builds
		/// a fresh form whenever the exit code is CloseExternal. The inner loop re-shows the same
		/// form after picking an element or running a join or gap action. Only the last form's
		/// DialogResult decides the result: OK gives Succeeded, anything else Cancelled.
		/// </summary>
		private Result ModifyElements(Transaction tr, MultiConfigurationController2 controllerMC = null)
		{
            MODIFY2_TEST form = null;
			bool restartForm;
			do
			{
				// Cleared on each pass; only the CloseExternal branch sets it again.
				restartForm = false;
				Progress.Hide();
				// Shown as a warning message; returning Cancelled here makes StartProtected roll
				// back the started tr and the group.
				if(!enableMultipleCategories && SelectionUtils.IsMultipleCategoriesSelected(uiApp.ActiveUIDocument))
				{
					MessageBoxUtilities.ShowMessage( "messageMultipleCategoriesSelected" , System.Windows.Forms.MessageBoxIcon.Warning);
					return Result.Cancelled;
				}

				// Only the Walls category is allowed; the enum goes through int and is then
				// widened to Int64.
				HashSet<Int64> allowedCategoriesLong = new HashSet<Int64>
				{
					(int)BuiltInCategory.OST_Walls
				};

				// The form's library location comes from the document's display unit system and
				// the installed component, with the trailing argument passed as false.
				form = new MODIFY2_TEST {
					CategoryIds = allowedCategoriesLong,
					BidLibraryLocation = LibraryUtilities.GetLibraryLocation(document.DisplayUnitSystem,
					installedLibraryLocation: LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation), false),
				};

				Modify2MenuController menuController = new Modify2MenuController();
				form.FormController = menuController;

				if (controllerMC != null)
				{
					form.FormMultiConfigurationController = controllerMC;
				}

				// Disables the pick-categories button only in single-category mode.
				if(!enableMultipleCategories)
				{
					form.DissablePickCategoriesButton(false);
				}

				form.Text = CustomMLang.GetString("commandModifyElements");
				form.elementBrowser.MultiSelect = enableMultipleCategories;

				// The form is widened by 120 only while the static MODIFY2_TEST.width is still 0.
				if(MODIFY2_TEST.width == 0)
				{
					form.Width = form.Width + 120;
				}

				// Hides the Excel import button and gives the element browser the installed
				// library location, which here is not adjusted for the unit system.
				form.elementBrowser.bidBrowser.buttonImportFromExcel.Visible = false;
				form.elementBrowser.BidLibraryLocation = LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation);

				// The first show takes uiApp and an empty string. Later re-shows in the loop below
				// call the parameterless ShowDialog on the same form.
				form.ShowDialog( uiApp, "" );


				bool breakForm = false;
				// Each branch resets ExitCode to Succeded before re-showing. Without that, the
				// same branch would match again after a re-show that ends without setting a new
				// code.
				while (!breakForm)
				{
					switch (form.ExitCode)
					{
						// Ends the inner loop and sets restartForm, so the outer loop builds a
						// brand-new form.
						case FormExitCodes.CloseExternal:
							{
								form.ExitCode = FormExitCodes.Succeded;
								restartForm = true;
								breakForm = true;
								break;
							}
						// Lets the user pick one element in the model while the dialog is closed,
						// then re-shows the form.
						case FormExitCodes.ModifyElements:
							{
								SelectionUtils.PickOne(uiApp.ActiveUIDocument);

								form.ExitCode = FormExitCodes.Succeded;
								form.ShowDialog();
								break;
							}
						case FormExitCodes.AllowCustomization:
							{
								form.ExitCode = FormExitCodes.Succeded;
								// The shared transaction is committed before AllowCustom runs and
								// restarted in finally. The form therefore resumes with a started
								// transaction even if AllowCustom throws.
								tr.Commit();
								try
								{
									AllowCustom();
								}
								finally
								{
									tr.Start();
								}

								// RestoreState is set only for the re-show after a customization
								// action and cleared right after.
								form.RestoreState = true;
								form.ShowDialog();
								form.RestoreState = false;
								break;
							}
						// Unlike the allow branch, DisAllowCustom runs inside the started
						// transaction and the commit happens in finally. If it throws, tr stays
						// committed, the restart below is skipped, and the exception leaves the
						// method.
						case FormExitCodes.DisAllowCustomization:
							{
								form.ExitCode = FormExitCodes.Succeded;
								try
								{
									DisAllowCustom();
								}
								finally
								{
									tr.Commit();
								}

								// Restarted after the commit so later form actions and the final
								// commit in StartProtected have a started transaction.
								tr.Start();
								form.RestoreState = true;
								form.ShowDialog();
								form.RestoreState = false;
								break;
							}
						case FormExitCodes.GapByTypeConfiguration:
							{
								form.ExitCode = FormExitCodes.Succeded;
								tr.Commit();
								try
								{
									ChangeGapDistanceConfig();
								}
								finally
								{
									tr.Start();
								}

								form.RestoreState = true;
								form.ShowDialog();
								form.RestoreState = false;

								break;
							}

						default:
							{
								breakForm = true;
								break;
							}
					}
				}

			} while (restartForm);

			// form is the last instance shown; a CloseExternal restart replaces the earlier one.
			if (form.DialogResult == DialogResult.OK)
			{
				return Result.Succeeded;
			}

			return Result.Cancelled;
		}

		// Kept out of StartProtected: the window it opens is WPF, which only this case loads.
		private Result DecomposeWallsLinkConfig(Transaction tr)
		{
			// Starts the shared tr itself, since the dispatch case does not. Both outcomes close
			// tr before returning.
			tr.Start();
			WallTypeToDecomoseWallsConfig wallTypeMegaconfigSelected = new WallTypeToDecomoseWallsConfig(uiApp.ActiveUIDocument.Document, typeof(WallType));
			List<Element> elements = SelectionUtils.GetElementsFromSelection(uiApp.ActiveUIDocument);
			// Only when exactly one wall is selected is its wall type preselected in the
			// configuration the window opens with.
			if (elements.Count == 1)
			{
				Wall wall = elements[0] as Wall;
				if (wall != null)
				{
					wallTypeMegaconfigSelected.SelectedFrameHostType = wallTypeMegaconfigSelected.FindInConfig(wall.WallType);
				}
			}

			HostLinkWindow hlw = new HostLinkWindow(uiApp.ActiveUIDocument.Document, wallTypeMegaconfigSelected);
			hlw.SetTitle(CustomMLang.GetString("cDecomposeWallsLinkConfig"));
			hlw.Width = 1110.0;
			bool? dialogResult = hlw.ShowDialog();
			// A null or false dialog result rolls back and returns the Failed value set in
			// StartProtected, so the group rolls back as well.
			if (dialogResult.HasValue && dialogResult.Value)
			{
				tr.Commit();
				Result = Result.Succeeded;
			}
			else
			{
				tr.RollBack();
			}
			// Returns the instance field, which is Succeeded only after a confirmed dialog.
			return Result;
		}

		/// <summary>
		/// Shows the configuration form with a localized title and returns Succeeded, committing
		/// the tr the case started.
		/// </summary>
		private Result ShowDecomposeWallsConfiguration()
		{
			DecomposeWallsConfiguration.ShowConfigurationForm(uiApp, CustomMLang.GetString("commandDecomposeWallsConfiguration"), 600);
			return Result.Succeeded;
		}

		/// <summary>
		/// Builds the gap-by-type table. It collects walls of valid types from the selection,
		/// gathers every wall instance of that category across all documents, adds the elements
		/// from SelectCategoryInhWall, and shows them in an export form with the five gap and join
		/// columns in front. Edits are copied into _wallTypesXML after the dialog closes, but
		/// written to the XML file only when the user clicks OK.
		/// </summary>
		public Result GapConfig(UIApplication uiApp)
		{
			// Wraps the active document in a new UIDocument and clears its selection when it has
			// any elements.
			UIDocument uidoc = new UIDocument(uiApp.ActiveUIDocument.Document);
			Autodesk.Revit.UI.Selection.Selection sel = uidoc.Selection;
			if (sel != null && sel.GetElementIds().Count > 0)
			{
				SelectionUtils.ClearSelection(uidoc);
			}

			HashSet<ElementInfoCS> _selectedElements = new HashSet<ElementInfoCS>();
			HashSet<ElementId> ids = new HashSet<ElementId>();
			// Keeps only walls whose type passes CheckForValidType and records their category. ids
			// can therefore hold at most one entry, the Walls category, so the outer loop below
			// runs at most once.
			foreach (Element item in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
			{
				if (item.Category != null && item.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Walls)
				{
					var validType = true;
					if (item.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Walls)
					{
						validType = ElementGetter.CheckForValidType(item, validType);
					}

					if (validType)
					{
						ids.Add(item.Category.Id);
						_selectedElements.Add(new ElementInfoCS(item));
					}
				}
			}

			// Cancels when the selection had elements but none of them were valid walls. An empty
			// selection continues.
			if (_selectedElements.Count() == 0 && uiApp.ActiveUIDocument.Selection.GetElementIds().Count > 0)
			{
				return Result.Cancelled;
			}

			// Collects from every document DocumentUtils returns for the active one. Elements from
			// documents with another path are marked ReadOnly.
			var _allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
			var _allElements = new List<ElementInfoCS>();
			//now get all elements in currently active document
			var filterAllCategories = false;
			// A selected element whose type id is -1 switches the search from wall instances to
			// wall element types.
			foreach (var item in _selectedElements)
			{
				if (item.Element.GetTypeId().IntOrLong() == -1)
				{
					filterAllCategories = true;
				}
			}

			// Runs once per recorded category; with no valid selected wall, ids is empty and only
			// the SelectCategoryInhWall elements are listed.
			foreach (var itemCategory in ids)
			{
				//get all current wall type in this document
				foreach (var itemDocument in _allDocuments)
				{
					FilteredElementCollector coll = new FilteredElementCollector(itemDocument);
					// Chooses between instances and element types using the flag set above.
					if (!filterAllCategories)
					{
						foreach (Element item in coll.OfCategoryId(itemCategory).WhereElementIsNotElementType())
						{
							ElementInfoCS objElement = new ElementInfoCS(item);
							//set flag if element is external element
							if (uiApp.ActiveUIDocument.Document.PathName != itemDocument.PathName)
							{
								objElement.ReadOnly = true;
							}

							_allElements.Add(objElement);
						}
					}
					else
					{
						foreach (Element item in coll.OfCategoryId(itemCategory).WhereElementIsElementType())
						{
							ElementInfoCS objElement = new ElementInfoCS(item);
							//set flag if element is external element
							if (uiApp.ActiveUIDocument.Document.PathName != itemDocument.PathName)
							{
								objElement.ReadOnly = true;
							}

							_allElements.Add(objElement);
						}
					}
				}
			}

			// Elements from SelectCategoryInhWall are added without the ReadOnly check used for
			// the collected elements.
			SelectCategoryInhWall frm = new SelectCategoryInhWall(uiApp);
			frm.GetAllCategories();
			foreach (Element item in frm.Elements)
			{
				ElementInfoCS objInfoCS = new ElementInfoCS(item);
				_allElements.Add(objInfoCS);
			}

			// Every listed element is also added to the selected set passed to the form, so every
			// element starts out selected.
			foreach (ElementInfoCS item in _allElements)
			{
				_selectedElements.Add(item);
			}

			// Falls back to empty settings when the file is missing or does not deserialize to
			// this type.
			_wallTypesXML = ApplicationData.DeserializeXml(typeof(WallTypesXmlInformation), WallJoinsManager.wallTypesXmlFileName) as WallTypesXmlInformation;
			if (_wallTypesXML == null)
			{
				_wallTypesXML = new WallTypesXmlInformation();
			}

			// The column list is stored separately under its own file name and is also empty when
			// missing.
			List<ParameterInfo> storedList = ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), "WallTypesGapConfiguration.xml") as List<ParameterInfo>;
			if (storedList == null)
			{
				storedList = new List<ParameterInfo>();
			}

			// Called directly with the stored list so the five gap columns lead before the list is
			// saved and the form reads it.
			SelectedParametersCallback(storedList, null);
			ElementBrowser.SaveSelectedParameters(storedList, "WallTypesGapConfiguration.xml");
			ExportDataForm exportForm = new ExportDataForm(uiApp);
			exportForm.Text = CustomMLang.GetString("commandGapByTypeConfiguration");
			exportForm.elementBrowser2.bidBrowser.btGeneric1.Visible = false;
			exportForm.elementBrowser2.bidBrowser.buttonConfigureGrouping.Visible = false;
			// onRead copies table edits into the settings and onFill loads settings into the
			// table. The parameters callback keeps the gap columns in front whenever the browser
			// changes its column list.
			EventHandler onRead = new EventHandler(Callback);
			EventHandler onFill = new EventHandler(CallbackFill);
			EventHandler onSelectedParameters = new EventHandler(SelectedParametersCallback);
			exportForm.elementBrowser2._smartWallsCallback = onSelectedParameters;
			short unit = 0;
			// The form's own OK and close handlers are swapped out for ones that only set
			// DialogResult and close. Reading the table is left to the explicit onRead call below.
			exportForm.buttonOk.Click -= exportForm.buttonOk_Click;
			exportForm.buttonOk.Click += TypesConfigButtonOk_Click;
			exportForm.buttonCancel.Click -= exportForm.buttonClose_Click;
			exportForm.buttonCancel.Click += TypesConfigButtonCancel_Click;
			exportForm.ShowDialog(uiApp, _allDocuments, _allElements, _selectedElements, unit, onRead, onFill);
			// Runs after either button, so _wallTypesXML is updated in memory even on Cancel; only
			// the OK branch writes it to disk.
			onRead.Invoke(exportForm.elementBrowser2._dataTable, null);


			// The settings file is written only on OK; Cancel leaves the saved file unchanged.
			if (exportForm.DialogResult == DialogResult.OK)
			{
				ApplicationData.SerializeXml(_wallTypesXML, WallJoinsManager.wallTypesXmlFileName);
				return Result.Succeeded;
			}

			return Result.Cancelled;
		}

		/// <summary>
		/// Expects sender to be a Button on the form. It sets DialogResult to OK and closes the
		/// form; the Cancel handler does the same with Cancel.
		/// </summary>
		public void TypesConfigButtonOk_Click(
			object sender,
			EventArgs e)
		{
			Form frm = ((Button)sender).FindForm();
			frm.DialogResult = DialogResult.OK;
			frm.Close();
		}

		public void TypesConfigButtonCancel_Click(
			object sender,
			EventArgs e)
		{
			Form frm = ((Button)sender).FindForm();
			frm.DialogResult = DialogResult.Cancel;
			frm.Close();
		}

		/// <summary>
		/// For each row, takes the settings object stored in GapInfo by CallbackFill and overwrites
		/// its join flag and four gap distances from the localized columns. Lengths are parsed from
		/// their displayed text with the active document's length units. Each field sits in its own
		/// try, so an unparseable cell leaves only that field unchanged.
		/// </summary>
		protected virtual void Callback(object sender, EventArgs e)
		{
			DataTable dTable = sender as DataTable;
			if (dTable != null)
			{
				foreach (DataRow dtRow in dTable.Rows)
				{
					// The as-cast gives null when the cell is empty or holds another type.
					WallTypeGapInformation gInfo = dtRow["GapInfo"] as WallTypeGapInformation;
					try
					{
						// Read as a bool from the AllowJoins column that CallbackFill filled with
						// a bool.
						bool boolValue = (bool)dtRow[Localization.GetString("globalCaptionSWAllowJoins")];
						gInfo.AllowJoins = boolValue;
					}
					catch
					{
					}

					try
					{
						// Converts the displayed text back to the API length value using the
						// document's units, the reverse of what CallbackFill displays.
						gInfo.GapDistance =
							MyUnit.ConvertToApiFromVisibleStringValue(
								DtUtilities.GetRowValue<string>(dtRow,
									Localization.GetString("globalCaptionSWGapDistance")), uiApp.ActiveUIDocument.Document,
								SpecTypeId.Length);
					}
					catch
					{
					}


					try
					{
						gInfo.GapDistanceNonStructural =
							 MyUnit.ConvertToApiFromVisibleStringValue(
								 DtUtilities.GetRowValue<string>(dtRow,
									 Localization.GetString("globalCaptionSWGapDistanceNonStructural")), uiApp.ActiveUIDocument.Document,
								 SpecTypeId.Length);
					}
					catch
					{
					}


					try
					{
						gInfo.GapDistanceHorizontal =
							 MyUnit.ConvertToApiFromVisibleStringValue(
								 DtUtilities.GetRowValue<string>(dtRow,
									 Localization.GetString("globalCaptionSWGapDistanceHorizontal")), uiApp.ActiveUIDocument.Document,
								 SpecTypeId.Length);
					}
					catch
					{
					}


					try
					{
						gInfo.GapDistanceNonStructuralHorizontal =
							 MyUnit.ConvertToApiFromVisibleStringValue(
								 DtUtilities.GetRowValue<string>(dtRow,
									 Localization.GetString("globalCaptionSWGapDistanceNonStructuralHorizontal")),
								 uiApp.ActiveUIDocument.Document, SpecTypeId.Length);
					}
					catch
					{
					}

					// Stores the edited object back into the settings collection.
					_wallTypesXML.AddUpdateType(gInfo);
				}
			}
		}

		/// <summary>
		/// Makes sure the five gap and join columns exist and sit first in a fixed order:
		/// AllowJoins, GapDistance, NonStructural, Horizontal, NonStructuralHorizontal. Example:
		/// [Mark, GapDistance] becomes [NSH, H, NS, AJ, Mark, GD] after the inserts. All five are
		/// then removed and reinserted at index 0 in reverse order, giving [AJ, GD, NS, H, NSH,
		/// Mark].
		/// </summary>
		protected virtual void SelectedParametersCallback(object sender, EventArgs e)
		{
			List<ParameterInfo> SelectedParameters = sender as List<ParameterInfo>;
			if (SelectedParameters != null)
			{
				// Missing columns are created with String storage and their resource key;
				// insertion position does not matter here because the block below reorders them.
				if (!SelectedParameters.Any(x => x.Name == Localization.GetString("globalCaptionSWAllowJoins")))
				{
					SelectedParameters.Insert(0, new ParameterInfo(Localization.GetString("globalCaptionSWAllowJoins"), StorageType.String, "globalCaptionSWAllowJoins"));
				}

				if (!SelectedParameters.Any(x => x.Name == Localization.GetString("globalCaptionSWGapDistance")))
				{
					SelectedParameters.Insert(0, new ParameterInfo(Localization.GetString("globalCaptionSWGapDistance"), StorageType.String, "globalCaptionSWGapDistance"));
				}

				if (!SelectedParameters.Any(x => x.Name == Localization.GetString("globalCaptionSWGapDistanceNonStructural")))
				{
					SelectedParameters.Insert(0, new ParameterInfo(Localization.GetString("globalCaptionSWGapDistanceNonStructural"), StorageType.String, "globalCaptionSWGapDistanceNonStructural"));
				}

				if (!SelectedParameters.Any(x => x.Name == Localization.GetString("globalCaptionSWGapDistanceHorizontal")))
				{
					SelectedParameters.Insert(0, new ParameterInfo(Localization.GetString("globalCaptionSWGapDistanceHorizontal"), StorageType.String, "globalCaptionSWGapDistanceHorizontal"));
				}

				if (!SelectedParameters.Any(x => x.Name == Localization.GetString("globalCaptionSWGapDistanceNonStructuralHorizontal")))
				{
					SelectedParameters.Insert(0, new ParameterInfo(Localization.GetString("globalCaptionSWGapDistanceNonStructuralHorizontal"), StorageType.String, "globalCaptionSWGapDistanceNonStructuralHorizontal"));
				}

				// Find and Remove affect only the first entry with each name.
				try
				{
					ParameterInfo swAllowJoins = SelectedParameters.Find(x => x.Name == Localization.GetString("globalCaptionSWAllowJoins"));
					if (swAllowJoins != null)
					{
						SelectedParameters.Remove(swAllowJoins);
					}

					ParameterInfo swGapDistance = SelectedParameters.Find(x => x.Name == Localization.GetString("globalCaptionSWGapDistance"));
					if (swGapDistance != null)
					{
						SelectedParameters.Remove(swGapDistance);
					}

					ParameterInfo swGapDistanceNonStruc = SelectedParameters.Find(x => x.Name == Localization.GetString("globalCaptionSWGapDistanceNonStructural"));
					if (swGapDistanceNonStruc != null)
					{
						SelectedParameters.Remove(swGapDistanceNonStruc);
					}

					ParameterInfo swGapDistanceHorizontal = SelectedParameters.Find(x => x.Name == Localization.GetString("globalCaptionSWGapDistanceHorizontal"));
					if (swGapDistanceHorizontal != null)
					{
						SelectedParameters.Remove(swGapDistanceHorizontal);
					}

					ParameterInfo swGapDistanceNonStrucHorizontal = SelectedParameters.Find(x => x.Name == Localization.GetString("globalCaptionSWGapDistanceNonStructuralHorizontal"));
					if (swGapDistanceNonStrucHorizontal != null)
					{
						SelectedParameters.Remove(swGapDistanceNonStrucHorizontal);
					}

					// Reinserting at index 0 from last to first leaves AllowJoins at the very
					// front.
					if (swGapDistanceNonStrucHorizontal != null)
					{
						SelectedParameters.Insert(0, swGapDistanceNonStrucHorizontal);
					}

					if (swGapDistanceHorizontal != null)
					{
						SelectedParameters.Insert(0, swGapDistanceHorizontal);
					}

					if (swGapDistanceNonStruc != null)
					{
						SelectedParameters.Insert(0, swGapDistanceNonStruc);
					}

					if (swGapDistance != null)
					{
						SelectedParameters.Insert(0, swGapDistance);
					}

					if (swAllowJoins != null)
					{
						SelectedParameters.Insert(0, swAllowJoins);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Adds a GapInfo column holding each row's settings object. The try swallows the
		/// duplicate-column error on a repeated fill. For every row, the element from AGAElementHid
		/// gets its settings from _wallTypesXML, creating an entry if needed. The five display
		/// columns are then filled, with lengths formatted in the active document's units.
		/// </summary>
		protected virtual void CallbackFill( object sender, EventArgs e )
		{
			DataTable dTable = sender as DataTable;
			// Also swallows the error when sender is not a DataTable; the null check below then
			// skips the rows.
			try
			{
				dTable.Columns.Add("GapInfo", typeof(WallTypeGapInformation));

			}
			catch
			{

			}

			// Skips filling the rows when sender is not a DataTable.
			if (dTable != null)
			{
				foreach (DataRow dtRow in dTable.Rows)
				{
					ElementInfoCS elementCS = dtRow["AGAElementHid"] as ElementInfoCS;

					// The same object is stored in the row, so Callback later edits exactly the
					// entry held in _wallTypesXML.
					WallTypeGapInformation type = _wallTypesXML.AddUpdateType(elementCS.Element);
					dtRow["GapInfo"] = type;
					dtRow[Localization.GetString("globalCaptionSWAllowJoins")] = type.AllowJoins;
					dtRow[Localization.GetString("globalCaptionSWGapDistance")] = MyUnit.ConvertLengthFromApiToVisibleStringValue(type.GapDistance, uiApp.ActiveUIDocument.Document, true, formatOptions: null, currentDrawingArea: -1);
					dtRow[Localization.GetString("globalCaptionSWGapDistanceNonStructural")] = MyUnit.ConvertLengthFromApiToVisibleStringValue(type.GapDistanceNonStructural, uiApp.ActiveUIDocument.Document, true, formatOptions: null, currentDrawingArea: -1);
					dtRow[Localization.GetString("globalCaptionSWGapDistanceHorizontal")] = MyUnit.ConvertLengthFromApiToVisibleStringValue(type.GapDistanceHorizontal, uiApp.ActiveUIDocument.Document, true, formatOptions: null, currentDrawingArea: -1);
					dtRow[Localization.GetString("globalCaptionSWGapDistanceNonStructuralHorizontal")] = MyUnit.ConvertLengthFromApiToVisibleStringValue(type.GapDistanceNonStructuralHorizontal, uiApp.ActiveUIDocument.Document, true, formatOptions: null, currentDrawingArea: -1);
				}
			}
		}


		/// <summary>
		/// Opens the interlock-split menu under its own fixed key, separate from the split menu's
		/// key, and returns at once while the menu stays open.
		/// </summary>
		private Result ShowInterlockSplitModelessMenu()
		{
			ModelessMenuManager modelessMenuManagerInterlock = new ModelessMenuManager("B37A716A-E23C-40EE-8954-58B866411017");
			ModelessMenuCommandProvider modelessMenuCommandProviderSplit = new ModelessMenuCommandProvider();
			ModelessMenuCommandProvider modelessMenuCommandProviderInterlock = modelessMenuCommandProviderSplit.GetInterlockSplitCommandProvider();
			modelessMenuManagerInterlock.ShowModelessMenu(uiApp, modelessMenuCommandProviderInterlock, CustomMLang.GetString("cInterlockSplitMenu"));
			return Result.Succeeded;
		}

		/// <summary>
		/// Opens the interlock split settings window. One event aggregator is shared by the
		/// repository manager and the view model, and the view model's Close event closes the view.
		/// The handler returns Cancelled, so any document changes made while the window is open are
		/// rolled back with the group.
		/// </summary>
		private Result OpenInterlockSplitSettings()
		{
			DocumentContainer docHelper = new DocumentContainer(uiApp);
			// A new aggregator per call, so events do not reach windows opened by other runs.
			IEventAggregator eventAggregator = new EventAggregator();
			RepositoryManager<WallEndInterlockConfiguration> contextManager = new InterlockingSplitSettingsRepositoryProvider().Provide(eventAggregator);
			WallEndInterlockViewModel viewModel = new WallEndInterlockViewModel(eventAggregator, docHelper, contextManager);
			InterlockSplitSettingMainView view = new InterlockSplitSettingMainView(true) { Title = CustomMLang.GetString("cSplitByInterlockingSettings") };
			viewModel.Close += view.CloseView;
			view.DataContext = viewModel;
			view.ShowDialog();
			// Returning Cancelled leads StartProtected to roll back the transaction group.
			return Result.Cancelled;
		}


		/// <summary>
		/// Adds interlock splits at wall ends inside the container's own group and transaction,
		/// with the split failures preprocessor attached.
		/// </summary>
		private Result SplitByInterlockingSettings()
		{
			DocumentContainer docH = new DocumentContainer(uiApp);
			WallsInterlockSplitManager splitManager = new WallsInterlockSplitManager(docH);
			docH.StartTransactionGroup(CustomMLang.GetString("cSplitByInterlockingSettings"));
			// The failures preprocessor is attached to this transaction only.
			docH.StartTransaction(CustomMLang.GetString("cSplitByInterlockingSettings"), new SplitWallsFailuresPreprocessor());
			Result result = splitManager.AddInterlockForWallEnds();
			// The flag passed is true exactly when the result is not Succeeded, for both the
			// transaction and the group.
			docH.CommitTransaction(result != Result.Succeeded);
			docH.CommitTransactionGroup(result != Result.Succeeded);
			return result;
		}

		/// <summary>
		/// Same transaction handling as SplitByInterlockingSettings, with the settings-split name
		/// used for all three update types.
		/// </summary>
		private Result UpdateInterlockSplit(InterlockUpdateType updateType)
		{
			DocumentContainer docH = new DocumentContainer(uiApp);
			WallsInterlockSplitManager splitManager = new WallsInterlockSplitManager(docH);
			docH.StartTransactionGroup(CustomMLang.GetString("cSplitByInterlockingSettings"));
			docH.StartTransaction(CustomMLang.GetString("cSplitByInterlockingSettings"), new SplitWallsFailuresPreprocessor());
			Result result = splitManager.UpdateWallEnd(updateType);
			docH.CommitTransaction(result != Result.Succeeded);
			docH.CommitTransactionGroup(result != Result.Succeeded);
			return result;
		}

		/// <summary>
		/// Opens the split menu with the split command provider and the split-walls title, and
		/// returns Succeeded right away.
		/// </summary>
		private Result ShowModelessMenu()
		{
			ModelessMenuManager modelessMenuManagerSplit = new ModelessMenuManager("471B9B5D-D516-4368-B149-71DBA7FDA703");
			ModelessMenuCommandProvider modelessMenuCommandProviderSplit = new ModelessMenuCommandProvider();
			ModelessMenuCommandProvider modelessMenuCommandProvider = modelessMenuCommandProviderSplit.GetCommandProvider();
			modelessMenuManagerSplit.ShowModelessMenu(uiApp, modelessMenuCommandProvider, CustomMLang.GetString("menuTittleSplitWalls"));
			return Result.Succeeded;
		}

		/// <summary>
		/// Returns Cancelled without asking for walls when no points provider can be built. When no
		/// basic walls are selected or picked, it also returns Cancelled with no transaction
		/// started.
		/// </summary>
		private Result SplitSelectedWallsByGridsNew(ElementsSourceProvider gridElementsSource, SplitBy splitBy)
		{
			DocumentContainer docHelper = new DocumentContainer(uiApp);
			// The provider is built for vertical splits from the requested element kind and
			// source.
			SplitPointsByGridsPlanesProvider splitPointsByGridsPlanesProvider = SplitPointsByGridsPlanesProvider.Construct(docHelper, splitBy, SplitDirection.Vertical, gridElementsSource);
			if (splitPointsByGridsPlanesProvider != null)
			{
				var wallsToSplit = WallSelectionManager.GetSelectedWallsOrPrompt(uiDocument, CustomMLang.GetString("messageSelectWall"), new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsBasicWall)));
				if (!CollectionUtils.IsNullOrEmptyIList(wallsToSplit))
				{
					// The group and transaction are named after the localized action.
					docHelper.StartTransactionGroup(CustomMLang.GetString(action));
					docHelper.StartTransaction(CustomMLang.GetString(action), new SplitWallsFailuresPreprocessor());
					WallsSpliterBySpacingType spliterBySpacingType = new WallsSpliterBySpacingType(docHelper, splitPointsByGridsPlanesProvider);
					// GridElements is passed as the spacing type because the cut points come from
					// the provider, not from a spacing rule.
					SplitResult result = spliterBySpacingType.SplitWalls(wallsToSplit, SpacingType.GridElements);
					docHelper.CommitTransaction(result.Result != Result.Succeeded);
					docHelper.CommitTransactionGroup(result.Result != Result.Succeeded);
					ShowInvalidElementsReport(result);
					return result.Result;
				}
			}

			return Result.Cancelled;
		}
		/// <summary>
		/// Splits the selected or picked basic walls by one spacing rule. It opens only a
		/// transaction, with no container-level group, unlike the grid and horizontal handlers.
		/// </summary>
		private Result SplitWallsBySpacingNewForAll(SpacingType spacingType)
		{
			var wallsToSplit = WallSelectionManager.GetSelectedWallsOrPrompt(uiDocument, CustomMLang.GetString("messageSelectWall"), new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsBasicWall)));
			if (!CollectionUtils.IsNullOrEmptyIList(wallsToSplit))
			{
				DocumentContainer docHelper = new DocumentContainer(uiApp);
				// Started before the provider is chosen; the split failures preprocessor handles
				// failures during the split.
				docHelper.StartTransaction(CustomMLang.GetString(action), new SplitWallsFailuresPreprocessor());
				IValueProvider<WallInfo, List<XYZ>> splitPointsProvider = new SplitPointsProvider(docHelper, spacingType);

				// The top-boundary rule swaps in a dedicated points provider; every other rule
				// uses the general one.
				if(spacingType == SpacingType.OnTopBoundary)
				{
					splitPointsProvider = new SplitPointsByTopBoundaryProvider(docHelper, spacingType);
				}
				var spliterBySpacingType = new WallsSpliterBySpacingType(docHelper, splitPointsProvider);
				SplitResult result = spliterBySpacingType.SplitWalls(wallsToSplit, spacingType);
				docHelper.CommitTransaction(result.Result != Result.Succeeded);
				ShowInvalidElementsReport(result);
				return result.Result;
			}

			return Result.Cancelled;
		}
		/// <summary>
		/// Lets the user pick walls at the end the split should start from. Each pick's global
		/// point is turned into a start-or-end spacing type for that wall. Walls are split only
		/// when at least one picked reference resolved to a wall.
		/// </summary>
		private Result SplitWallsFromPickedEndNew()
		{
			ObjectType objectType = ObjectType.Element;
			// Multi-pick of references on basic walls, ended with Escape, prompting with the
			// select-wall-end message.
			List<Reference> selectedReferences = SelectionUtils.PromptUserToSelectInModelReferenceMultiEscape(uiApp.ActiveUIDocument, objectType, new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsBasicWall)), CustomMLang.GetString("messageSelectWallEnd"));
			if (!CollectionUtils.IsNullOrEmptyIList(selectedReferences))
			{

				DocumentContainer docHelper = new DocumentContainer(uiApp);
				List<Wall> selectedWalls = new List<Wall>();
				List<Tuple<string, SpacingType>> spacingTypes = new List<Tuple<string, SpacingType>>();
				// References that do not resolve to a Wall are skipped. A wall picked twice is
				// added twice to both lists.
				foreach (Reference reference in selectedReferences)
				{
					if (docHelper.Doc.GetElement(reference) is Wall wall)
					{
						selectedWalls.Add(wall);

						// The picked point decides whether this wall is split from its start or
						// its end.
						SpacingType typeByPickedEnd = SplitManager.GetSpacingTypeByPickedEnd(wall, reference.GlobalPoint);
						spacingTypes.Add(Tuple.Create(wall.UniqueId, typeByPickedEnd));
					}
				}

				// The spacing list and the wall list grow together, so checking one is enough.
				if (!CollectionUtils.IsNullOrEmptyIList(spacingTypes) )
				{
					docHelper.StartTransaction(CustomMLang.GetString( action ), new SplitWallsFailuresPreprocessor());
					WallsSpliterBySpacingType spliterBySpacingType = new WallsSpliterBySpacingType(docHelper, new SplitPointsProviderByReferenseEnd(docHelper, spacingTypes));
					// Pairs are keyed by wall UniqueId so the provider can match each wall to its
					// own picked end.
					SplitResult result = spliterBySpacingType.SplitWalls(selectedWalls, SpacingType.GridElements);
					docHelper.CommitTransaction(result.Result != Result.Succeeded);
					ShowInvalidElementsReport(result);
					return result.Result;
				}

			}

			return Result.Cancelled;
		}

	/// <summary>
	/// Reports only walls that failed with a min-zone or max-zone error. The message gets false
	/// first, then whether any max-zone errors and whether any min-zone errors occurred. A null
	/// result or an empty invalid list shows nothing.
	/// </summary>
	private void ShowInvalidElementsReport(SplitResult result)
	{
		if (result != null && !CollectionUtils.IsNullOrEmptyIList(result.InvalidWalls))
		{
			// Other failure kinds in InvalidWalls are left out of this message.
			var wallsWithIncorrectZone = result.InvalidWalls.FindAll(x => x.Item2 == SplitResultEnum.IncorrectMinZone || x.Item2 == SplitResultEnum.IncorrectMaxZone);
			if (!CollectionUtils.IsNullOrEmptyIList(wallsWithIncorrectZone))
			{
				// The first argument is always false here.
				SplitManager.ComposeSplittingFailMessage(false, wallsWithIncorrectZone.Any(x => x.Item2 == SplitResultEnum.IncorrectMaxZone),
					wallsWithIncorrectZone.Any(x => x.Item2 == SplitResultEnum.IncorrectMinZone));
			}
		}
	}

	/// <summary>
	/// Horizontal splitting by one of three rules, each in its own container group and transaction;
	/// the splitter works out its own cut heights.
	/// </summary>
	private Result SplitWallsHorizontally(SpacingType spacingType)
		{
			List<Wall> wallsToSplit = WallSelectionManager.GetSelectedWallsOrPrompt(uiDocument, CustomMLang.GetString("messageSelectWall"), new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsBasicWall)));
			if (!CollectionUtils.IsNullOrEmptyIList(wallsToSplit))
			{
				DocumentContainer docH = new DocumentContainer(uiApp);
				docH.StartTransactionGroup(CustomMLang.GetString(action));
				docH.StartTransaction(CustomMLang.GetString(action), new SplitWallsFailuresPreprocessor());
				WallsSpliterHorizontallyBySpacingType spliterBySpacingType = new WallsSpliterHorizontallyBySpacingType(docH);
				SplitResult result = spliterBySpacingType.SplitWalls(wallsToSplit, spacingType);
				docH.CommitTransaction(result.Result != Result.Succeeded);
				docH.CommitTransactionGroup(result.Result != Result.Succeeded);
				ShowInvalidElementsReport(result);
				return result.Result;
			}
			return Result.Cancelled;
		}

		/// <summary>
		/// Asks for one straight reference wall, then for walls that pass the core-center filter
		/// for it. SplitManager then splits by core center. Escaping either prompt returns
		/// Cancelled.
		/// </summary>
		private Result SplitWallsByCoreCenter()
		{
			// The cast assumes the straight-wall filter only allows walls to be picked.
			Wall wallToUseForConstructionProfileCoreLines = (Wall)SelectionUtils.PromptUserToSelectInModel(uiApp.ActiveUIDocument, ObjectType.Element, new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsStraightWall)), CustomMLang.GetString("messageSelectOneWall"));
			if (wallToUseForConstructionProfileCoreLines == null)
			{
				return Result.Cancelled;
			}

			List<Element> wallsFiltered = SelectionUtils.PromptUserToSelectInModelMultiEscape(uiApp.ActiveUIDocument, ObjectType.Element, new WallPickedByCoreCenterSelectionFilter(uiApp.ActiveUIDocument.Document, wallToUseForConstructionProfileCoreLines), CustomMLang.GetString("messageSelectSplittingWalls"));
			List<Wall> filteredWalls = null;
			if (wallsFiltered != null && wallsFiltered.Count > 0)
			{
				filteredWalls = WallSelectionManager.ElementWallsToWalls(wallsFiltered);
			}
			else
			{
				return Result.Cancelled;
			}

			SplitManager splitManager = new SplitManager(new DocumentContainer(uiApp));
			return splitManager.SplitByCoreCenter(filteredWalls, wallToUseForConstructionProfileCoreLines);
		}

		/// <summary>
		/// Same two prompts as SplitWallsByCoreCenter. It then builds core-face split points from
		/// the reference wall and the picked walls and splits only the reference wall at those
		/// points.
		/// </summary>
		private Result SplitWallsByCoreCenterNew()
		{
			Wall wallToUseForConstructionProfileCoreLines = (Wall)SelectionUtils.PromptUserToSelectInModel(uiApp.ActiveUIDocument, ObjectType.Element, new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsStraightWall)), CustomMLang.GetString("messageSelectOneWall"));
			if (wallToUseForConstructionProfileCoreLines == null)
			{
				return Result.Cancelled;
			}

			List<Element> wallsFiltered = SelectionUtils.PromptUserToSelectInModelMultiEscape(uiApp.ActiveUIDocument, ObjectType.Element, new WallPickedByCoreCenterSelectionFilter(uiApp.ActiveUIDocument.Document, wallToUseForConstructionProfileCoreLines), CustomMLang.GetString("messageSelectSplittingWalls"));
			List<Wall> filteredWalls = null;
			if (wallsFiltered != null && wallsFiltered.Count > 0)
			{
				filteredWalls = WallSelectionManager.ElementWallsToWalls(wallsFiltered);
			}
			else
			{
				return Result.Cancelled;
			}

			DocumentContainer docHelper = new DocumentContainer(uiApp);
			// The picked walls are passed to the provider; they themselves are not split.
			SplitPointByCoreFacesProvider splitPointByCoreFacesProvider = SplitPointByCoreFacesProvider.Construct(docHelper, wallToUseForConstructionProfileCoreLines, filteredWalls);
			// Returns Cancelled when the provider is null.
			return SplitWallBySplitPointsProvider(docHelper, wallToUseForConstructionProfileCoreLines, splitPointByCoreFacesProvider);
		}

		/// <summary>
		/// Asks for one straight wall, then for faces one at a time until the prompt signals OK,
		/// and splits that wall at points built from the faces. When no wall is picked it returns
		/// Succeeded, not Cancelled, so the unchanged group is still assimilated.
		/// </summary>
		private Result SplitWallsByCoreFaceNew()
		{
			DocumentContainer docHelper = new DocumentContainer(uiApp);
			Wall wall = null;
			wall = (Wall)SelectionUtils.PromptUserToSelectInModel(uiApp.ActiveUIDocument, ObjectType.Element, new StraightWallSelectionFilter(new Func<Element, bool>(StraightWallSelectionFilter.IsStraightWall)), CustomMLang.GetString("messageSelectOneWall"));

			// Succeeded here, unlike the other pick handlers that return Cancelled.
			if (wall == null)
			{
				return Result.Succeeded;
			}

			List<Reference> _pickReferences = new List<Reference>();

			SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
			bool isOkSelected = false;
			// Each pass passes the references picked so far to the face filter. A null reference
			// is skipped, but the loop continues until isOkSelected is set.
			while (!isOkSelected)
			{
				Reference pickReference = SelectionUtils.PromptUserToSelectInModelReference(uiApp.ActiveUIDocument, ObjectType.Face, new WallPickedByCoreFaceSelectionFilter(uiApp.ActiveUIDocument.Document, wall, _pickReferences), CustomMLang.GetString("messageSelectWallFaces"), ref isOkSelected);
				if (pickReference != null)
				{
					_pickReferences.Add(pickReference);
				}
			}

			// The split points come from the faces picked in the loop above.
			SplitPointByCoreFacesProvider splitPointByCoreFacesProvider = SplitPointByCoreFacesProvider.Construct(docHelper, wall, _pickReferences);
			return SplitWallBySplitPointsProvider(docHelper, wall, splitPointByCoreFacesProvider);
		}

		/// <summary>
		/// Shared split step for one wall with a given points provider. Any exception is swallowed
		/// and reported as Cancelled.
		/// </summary>
		private Result SplitWallBySplitPointsProvider(DocumentContainer docH, Wall wall, IValueProvider<WallInfo, List<XYZ>> splitPointsByGridsPlanesProvider)
		{
			// A null provider returns Cancelled without opening any transaction.
			try
			{
				if (splitPointsByGridsPlanesProvider != null)
				{
					docH.StartTransactionGroup(CustomMLang.GetString(action));
					docH.StartTransaction(CustomMLang.GetString(action), new SplitWallsFailuresPreprocessor());
					WallsSpliterBySpacingType spliterBySpacingType = new WallsSpliterBySpacingType(docH, splitPointsByGridsPlanesProvider);
					SplitResult result = spliterBySpacingType.SplitWalls(new List<Wall>() { wall }, SpacingType.GridElements);
					docH.CommitTransaction(result.Result != Result.Succeeded);
					docH.CommitTransactionGroup(result.Result != Result.Succeeded);
					ShowInvalidElementsReport(result);
					return result.Result;
				}
			}
			catch (Exception)
			{
			}

			return Result.Cancelled;
		}

		/// <summary>
		/// Splits the host walls around the selected or picked doors that have a wall host, inside
		/// the container's own group and transaction. Exceptions are logged and reported as
		/// Cancelled.
		/// </summary>
		private Result SplitWallAroundDoorOpening()
		{
			try
			{
				// Only doors hosted in walls are returned; an empty result returns Cancelled
				// without opening a transaction.
				List<Element> elementsWithWallHost = DoorSelectionManager.GetSelectedDoorsWithWallHostOrPrompt(uiDocument, CustomMLang.GetString("messageSelectDoor"));
				if (!CollectionUtils.IsNullOrEmptyIList(elementsWithWallHost))
				{
					
					DocumentContainer docH = new DocumentContainer(uiApp);
					docH.StartTransactionGroup(CustomMLang.GetString(action));
					docH.StartTransaction(CustomMLang.GetString(action), new SplitWallsFailuresPreprocessor());
					WallsSplitterAroundDoor splitter = new WallsSplitterAroundDoor(docH);
					SplitResult result = splitter.SplitWalls(elementsWithWallHost);
					docH.CommitTransaction(result.Result != Result.Succeeded);
					docH.CommitTransactionGroup(result.Result != Result.Succeeded);
					ShowInvalidElementsReport(result);
					return result.Result;
				}
			}
			catch(Exception e)
			{
				FileLogigng.WriteLine("SplitWallAroundDoorOpening unexpected error:", e);
			}

			return Result.Cancelled;
		}

		/// <summary>
		/// Opens the split settings through SplitManager and returns Cancelled, so StartProtected
		/// rolls back the group.
		/// </summary>
		private Result OpenSplitSettings()
		{
			SplitManager splitManager = new SplitManager(new DocumentContainer(uiApp));
			splitManager.OpenSplitSettings();
			return Result.Cancelled;
		}

		/// <summary>
		/// Opens the horizontal split settings, wired like the interlock settings window. The
		/// panel-size label is localized, with the given English text as fallback.
		/// </summary>
		private Result OpenHorizontalSplitSettings()
		{
			DocumentContainer docHelper = new DocumentContainer(uiApp);
			IEventAggregator eventAggregator = new EventAggregator();
			RepositoryManager<SplitBySpacingSettings> contextManager = new HorizontalSplitSettingsBySpacingRepositoryProvider().Provide(eventAggregator);
			SplitBySpacingSettingViewModel viewModel = new SplitBySpacingSettingViewModel(eventAggregator, docHelper, contextManager);
			// The label is set from the localized key, falling back to the English text.
			SplitBySpacingSettingsWindow view = new SplitBySpacingSettingsWindow(true)
				{PanelSplitSpacingSizeLabel = CustomMLang.GetString("labelPanelHeightSplitSpacing", "Panel Height/Split Spacing")};
			viewModel.Close += view.CloseView;
			view.DataContext = viewModel;
			view.Title = CustomMLang.GetString("cHorizontalSplitSettings");
			view.ShowDialog();
			return Result.Cancelled;
		}

		/// <summary>
		/// Door split settings window, wired the same way. It returns Cancelled so the group rolls
		/// back.
		/// </summary>
		private Result OpenDoorSplitSettings()
		{
			DocumentContainer docHelper = new DocumentContainer(uiApp);
			IEventAggregator eventAggregator = new EventAggregator();
			RepositoryManager<AroundDoorSplitSettings> contextManager = new BuisnessLogic.Providers.DoorSplitSettingsRepositoryProvider().Provide(eventAggregator);
			UI.ViewModels.AroundDoorSplitSettingsViewModel viewModel = new UI.ViewModels.AroundDoorSplitSettingsViewModel(eventAggregator, docHelper, contextManager);
			UI.DoorSplitSettings.AroundDoorSplitSettingsWindow view = new UI.DoorSplitSettings.AroundDoorSplitSettingsWindow();
			viewModel.Close += view.CloseView;
			view.DataContext = viewModel;
			view.Title = CustomMLang.GetString("cDoorSplitSettings");
			view.ShowDialog();
			return Result.Cancelled;
		}
	}
}
