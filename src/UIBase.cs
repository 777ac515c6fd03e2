/*
 * Base class for UI views. On Awake it records the object name and Canvas and indexes every
 * descendant transform by name for GetChildElement. Show(true) cancels a pending close, activates
 * the object and calls Open. Show(false) goes through Close, which by default deactivates the
 * object after a delay run by TaskManager and then runs a one-shot CloseCallBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBase : MonoBase
{
    protected string viewName;

    [HideInInspector]
    public Canvas Canvas;

    public bool isMaxLayer;

    /// <summary>
    /// The map is keyed by transform name: with duplicate names, the transform visited later
    /// overwrites the earlier one. It is filled once at Awake, so children added afterwards are not
    /// found.
    /// </summary>
    private Dictionary<string, Transform> objDic = new Dictionary<string, Transform>();

    public System.Action CloseCallBack;

    private TaskManager.TaskState closeTask;

    public string ViewName => viewName;

    protected override void Awake()
    {
        viewName = base.gameObject.name;
        Canvas = base.transform.GetComponent<Canvas>();
        InitView();
    }

    protected virtual void InitView()
    {
        CheckObjDic(base.transform);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        OnActive();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        OnDisActive();
    }

    protected virtual void OnActive()
    {
    }

    protected virtual void OnDisActive()
    {
    }

    protected virtual void Open(params object[] values)
    {
    }

    /// <summary>
    /// Subclasses can override this to replace the deferred hide, as the queueing Yes dialog does
    /// by showing its next entry.
    /// </summary>
    protected virtual void Close(float time)
    {
        closeTask = TaskManager.CreateTask(YieldClose(time));
    }

    public void Show(bool isShow, float time = 0f, params object[] value)
    {
        // Activation comes before Open, so OnActive runs before Open. Hiding is deferred through
        // Close instead of being immediate, and showing again stops a close still pending.
        if (isShow)
        {
            if (closeTask != null)
            {
                closeTask.Stop();
            }
            base.gameObject.SetActive(isShow);
            Open(value);
        }
        else
        {
            Close(time);
        }
    }

    /// <summary>
    /// A depth-first walk that records tran itself before its children.
    /// </summary>
    protected void CheckObjDic(Transform tran)
    {
        objDic[tran.name] = tran;
        int childCount = tran.childCount;
        if (childCount != 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                CheckObjDic(tran.GetChild(i));
            }
        }
    }

    /// <summary>
    /// Returns null both for an unknown name and for a child that lacks a T component.
    /// </summary>
    protected T GetChildElement<T>(string cName) where T : Component
    {
        if (!objDic.ContainsKey(cName))
        {
            return null;
        }
        return objDic[cName].GetComponent<T>();
    }

    protected IEnumerator YieldClose(float time)
    {
        yield return new WaitForSeconds(time);
        OnCloseComplete();
    }

    /// <summary>
    /// The callback is cleared after it runs, so each one fires at most once.
    /// </summary>
    protected void OnCloseComplete()
    {
        base.gameObject.SetActive(false);
        if (CloseCallBack != null)
        {
            CloseCallBack();
            CloseCallBack = null;
        }
    }
}
