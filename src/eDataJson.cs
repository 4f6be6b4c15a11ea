using LitJson;

/// <summary>
/// A data set descriptor: Json is the URL of one cloud target's content list.
/// </summary>
public class eDataJson
{
    public string Json;
}

public class eDataJsonParser
{
    public eDataJson ParserDataJson(string text)
    {
        return JsonMapper.ToObject<eDataJson>(text);
    }
}
