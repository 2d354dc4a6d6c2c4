using dalraRa.BAInterfaces;
using dalraRa.Shared;
using dalraRa.Shared.RM;

namespace dalraRa.Common
{
  #if DESKTOP


  public sealed class BAOutputFormatTypes
  {
    public const string DisplayMemberName = "DisplayName"; // its appropriate for using in any UI lists as name of field of displaying entry

    /// <summary>Shapefiles (.shp)</summary>
    public static readonly BAOutputFormatTypes SHAPEFILE = new BAOutputFormatTypes(DBUtilities.WorkspaceType.Shapefile , "Shapefile", RMW.GetStr("IDS_FORMATTYPE_SHAPEFILE", typeof(BAOutputFormatTypes)));

    /// <summary>Personal Geodatabases (.mdb)</summary>
    public static readonly BAOutputFormatTypes PERSONAL_GEODATABASE = new BAOutputFormatTypes(DBUtilities.WorkspaceType.PersonalGeodatabase, "Personal Geodatabase", RMW.GetStr("IDS_FORMATTYPE_PERSONALGDB", typeof(BAOutputFormatTypes)));

    /// <summary>File Geodatabase (.gdb)</summary>
    public static readonly BAOutputFormatTypes FILE_GEODATABASE = new BAOutputFormatTypes(DBUtilities.WorkspaceType.FileBasedGeodatabase, "File Geodatabase", RMW.GetStr("IDS_FORMATTYPE_FILEGDB", typeof(BAOutputFormatTypes)));

    private BAOutputFormatTypes (DBUtilities.WorkspaceType workspaceType, string name, string displayName)
    {
      DisplayName = displayName;
      Name = name;
      Workspace = workspaceType;
    }

    public static BAOutputFormatTypes GetCurrentFormat()
    {
      var currentResultsFormat = FILE_GEODATABASE;
      try{
        IBA9PropertySet globalProperties = BAPropertiesUtilities.GetBAGlobalProperties();
        var settedResultsFormat = (string)globalProperties.GetProperty("Data Format");
        currentResultsFormat = FromString(settedResultsFormat);
      }catch{}
      return currentResultsFormat; // file geodatabase by default
    }

    private static BAOutputFormatTypes FromString (string format)
    {
      if (string.Compare(format, SHAPEFILE.Name, true) == 0)
        return SHAPEFILE;
      else if (string.Compare(format, PERSONAL_GEODATABASE.Name, true) == 0)
        return PERSONAL_GEODATABASE;
      else
        return FILE_GEODATABASE;
    }

    public static BAOutputFormatTypes Get(DBUtilities.WorkspaceType wsType)
    {
      switch (wsType)
      {
        case DBUtilities.WorkspaceType.Shapefile :
          return SHAPEFILE;
        case DBUtilities.WorkspaceType.PersonalGeodatabase :
          return PERSONAL_GEODATABASE;
        case DBUtilities.WorkspaceType.FileBasedGeodatabase:
          return FILE_GEODATABASE;
        default : // неизвестный тип БД
          return null;
      }
    }

    public static string GetDisplayName(DBUtilities.WorkspaceType wsType)
    {
      var res = Get(wsType);
      return res != null ? res.DisplayName : null;
    }


    // из какого кода и конст.типа оно получено и куда применяется
    public DBUtilities.WorkspaceType Workspace { get; private set;}

    // для пользователя
    public string DisplayName { get; private set; }

    // for internal use only, not shown
    public string Name { get; private set; }
  }

  #endif
}
