/*
 * Gathers static helpers for geocoding locators and for user-facing error messages.
 * LocatorUtilities identifies a locator by its workspace path plus name and ".loc" suffix, which
 * GetLocatorByPath turns back into a locator. It also validates locators in a repair loop and
 * resolves default, segmentation and available locators through the BA locator manager, dataset
 * properties and COM-registered locator lists. MsgUtilities turns exceptions into text (message
 * chains and call stacks, with a fuller variant always written to the log). It shows that text
 * through Win32 message boxes with localized button captions or through modal forms. Several
 * lookups catch failures and return null, false or an empty string rather than throwing.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Location;
using dalraRa.BACommon.Geocoding.Locators;
using dalraRa.BAInterfaces.Interfaces;
using dalraRa.GeographyModel;
using System.Collections.Generic;
using dalraRa.BACommon.Utilities.ProgressHelper;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using dalraRa.BAInterfaces;
using dalraRa.Common.res;
using dalraRa.Shared;
using dalraRa.Shared.Utilities;
using Microsoft.Win32;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.Carto;
using System.Reflection;

using dalraRa;
using dalraRa.BACommon;

namespace dalraRa.Common
{

	/// <summary>
	/// Declared abstract, so it cannot be instantiated; every member is static.
	/// </summary>
	public abstract class LocatorUtilities
	{
		public const string LOCATOR_HELP_REGISTRY_VALUE = "GeocoderHelp";

		/// <summary>
		/// Two locators are equal when they are the same reference (including both null) or when
		/// their GetLocatorString values resolve to the same full path after upper-casing, so
		/// letter case is ignored. Any exception yields false, for example Path.GetFullPath
		/// rejecting the empty string that GetLocatorString returns on failure.
		/// </summary>
		public static bool AreLocatorsEqual(ILocator locator1, ILocator locator2)
		{
			try
			{
				// Exactly one side null: unequal, without touching either locator.
				if(locator1 != locator2)
				{
					if(locator1 == null || locator2 == null) 
					{
						return false;
					}
				}
				if(locator1 == locator2)
				{
					return true;
				}

				// Upper-casing first makes "C:\Loc\Streets.loc" and "c:\loc\STREETS.LOC" compare
				// equal; a bare name from GetLocatorString is resolved against the process's
				// current directory.
				string path1 = Path.GetFullPath(GetLocatorString(locator1).ToUpper());
				string path2 = Path.GetFullPath(GetLocatorString(locator2).ToUpper());
				return path1 == path2;
			}
			catch(Exception e)
			{
				Logger.Trace(e.ToString());
			}
			return false;
		}

		/// <summary>
		/// Builds the identifier that AreLocatorsEqual compares and GetLocatorByPath can parse. For
		/// a workspace path "C:\Loc" that exists as a directory and a locator named "Streets" it
		/// returns "C:\Loc\Streets.loc". When the path is not an existing directory it returns the
		/// bare name. A locator that is not an ILocatorDataset, or any other failure in the chain,
		/// gives an empty string.
		/// </summary>
		public static string GetLocatorString(ILocator locator)
		{
			try
			{
				ILocatorDataset locatorDataset = locator as ILocatorDataset;
				ILocatorName locatorName = locatorDataset.FullName;
				ILocatorWorkspaceName locatorWorkspaceName = locatorName.LocatorWorkspaceName;
				string path = locatorWorkspaceName.Path;
				if(Directory.Exists(path))
				{
					string locatorStr = Path.Combine(path, locator.Name + ".loc");
					return locatorStr;
				}
				else
				{
					return locator.Name;
				}
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Reverses GetLocatorString: the directory part opens the locator workspace, and the file
		/// name, minus a ".loc" suffix matched in any case, names the locator. "C:\Loc\Streets.LOC"
		/// asks workspace "C:\Loc" for "Streets". Returns null on any failure.
		/// </summary>
		public static ILocator GetLocatorByPath(string locatorPath)
		{
			try
			{
				ILocatorManager lm = new LocatorManagerClass();
				string locatorDir = Path.GetDirectoryName(locatorPath);
				ILocatorWorkspace locatorWorkspace = lm.GetLocatorWorkspaceFromPath(locatorDir); 
				string locatorName = Path.GetFileName(locatorPath);
				if(locatorName.ToLower().EndsWith(".loc".ToLower()))
				{
					// Removes exactly the four characters of the ".loc" suffix.
					locatorName = locatorName.Substring(0, locatorName.Length - 4);
				}
				ILocator locator = locatorWorkspace.GetLocator(locatorName);
				return locator;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Calls Validate until it succeeds or the user gives up. Each failure shows a Yes/No box
		/// over hwnd; Yes opens the locator properties dialog for repair and then validates again
		/// with follow-up wording. Returns true once Validate succeeds, and false when the user
		/// answers No or when anything outside the validation call throws. Every exit calls
		/// Logger.Unindent once to match the Indent above.
		/// </summary>
		public static bool ValidateLocator(ILocator locator, int hwnd, string dataset)
		{
			Logger.Trace("LocatorUtilitites.ValidateLocator [start]", "Locators", System.Diagnostics.TraceLevel.Error);
			Logger.Indent();
			try
			{
				string msg;
				// An empty dataset selects a message without a dataset name; any other value,
				// including null which concatenates as empty, is inserted between two resource
				// strings.
				if(dataset == "")
				{
					msg = RMW.GetStr("IDS_THE_GEOCODING_SERVICE", typeof(LocatorUtilities));
				}
				else
				{
					msg = RMW.GetStr("IDS_THE_GEOCODING_SERVICE2", typeof(LocatorUtilities)) + dataset + RMW.GetStr("IDS__DATASET_IS_DAMAGED_DO", typeof(LocatorUtilities));
				}
				// A locator that does not implement IAddressGeocoding leaves addressGeocoding null, so
				// Validate throws and the user is asked to repair it.
				IAddressGeocoding addressGeocoding = (locator as IAddressGeocoding);
				// No retry limit: the loop ends on a successful Validate, on No, or when the
				// message box or repair dialog throws to the outer catch.
				while(true)
				{
					try
					{
						Logger.Trace("addressGeocoding.Validate() invokation [start]", "Locators", System.Diagnostics.TraceLevel.Error);
						addressGeocoding.Validate();
						Logger.Trace("addressGeocoding.Validate() invokation [finish]", "Locators", System.Diagnostics.TraceLevel.Error);
						break;
					}
					catch(Exception e)
					{
						Logger.Trace(e.ToString());
						Logger.Trace("Locator is INVALID", "Locators", System.Diagnostics.TraceLevel.Error);
						if(Win32.MessageBox(new IntPtr(hwnd), msg, WizardUtilities.BAMessageBoxTitle, 
							Win32.MB_YESNO|Win32.MB_ICONEXCLAMATION) == Win32.IDYES)
						{
							Logger.Trace("Repair locator [dialog]", "Locators", System.Diagnostics.TraceLevel.Error);
							locator.UserInterface.LocatorProperties(hwnd, locator, RMW.GetStr("IDS_REPARE_GEOCODING", typeof(LocatorUtilities)));
							// After the repair dialog closes, the prompt text switches to the
							// follow-up resource strings for the next failed attempt.
							if(dataset == "")
							{
								msg = RMW.GetStr("IDS_THE_GEOCODING_SERVICE3", typeof(LocatorUtilities));
							}
							else
							{
								msg = RMW.GetStr("IDS_THE_GEOCODING_SERVICE2", typeof(LocatorUtilities)) + dataset + RMW.GetStr("IDS__DATASET_IS_STILL", typeof(LocatorUtilities));
							}
							continue;
						}
						else
						{
							Logger.Trace("Don't repair locator", "Locators", System.Diagnostics.TraceLevel.Error);
							Logger.Unindent();
							Logger.Trace("LocatorUtilitites.ValidateLocator [finish] - FALSE", "Locators", System.Diagnostics.TraceLevel.Error);
							return false;
						}
					}
				}
				Logger.Unindent();
				Logger.Trace("LocatorUtilitites.ValidateLocator [finish] - TRUE", "Locators", System.Diagnostics.TraceLevel.Error);
				return true;
			}
			catch(Exception e)
			{
				Logger.Trace(e.ToString());
			}
			Logger.Unindent();
			Logger.Trace("LocatorUtilitites.ValidateLocator [finish] - FALSE", "Locators", System.Diagnostics.TraceLevel.Error);
			return false;
		}

		/// <summary>
		/// Returns the manager's default locator, throwing BAException when no locator manager can
		/// be obtained. The finish trace is written before manager.GetDefaultLocator runs, so a
		/// failure inside that call comes after the finish line in the log.
		/// </summary>
		public static ILocator GetDefaultLocator()
		{
			Logger.Trace("LocatorUtilitites.GetDefaultLocator [start]", "Locators", System.Diagnostics.TraceLevel.Error);
			Logger.Indent();
			IBALocatorManager manager = GetBALocatorManager();
			if(manager == null)
			{
				Logger.Unindent();
				Logger.Trace("LocatorUtilitites.GetDefaultLocator [EXCEPTION]", "Locators", System.Diagnostics.TraceLevel.Error);
				throw new BAException("Failed to get BALocatorManager");
			}
			else
			{
				Logger.Unindent();
				Logger.Trace("LocatorUtilitites.GetDefaultLocator [finish]", "Locators", System.Diagnostics.TraceLevel.Error);
				return manager.GetDefaultLocator();
			}
		}

		public static ILocator GetSegmentationLocator(bool useZip4)
		{
			// Resolves for the current dataset ID taken from BAPropertiesUtilities.
			return GetSegmentationLocator(BAPropertiesUtilities.GetCurrDatasetID(), useZip4);
		}

		/// <summary>
		/// Reads the dataset's locator name from its "SegLocatorZip4" or "SegLocator" property and
		/// resolves it through IBALocatorManager2. Returns null when the manager lacks that
		/// interface or the dataset has no properties. Also returns null when the property value
		/// cannot be cast to string or anything else throws, including GetBALocatorManager.
		/// </summary>
		internal static ILocator GetSegmentationLocator(string datasetName, bool useZip4)
		{
			try
			{
				IBALocatorManager2 manager = GetBALocatorManager() as IBALocatorManager2;
				if(manager == null)
				{
					return null;
				}
				IBA9PropertySet datasetProperties = BAPropertiesUtilities.GetDatasetProperties(datasetName);
				if(datasetProperties == null)
				{
					return null;
				}
				string locatorName;
				if(useZip4)
				{
					locatorName = (string)datasetProperties.GetProperty("SegLocatorZip4");
				}
				else
				{
					locatorName = (string)datasetProperties.GetProperty("SegLocator");
				}
				return manager.GetLocatorFromString(locatorName);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Creates a new BALocatorManagerProvider on each call. A null manager becomes a
		/// BAException rather than a null result, so callers get either a manager or an exception.
		/// </summary>
		public static IBALocatorManager GetBALocatorManager()
		{
			Logger.Trace("LocatorUtilitites.GetBALocatorManager [start]", "Locators", System.Diagnostics.TraceLevel.Error);
			Logger.Indent();
			IBALocatorManagerProvider provider = new BALocatorManagerProvider();
			IBALocatorManager manager = provider.GetLocatorManager();
			if(manager == null)
			{
				Logger.Unindent();
				Logger.Trace("LocatorUtilitites.GetBALocatorManager [EXCEPTION]", "Locators", System.Diagnostics.TraceLevel.Error);
				throw new BAException("Failed to get BALocatorManager");
			}
			Logger.Unindent();
			Logger.Trace("LocatorUtilitites.GetBALocatorManager [finish]", "Locators", System.Diagnostics.TraceLevel.Error);
			return manager;
		}

		public static string[] GetLocators()
		{
			// The as cast yields null when the "Locators" property is not a string array.
			IBA9PropertySet propertySet = BAPropertiesUtilities.GetCurrentDatasetProperties();
			return propertySet.GetProperty("Locators") as string[];
		}

        /// <summary>
        /// Creates the COM list registered under the "dalraRa.Locators.AGOLocatorsList" ProgID and
        /// returns its first locator. Each of these yields null: an empty list, an unregistered
        /// ProgID (GetTypeFromProgID then gives null and CreateInstance throws), or any other
        /// failure.
        /// </summary>
        public static ILocator GetFirstAGOLocator()
        {
            try
            {
                Type agoLocatorsListType = Type.GetTypeFromProgID("dalraRa.Locators.AGOLocatorsList");
                var locators = Activator.CreateInstance(agoLocatorsListType) as IEnumerable<ILocator>;
                var enumLocators = locators.GetEnumerator();
                if (enumLocators.MoveNext())
                {
                    return enumLocators.Current;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        public static string GetDefaultLocatorName()
        {
            // Uses the current dataset's properties when a dataset is available, otherwise the
            // global properties; a null or empty "Locator" value falls back to the name of the
            // first AGO locator.
            IBA9PropertySet properties = DatasetUtilities.IsDatasetAvailable
                                             ? BAPropertiesUtilities.GetCurrentDatasetProperties()
                                             : BAPropertiesUtilities.GetBAGlobalProperties();
            var locatorName = properties.GetProperty("Locator") as string;
            if (!String.IsNullOrEmpty(locatorName))
            {
                return locatorName;
            }
            return GetFirstAGOLocator().Name;
        }

        /// <summary>
        /// Yields locators from the extension list first and then the AGO list, each created from
        /// its COM ProgID. The two sources are tried independently: a failure is logged and leaves
        /// that source as an empty sequence, so one broken source does not hide the other.
        /// </summary>
        public static IEnumerable<ILocator> GetAvailableLocators()
        {
            var workingLocators = Enumerable.Empty<ILocator>();
            var agoLocators = Enumerable.Empty<ILocator>();

            try
            {
                Type locatorExtensionLocatorsListType = Type.GetTypeFromProgID("dalraRa.Locators.LocatorExtensionLocatorsList");
                workingLocators = Activator.CreateInstance(locatorExtensionLocatorsListType) as IEnumerable<ILocator>;
            }
            catch (Exception ex)
            {
                Logger.Trace(string.Format("Could not get locators from extension: {0}", ex.Message));
            }
            
            try
            {
                Type agoLocatorsListType = Type.GetTypeFromProgID("dalraRa.Locators.AGOLocatorsList");
                agoLocators = Activator.CreateInstance(agoLocatorsListType) as IEnumerable<ILocator>;
            }
            catch (Exception ex)
            {
                Logger.Trace(string.Format("Could not get AGO locators: {0}", ex.Message));
            }
            
            return Utilities.Concat<ILocator>(new IEnumerable<ILocator>[] { workingLocators, agoLocators });
        }

		public static string GetDistanceUnitsStringForLocatorReport(DistanceCalcType distanceCalcType, esriUnits distanceUnits)
		{
			// Time-based distances always report minutes, whatever distanceUnits holds; kilometers
			// get the fixed label "KMs", and other units take the plural name from the Esri unit
			// converter with case unchanged.
			if(distanceCalcType == DistanceCalcType.enumDistanceTime)
			{
				return res.localization.IDS_MINUTES;
			}
			if(distanceUnits == esriUnits.esriKilometers)
			{
				return "KMs";
			}
			IUnitConverter converter = new UnitConverterClass();
			return converter.EsriUnitsAsString(distanceUnits, esriCaseAppearance.esriCaseAppearanceUnchanged, true);
		}
	}

	/// <summary>
	/// Содрержит вспомогательные функции для обработки ошибок
	/// </summary>
	[ComVisible(false)]
	public class MsgUtilities
	{
		#region "MsgUtilities interface implementation"

		/// <summary>
		/// Picks the error text by priority. A null exception gives "Unknown error!" and the
		/// "dalraRa.ShowDetailedErrorMessages" logger category gives the full ToString. Otherwise
		/// showMessageStack gives GetExceptionDetails, a BAException gives its user-info message,
		/// and any other exception gives Message alone.
		/// </summary>
		public static string GetErrorMessage(Exception e, bool showMessageStack)
		{
			if(e == null)
			{
				return "Unknown error!";
			}
			if(Logger.IsCategoryEnabled("dalraRa.ShowDetailedErrorMessages"))
			{
				return e.ToString();
			}
			if(showMessageStack)
			{
				return GetExceptionDetails(e);
			}
			else
			{
				if(e is BAException)
				{
					return (e as BAException).GetUserInfoMessage();
				}
				return e.Message;
			}
		}

		public static string GetErrorMessage(Exception e)
		{
			// The single-argument form always asks for the message stack.
			return GetErrorMessage(e, true);
		}

		/// <summary>
		/// Формирует сообщение об ошибке, используя данные объекта исключения
		/// </summary>
		/// <param name="e">Обработанный объект исключения</param>
		/// <returns>Сообщение об ошибке</returns>
		public static string GetExceptionDetails(Exception e)
		{
			if(e == null) 
			{
				return "";
			}

			// Builds two texts. callStackOutput holds every message, NullReferenceExceptions
			// included, plus the full chained call stack, and is always written to the log.
			// messageStackOutput drops NullReferenceException messages and adds only the first
			// line of the deepest call stack. The detailed-messages category decides which text is
			// returned.
			StringBuilder callStackOutput = new StringBuilder();
			StringBuilder messageStackOutput = new StringBuilder();

			//Trace message 
			callStackOutput.Append("Error message stack:\r\n");
			callStackOutput.Append(GetMessagesStack(e, "  ", true)).Append("\r\n");
			callStackOutput.Append("--------------------------------------------------------------------------------\r\n");
			callStackOutput.Append("Call stack:\r\n");
			callStackOutput.Append(GetCallStack(e)).Append("\r\n");
			Logger.Trace("Error occured: \r\n" + callStackOutput.ToString());

			//User message
			messageStackOutput.Append("Error message stack:\r\n");
			messageStackOutput.Append(GetMessagesStack(e, "  ", false)).Append("\r\n");

			string deepestCallStack = GetDeepestCallStack(e);
			if(deepestCallStack != null && deepestCallStack != "")
			{
				// Splitting on both '\r' and '\n' makes element 0 the first line of that text,
				// which begins with the innermost exception's stack trace.
				string[] csStrings = deepestCallStack.Split(new char[] {'\r', '\n'});
				if(csStrings != null && csStrings.Length > 0)
				{
					messageStackOutput.Append("--------------------------------------------------------------------------------\r\n");
					messageStackOutput.Append("Last call:\r\n");
					messageStackOutput.Append(csStrings[0]).Append("\r\n");
				}
			}

			string outputResult = "";
			if(Logger.IsCategoryEnabled("dalraRa.ShowDetailedErrorMessages"))
			{
				outputResult = callStackOutput.ToString();
			}
			else
			{
				outputResult = messageStackOutput.ToString();
			}

			return outputResult;
		}

		/// <summary>
		/// Формирует строку сообщения на основе текста и тексов InnerException объекта исключения
		/// </summary>
		/// <param name="e">Обработанный объект исключения</param>
		/// <returns>Сообщение, которое содержит сообщение объекта исключения, сообщения InnerException верхнего уровня и т.д</returns>
		public static string GetMessagesStack(Exception e, string indent, bool showNRE)
		{
			// With showNRE false, a NullReferenceException returns empty here, and the check below
			// stops the chain at the first such inner exception, so anything nested inside it is
			// omitted as well.
			if(e == null || (!showNRE && e is NullReferenceException))
			{
				return "";
			}

			StringBuilder messagesStack = new StringBuilder();
			// Each line of the message gets the indent, and inner exceptions recurse with three
			// more spaces. For an outer "A" wrapping "B\nC" with indent "  ", the result is "
			// A\r\n     B\n     C".
			string[] splitedMessageString = e.Message.Split(new char[] {'\n'});

			if(splitedMessageString.Length == 0)
			{
				messagesStack.Append(indent).Append(e.Message);
			}
			else
			{
				for(int i = 0; i < splitedMessageString.Length; i++)
				{
					messagesStack.Append(indent).Append(splitedMessageString[i]);
					if(i != (splitedMessageString.Length - 1))
					{
						messagesStack.Append('\n');
					}
				}
			}
			string message = messagesStack.ToString();

			if(e.InnerException != null)
			{
				if(showNRE || !(e.InnerException is NullReferenceException))
				{
					return message + "\r\n" + GetMessagesStack(e.InnerException, "   " + indent, showNRE);
				}
			}
			return message;
		}

		/// <summary>
		/// Формирует callStack в виде строки
		/// </summary>
		/// <param name="e">Объект исключения</param>
		/// <returns>Строка, содержащая callstack в удобном виде. Callstack содержащийся в InnerException разделяется на более мелкие подуровни</returns>
		public static string GetCallStack(Exception e)
		{
			if(e == null)
			{
				return "";
			}

			// Recursion puts the innermost trace first, each inner trace is followed by the
			// end-of-inner-stack marker, and the outermost trace comes last. A null StackTrace
			// adds nothing to the concatenation.
			string callStack = "";
			if(e.InnerException != null)
			{
				callStack += GetCallStack(e.InnerException);
				callStack += "\r\n  ------------------ End of inner stack trace ------------------\r\n";
			}
			callStack += e.StackTrace;
			
			return callStack;
		}

		/// <summary>
		/// With an inner exception, this returns the whole chained stack of the inner exceptions,
		/// innermost first. Otherwise it returns the exception's own StackTrace, which can be null;
		/// GetExceptionDetails checks for that.
		/// </summary>
		public static string GetDeepestCallStack(Exception e)
		{
			if(e == null)
			{
				return "";
			}
			
			string callStack = "";
			if(e.InnerException != null)
			{
				callStack = GetCallStack(e.InnerException);
			}
			else
			{
				callStack = e.StackTrace;
			}
			return callStack;
		}

		static public int ShowMessage(object app, string message, int type)
		{
			IntPtr parent = IntPtr.Zero;
			// A null app leaves the handle zero, and the four-argument overload then substitutes
			// the parameterless Utilities.GetApplicationHWHD() handle.
			if(app != null)
			{
				parent = new IntPtr(Utilities.GetApplicationHWHD(app));
			}
			return ShowMessage(parent, message, type);
		}

		public static int ShowUserInfoExceptionMessage(BAUserInfoException e)
		{
			return ShowErrorMessage(IntPtr.Zero, e.Message);
		}

		public static int ShowUserInfoExceptionMessage(IntPtr parent, BAUserInfoException e)
		{
			return ShowErrorMessage(parent, e.Message);
		}

		static public int ShowMessage(IntPtr parent, string message, int type)
		{
			return ShowMessage(parent, message, WizardUtilities.BAMessageBoxTitle, type);
		}

		/// <summary>
		/// Shows a Win32 message box with type as its style flags and returns the result code.
		/// MessageBoxManager is registered around the call with localized Yes, No, Cancel and OK
		/// captions. The finally block unregisters it even when the captions or MessageBox throw.
		/// The message is passed through RMW.ReplaceCustAndStoreToAlias first.
		/// </summary>
		static public int ShowMessage(IntPtr parent, string message, string title, int type)
		{
			if(parent == IntPtr.Zero)
			{
				parent = new IntPtr(Utilities.GetApplicationHWHD());
			}
			try
			{
				MessageBoxManager.Register();
				MessageBoxManager.Yes = res.localization.IDS_YES;
				MessageBoxManager.No = res.localization.IDS_NO;
				MessageBoxManager.Cancel = res.localization.IDS_CANCEL;
				MessageBoxManager.OK = res.localization.IDS_OK;

				return Win32.MessageBox(parent, RMW.ReplaceCustAndStoreToAlias(message), title, type);
			}
			finally
			{
				MessageBoxManager.Unregister();
			}
		}

		static public int ShowMessage(string message, int type)
		{
			return ShowMessage(IntPtr.Zero, message, type);
		}

		// Added overload without type to deal with 
		// anonymous invocations. Caller has no responsibilty for 
		// exact type.
		static public int ShowMessage(string message)
		{
			// Type 0 is the Win32 MB_OK style: one OK button and no icon.
			return ShowMessage(message, 0);
		}

		public static int ShowErrorMessage(object app, string message)
		{
			// 0x10 is the Win32 MB_ICONERROR style, an OK box with the error icon.
			return ShowMessage(app, message, 0x10);
		}

		public static int ShowErrorMessage(IntPtr parent, string message)
		{
			return ShowMessage(parent, message, 0x10);
		}
			
		#endregion
	
		public static DialogResult ShowLargeMessage(string message, string caption, string messageLabel, int buttons)
		{
			return ShowLargeMessage(null, message, caption, messageLabel, buttons);
		}

		/// <summary>
		/// Shows LargeMessageForm modally, owned by owner when one is given; buttons is passed to
		/// SetButtons unchanged.
		/// </summary>
		public static DialogResult ShowLargeMessage(IWin32Window owner, string message, string caption, string messageLabel, int buttons)
		{
			LargeMessageForm lmf = new LargeMessageForm();
			lmf.SetText(message, caption, messageLabel);
			lmf.SetButtons(buttons);
			if(owner != null)
			{
				return lmf.ShowDialog(owner);
			}
			else
			{
				return lmf.ShowDialog();
			}
		}

		/// <summary>
		/// Открывает диалоговое окно с информацией об исключении
		/// </summary>
		/// <param name="ex">Исключение</param>
		/// <returns>Кнопка, на которую нажал пользователь</returns>
		public static DialogResult ShowErrorDlg(Exception ex)
		{
			return ShowErrorDlg(null, ex);
		}

		/// <summary>
		/// Открывает диалоговое окно с информацией об исключении
		/// </summary>
		/// <param name="app">Объект приложения</param>
		/// <param name="ex">Исключение</param>
		/// <returns>Кнопка, на которую нажал пользователь</returns>
		public static DialogResult ShowErrorDlg(object app, Exception ex)
		{
			// Without an app object the handle comes from the parameterless
			// Utilities.GetApplicationHWHD().
			int parentHWND = 0;
			if(app != null)
			{
				parentHWND = Utilities.GetApplicationHWHD(app);
			}
			else
			{
				parentHWND = Utilities.GetApplicationHWHD();
			}
			return ShowErrorDlg(parentHWND, ex);
		}

		public static DialogResult ShowErrorDlg(int parentHWND, Exception ex)
		{
			return ShowErrorDlg(new IntPtr(parentHWND), ex);
		}

		/// <summary>
		/// Returns OK without showing anything when there is neither a parent window nor an
		/// application object. Otherwise the dialog is shown modally over parent. It is made
		/// top-most when the parent has the WS_EX_TOPMOST extended style, so it is not left behind
		/// a top-most owner.
		/// </summary>
		public static DialogResult ShowErrorDlg(IntPtr parent, Exception ex)
		{
			if(parent == IntPtr.Zero && Utilities.GetApplicationObject() == null)
			{
				return DialogResult.OK;
			}

			ErrorMessageDlg dlg = new ErrorMessageDlg(ex);
			
			if((Win32.GetWindowLong(parent, Win32.GWL_EXSTYLE) & Win32.WS_EX_TOPMOST) != 0)
			{
				dlg.TopMost = true;
			}
			return dlg.ShowDialog(new WindowObject(parent));
		}

        /// <summary>
        /// Lazily splits str into pieces of at most maxSize characters, breaking at the last
        /// separator at or before index maxSize and dropping that separator. "hello world foo" with
        /// maxSize 8 gives "hello", "world", "foo". With no separator after index 0 the piece is
        /// cut at maxSize: "abcdefghij" with 4 gives "abcd", "efgh", "ij".
        /// </summary>
        public static IEnumerable<string> SplitStr(string str, int maxSize, char separator = ' ')
        {
        	if(str.Length <= maxSize)
			{
				yield return str;
				yield break;
			}
			int separatorPos = maxSize;
			// The search starts at index maxSize, the character just past a full-length piece, so
			// a separator exactly there yields a piece of maxSize characters; a separator at index
			// 0 counts as not found.
			while (separatorPos > 0 && str[separatorPos] != separator)
            {
            	--separatorPos;
            }
			int separatorRequired = separatorPos == 0 ? 0 : 1;
			int currenStrLength = separatorPos != 0 ? separatorPos : maxSize;

			yield return str.Substring(0, currenStrLength);

			// Recurses on the rest of the string after the piece and any consumed separator.
			foreach (var subStr in SplitStr(str.Substring(currenStrLength + separatorRequired), maxSize, separator))
            {
            	yield return subStr;
            }
        } 


	}
}
