/*
 * Declares Unity's lifecycle and message methods as empty protected virtuals, so subclasses
 * override them and call base; Unity still finds them by name, whatever their access.
 */
using UnityEngine;

/// <summary>
/// 脚本基类：生命周期方法可被子类重写
/// </summary>
public class MonoBase : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void LateUpdate()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
    }

    protected virtual void OnApplicationPause(bool pauseStatus)
    {
    }

    protected virtual void OnApplicationFocus(bool hasFocus)
    {
    }

    protected virtual void OnApplicationQuit()
    {
    }
}
