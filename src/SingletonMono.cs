/*
 * Each closed type SingletonMono<T> has its own static instance. Because Unity's == treats a
 * destroyed object as null, Instance finds or creates a fresh one after the held one is destroyed.
 * Subclasses that override Awake must call base.Awake to be claimed on wake.
 */
using UnityEngine;

/// <summary>
/// 脚本单例基类：Instance 为最先唤醒的实例；没有时取场景中的，再没有则新建一个挂有 T 的物体
/// </summary>
public class SingletonMono<T> : MonoBase where T : SingletonMono<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (instance == null)
        {
            instance = (T)this;
        }
    }
}
