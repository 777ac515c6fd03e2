/// <summary>
/// 数据模块基类：以类型全名注册到 DataModuleManger
/// </summary>
public abstract class DataModuleBase
{
    public string GetName()
    {
        return GetType().ToString();
    }

    public virtual void OnRegister()
    {
    }

    public virtual void OnUnregister()
    {
    }
}

/// <summary>
/// 数据项基类
/// </summary>
public class DataItemBase
{
}
