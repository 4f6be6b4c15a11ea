using LitJson;

/// <summary>
/// The server's service.json: where to update the app, whether it may run, the newest version and
/// the data sets to download.
/// </summary>
public class eService
{
    public string AppURL;
    public bool CanUse;
    public float Version;
    public bool ForcedToUpdate;
    public string AppInfo;
    public string[] DataSet;
}

public class eScrviceParser
{
    public eService ParserServiceData(string text)
    {
        return JsonMapper.ToObject<eService>(text);
    }
}
