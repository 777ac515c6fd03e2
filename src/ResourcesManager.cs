/*
 * Loads assets from Resources folders and caches synchronous loads by asset name; the sprite, view
 * and audio helpers only pick the folder prefix. LoadAsync runs a coroutine through TaskManager
 * that reports progress each frame and passes the asset to a callback, without using the cache.
 * The Instantiate helpers clone a loaded or given component and set its parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourcesManager : SingleBase<ResourcesManager>
{
    private static Dictionary<string, UnityEngine.Object> dicResources = new Dictionary<string, UnityEngine.Object>();

    public static Sprite GetSprite(string name, bool isUI = true)
    {
        string path = "";
        if (isUI)
        {
            path = "Texture/UI/";
        }
        else
        {
            path = "Texture/";
        }
        return Load<Sprite>(name, path);
    }

    public static T GetView<T>(bool isView = true) where T : UIBase
    {
        string path = string.Empty;
        if (isView)
        {
            path = "Prefab/UI/View/";
        }
        else
        {
            path = "Prefab/UI/View/Item/";
        }
        // The prefab file must be named after the type's full name, for example PopupBoxYesUI
        // under Prefab/UI/View/.
        return Load<T>(typeof(T).ToString(), path);
    }

    public static AudioClip GetAudioClip(string name)
    {
        return Load<AudioClip>(name, "Sound/");
    }

    /// <summary>
    /// The cache key is the name alone, not path plus name, so same-named assets in different
    /// folders resolve to whichever loaded first. A null result is stored too, so later calls for
    /// that name return null without loading again.
    /// </summary>
    public static T Load<T>(string name, string path) where T : UnityEngine.Object
    {
        if (dicResources.ContainsKey(name))
        {
            return dicResources[name] as T;
        }
        T val = Resources.Load<T>(path + name);
        dicResources[name] = val;
        return val;
    }

    public void LoadAsync<T>(string name, string path, Action<float> progressCallBack = null, Action<T> completeCallBack = null) where T : UnityEngine.Object
    {
        TaskManager.CreateTask(YieldLoadAsync($"{path}{name}", progressCallBack, completeCallBack));
    }

    private IEnumerator YieldLoadAsync<T>(string path, Action<float> progressCallBack, Action<T> completeCallBack) where T : UnityEngine.Object
    {
        ResourceRequest request = Resources.LoadAsync(path);
        while (!request.isDone)
        {
            if (progressCallBack != null)
            {
                progressCallBack(request.progress);
            }
            yield return null;
        }
        // After the loop, progress is reported as 1 before the asset goes to the completion
        // callback, cast to T, or null if it is not a T.
        if (request.isDone)
        {
            if (progressCallBack != null)
            {
                progressCallBack(1f);
            }
            if (completeCallBack != null)
            {
                completeCallBack(request.asset as T);
            }
        }
    }

    public static T Instantiate<T>(string name, string path, Transform parent = null) where T : Component
    {
        T val = UnityEngine.Object.Instantiate(Load<T>(name, path));
        // A null parent places the clone at the scene root.
        val.transform.SetParent(parent);
        return val;
    }

    public static T Instantiate<T>(T r, Transform parent = null) where T : Component
    {
        T val = UnityEngine.Object.Instantiate(r);
        val.transform.SetParent(parent);
        return val;
    }
}
