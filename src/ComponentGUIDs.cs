using System;

namespace dalraRa.Common
{
 	// список GUID-ов
	// сведено воедино для УДОБСТВА, у каждого свой!
  
  public class BACATIDs
  {
    /// <summary>
    /// Category GUIDs must stay unchanged, since components are registered under them.
    /// </summary>
    public const string BA9SERVICEAREASOLVERS_CATEGORY_GUID = "{284ACAAB-2B4D-4B20-B2E1-0CF199860C92}"; // "Converted Service Area Solvers and Analyzers Category"

    public static string GetCLSID(Type t)
    {
      // Doubled braces produce literal braces, e.g. HKEY_CLASSES_ROOT\CLSID\{guid}.
      return string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", t.GUID);
    }
  }

  public class ComponentGUIDs
  {
    // категория ba9 для Geoprocessing Tools
    public const string BA9ANALYSES_CATEGORY_GUID = "{4A1293D5-E7F3-4ac9-B342-412F8668C63F}"; // "Analyses with Block Centroids Category"

    // категория ba9 для Geoprocessing Tools
    public const string BA9TRADEAREAS_CATEGORY_GUID = "{71CDAEFC-90FA-44e5-A16F-129921B32E74}"; // "Trade Areas Category"

    // категория ba9 для Geoprocessing Tools
    public const string BA9STUDYAREAS_CATEGORY_GUID = "{87BDA01F-9487-4a61-B8D3-B88F62BD0186}"; // "Study Areas Category"

    // категория ba9 для Geoprocessing Tools
    public const string BA9SEGANALYSES_CATEGORY_GUID = "{441EF8F3-C210-482c-8BB4-AA9D39E3E6E0}"; // "Analyses by Segment Category"

    // категория ba9 для Geoprocessing Tools
    public const string BA9MODELING_CATEGORY_GUID = "{D2FF6E5D-95AF-4551-B055-651F77DD3D87}"; // Site Impact and Analysis for Multiple Sites Category"
  }
}
