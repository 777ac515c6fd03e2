/*
 * Shared base for level pieces. Init switches every listed collider to trigger mode and activates
 * the object, and the two-argument Init first records the group and level ids. Player death turns
 * the triggers off and a restart turns them back on. Subclasses supply ChangeColor to tint their
 * sprites from hex strings.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ElementBase : MonoBase,IElement
{
    public List<Collider> listCollider=new List<Collider>();
    public ElementType ElementType;
    protected int groupId;
    protected int levelId;
    public abstract void ChangeColor(params string[] colors);

    public virtual void Init()
    {
        SetCollider(true);
        SetActive(true);
    }
    public virtual void Init(int groupId, int levelId)
    {
        this.groupId = groupId;
        this.levelId = levelId;
        Init();
    }
    /// <summary>
    /// 玩家死亡时
    /// </summary>
    public virtual void OnPlayerDie()
    {
        SetCollider(false);
    }
    /// <summary>
    /// 玩家再数时
    /// </summary>
    public virtual void OnPlayerRestart()
    {
        SetCollider(true);
    }
    protected void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
    public string GetName()
    {
        return transform.name;
    }

    protected virtual void SetCollider(bool isTrigger)
    {
        // Only the colliders in listCollider are touched, so an empty list makes this a no-op.
        for (int i = 0; i <  listCollider.Count; i++)
        {
            listCollider[i].isTrigger = isTrigger;
        }
    }
}
