/// <summary>
/// 多参数埋点的一个参数
/// </summary>
public class LogEventParams
{
    public string Key;
    public string Value;
}
