/*
 * Keeps one registered view per type. LoadView instantiates the prefab named after the type, sets
 * its parent, and registers it by type name and in a list. Open reuses the registered view or
 * loads it, gives its canvas a sorting order above the current top, and shows it. Close hides the
 * registered view, with an optional callback and delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : SingleBase<UIManager>
{
    private Dictionary<string, UIBase> dicView = new Dictionary<string, UIBase>();

    private List<UIBase> listView = new List<UIBase>();

    private Transform uiRoot;

    private Camera uiCamera;

    private int baseOrder;

    public Transform UIRoot => uiRoot;

    public Camera UiCamera => uiCamera;

    public void SetUIRoot(Transform root)
    {
        uiRoot = root;
    }

    public void SetUICamera(Camera camera)
    {
        uiCamera = camera;
    }

    public T Open<T>(params object[] values) where T : UIBase
    {
        T val = GetView<T>();
        if (val == null)
        {
            val = LoadView<T>(UIRoot);
        }
        // A view with isMaxLayer gets order 9999. Any other view goes 50 above the highest active
        // canvas, so a top of 100 gives 150. If the top view has the same type, the view keeps
        // that order instead of climbing.
        if (val.Canvas != null)
        {
            if (val.isMaxLayer)
            {
                val.Canvas.sortingOrder = 9999;
            }
            else
            {
                int maxOrder = GetMaxOrder(out var view);
                if (view == null || view.GetType() != val.GetType())
                {
                    val.Canvas.sortingOrder = maxOrder + 50;
                }
                else
                {
                    val.Canvas.sortingOrder = maxOrder;
                }
            }
        }
        val.Show(true, 0f, values);
        return val;
    }

    public void Close<T>(Action CallBack = null, float time = 0f) where T : UIBase
    {
        T view = GetView<T>();
        if (view != null)
        {
            // Any earlier callback that has not fired yet is replaced, not chained.
            view.CloseCallBack = CallBack;
            view.Show(false, time);
        }
    }

    public T GetView<T>() where T : UIBase
    {
        string key = typeof(T).ToString();
        if (dicView.ContainsKey(key))
        {
            return dicView[key] as T;
        }
        return null;
    }

    /// <summary>
    /// Each call creates a new instance and overwrites the registry entry for its type name.
    /// listView keeps every instance, and GetMaxOrder scans that list.
    /// </summary>
    public T LoadView<T>(Transform parent = null) where T : UIBase
    {
        string key = typeof(T).ToString();
        T val = null;
        try
        {
            val = UnityEngine.Object.Instantiate(ResourcesManager.GetView<T>());
        }
        catch
        {
            throw new Exception("找不到资源文件错误！！！资源名：" + typeof(T).ToString());
        }
        if (val.Canvas != null)
        {
            val.Canvas.worldCamera = UiCamera;
        }
        if (parent == null)
        {
            val.transform.SetParent(UIRoot);
        }
        else
        {
            val.transform.SetParent(parent);
        }
        val.transform.localScale = Vector3.one;
        val.transform.localPosition = Vector3.zero;
        dicView[key] = val;
        listView.Add(val);
        return val;
    }

    /// <summary>
    /// Starts from baseOrder, which this class never assigns, so it is 0. Only active canvases with
    /// a strictly greater order replace the running maximum, so ties keep the first view found and
    /// hidden views never raise the next order.
    /// </summary>
    private int GetMaxOrder(out UIBase view)
    {
        int num = baseOrder;
        view = null;
        for (int i = 0; i < listView.Count; i++)
        {
            if (listView[i].Canvas != null && listView[i].gameObject.activeSelf && listView[i].Canvas.sortingOrder > num)
            {
                num = listView[i].Canvas.sortingOrder;
                view = listView[i];
            }
        }
        return num;
    }
}
