/*
 * Handles the player's trigger contacts. Any contact is ignored while the player is dead.
 * Otherwise the nearest ElementBase up the other collider's parent chain is found, and its
 * ElementType picks the reaction. Backgrounds show a hit effect and, like walls, kill the player.
 * Cannons, gold, ice, end triggers and key items go to their own handlers.
 */
using UnityEngine;

public class ElementColliderTrigger : MonoBase
{
    #region MonoBase
    protected override void OnTriggerEnter(Collider other)
    {
        if(SingleBase<PlayerInfo>.getInstance.IsDie)return ;
        // Searching the parents lets a child collider of a piece resolve to the piece itself;
        // objects with no ElementBase above them are ignored.
        var temp = other.gameObject.GetComponentInParent<ElementBase>();
        if (temp != null)
        {
            if (temp.ElementType == ElementType.BackGround)
            {
                ShowHitEffect(temp);
            }
            switch (temp.ElementType)
            {
                case ElementType.BackGround:
                    SingleBase<PlayerInfo>.getInstance.OnDie();
                    break;
                case ElementType.Cannon:
                    OnEnterCannon(temp);
                    break;
                case ElementType.Wall:
                    SingleBase<PlayerInfo>.getInstance.OnDie();
                    break;
                case ElementType.Gold:
                    OnTriggerGold(temp);
                    break;
                case ElementType.Ice:
                    OnTriggerIce(temp);
                    break;
                case ElementType.EndTrigger:
                    OnTriggerEnd(temp);
                    break;
                case ElementType.KeyItem:
                    OnTriggerKeyItem(temp);
                    break;
            }
        }
    }
    #endregion

    private void OnEnterCannon(ElementBase element)
    {
        var temp = element as Element_Cannon_Base;
        // Skips the cannon stored as the player's last one, so touching it again does not trigger
        // another entry.
        if (temp != SingletonMono<PlayerControl>.Instance.lastCannon)
        {
            temp.OnEnter();
        }
    }
    private void OnTriggerGold(ElementBase element)
    {
        var temp = element as Element_Gold;
        temp.OnTriggerGold();
    }
    private void OnTriggerIce(ElementBase element)
    {
        var temp = element as Element_Ice;
        temp.OnTriggerIce();
    }
    private void OnTriggerEnd(ElementBase element)
    {
        // The normal level is marked complete at once, but the End state is only set when the
        // camera tween's callback fires.
        SingletonMono<MapControl>.Instance.NormalLevelData.IsComplete = true;
        FixedFollowCamera.instance.ShowTween(() => {
            SingletonMono<GameManager>.Instance.ChangeState(GameState.End);
        });
        SingletonMono<PlayerControl>.Instance.EndGame();
    }
    private void ShowHitEffect(ElementBase element)
    {
        HitEffect.Show(element);
    }
    private void OnTriggerKeyItem(ElementBase element)
    {
        var temp = element as Element_KeyItem;
        if (temp != null)
        {
            temp.OnTrigger();
        }
    } 
}
