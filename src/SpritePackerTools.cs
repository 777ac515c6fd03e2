/*
 * A Unity component that stores sprites and materials in two name-keyed lists and hands them back
 * by name and type. SetAsset files an asset under its own name, logging an error and skipping it
 * when that name is already stored. GetAssets picks the list from the requested type and logs an
 * error and returns null when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpritePackerTools : MonoBehaviour
{ 
    public List<SpriteAsset> ListSprite = new List<SpriteAsset>();
    public List<MaterialAsset> ListMaterial = new List<MaterialAsset>();

//在场景中打包，
    public void  SetAsset(Sprite assets)
    {
        var dataName = assets.name;
        // The lookup is a linear search on exact name equality, so a second sprite sharing a name
        // is rejected and the first one stored stays.
        var data = ListSprite.Find(x => x.name == dataName);
        if (data != null)
        {
            Debug.LogError("资源："+dataName+"已存在");
            return;
        }

        data = new SpriteAsset(dataName, assets);
        ListSprite.Add(data);
    }
    
    public void  SetAsset(Material assets)
    {
        var dataName = assets.name;
        var data = ListMaterial.Find(x => x.name == dataName);
        if (data != null)
        {
            Debug.LogError("资源："+dataName+"已存在");
            return;
        }

        data = new MaterialAsset(dataName, assets);
        ListMaterial.Add(data);
    }

    public T GetAssets<T>(string name) where T:UnityEngine.Object
    {
        // The check is exact type equality, so only a T of Sprite or Material reaches a list; any
        // other T falls through to the error below.
        if (typeof(T)==typeof(Sprite))
        {
            var data = ListSprite.Find(x => x.name == name);
            if (data == null)
            {
                Debug.LogError("图片资源："+name+"不存在!");
                return null;
            }

            return data.asset as T;
        }
        if (typeof(T)==typeof(Material))
        {
            var data = ListMaterial.Find(x => x.name == name);
            if (data == null)
            {
                Debug.LogError("材质资源："+name+"不存在!");
                return null;
            }

            return data.asset as T;
        }
        Debug.LogError("资源类型："+typeof(T).Name+"不存在!");
        return null;
    }
    ///素材类
    [System.Serializable]
    public class SpriteAsset
    {
        public string name;
        public Sprite asset;

        public SpriteAsset(string name, Sprite asset)
        {
            this.name = name;
            this.asset = asset;
        }
    }
    ///材质类
    [System.Serializable]
    public class MaterialAsset
    {
        public string name;
        public Material asset;

        public MaterialAsset(string name, Material asset)
        {
            this.name = name;
            this.asset = asset;
        }
    }
}
