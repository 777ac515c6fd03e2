/// <summary>
/// 普通单例基类：首次访问时创建唯一实例
/// </summary>
public class SingleBase<T> where T : class, new()
{
    private static T instance;

    /// <summary>
    /// Creates the one instance with new T() on the first read and returns that same instance
    /// afterwards.
    /// </summary>
    public static T getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
