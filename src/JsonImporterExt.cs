using LitJson;

/// <summary>
/// LitJson 自定义解析
/// </summary>
public class JsonImporterExt
{
    public static void RegisterCustomJsonParse()
    {
        // 服务器的 remark 是一个 JSON 字符串，如 "{\"rank\":3}"（重复注册会覆盖，无副作用）
        JsonMapper.RegisterImporter<string, GameInfoEntity>(s => JsonMapper.ToObject<GameInfoEntity>(s));
    }
}
