using UnityEngine;

/// <summary>
/// 对象池标记：key 为所属池的名字
/// </summary>
public class PoolItem : MonoBehaviour
{
    public string key;
}
