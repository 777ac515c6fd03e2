/*
 * Collision flash. The static Show takes a pooled instance, and the instance Show tints it with
 * the level's CannonFixed colour and deactivates it when its frame sequence completes. For
 * background hits, the flash is moved to the player and turned 90 degrees when the player is right
 * of x = 0, otherwise -90 degrees.
 */
using UnityEngine;

/// <summary>
/// 撞击特效
/// </summary>
public class HitEffect : MonoBehaviour
{
    public SequenceFrame SequenceFrame;
    public SpriteRenderer sprite;

    public static void Show(ElementBase element)
    {
        var temp = PoolManager.Spawn<HitEffect>("HitEffect", "Prefab/Effect/", Vector3.zero,null);
        temp.Show();
        if (element.ElementType == ElementType.BackGround)
        {
            if (SingletonMono<PlayerControl>.Instance.transform.position.x > 0)
            {
                temp.transform.eulerAngles = new Vector3(0,0,90);
            }
            else
            {
                temp.transform.eulerAngles = new Vector3(0, 0, -90);
            }
            temp.transform.position = SingletonMono<PlayerControl>.Instance.transform.position;
        }
    }

    public void Show()
    {
        sprite.color =GameTool.HexToColor(SingletonMono<MapControl>.Instance.GetCurrLevelData.colorGroupDataItem.DataTemp.CannonFixed);
        this.gameObject.SetActive(true);
        this.SequenceFrame.onComplete = OnDes;
    }
    public void OnDes()
    {
        this.gameObject.SetActive(false);
    }
}
