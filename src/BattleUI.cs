/*
 * Drives the in-battle overlay. InitView caches the gold, score, guide, start-mask and three key
 * images. Open resets them for the current level: it tints the icons with the level's gold colour,
 * shows the key row only outside endless mode and shows the score group only in endless mode.
 * While active, the view listens on EventManager: gold and item-count events rewrite their label
 * or key images, and in endless mode cannon entries refresh the score. A coroutine hides the start
 * mask once its alpha tween should have finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleUI : UIBase
{
    GameObject groupScore;
    GameObject groupGold;
    Text lblGold;
    Text lblScore;
    GameObject picGuideMask;
    Image picGold;
    Image picScore;
    Image picStartMask;
    TweenAlpha tweenStartMask;
    GameObject groupKeyItem;

    protected override void InitView()
    {
        base.InitView();
        groupGold = GetChildElement<Transform>("GroupGold").gameObject;
        groupScore = GetChildElement<Transform>("GroupScore").gameObject;

        lblGold = GetChildElement<Text>("lblGoldValue");
        lblScore = GetChildElement<Text>("lblScoreValue");

        picGuideMask = GetChildElement<Transform>("picGuideMask").gameObject;
        picGold = GetChildElement<Image>("picGold");
        picScore = GetChildElement<Image>("picScore");

        picStartMask = GetChildElement<Image>("picStartMask");
        tweenStartMask = picStartMask.GetComponent<TweenAlpha>();

        groupKeyItem = GetChildElement<Transform>("GroupKeyItem").gameObject;
        // Runs after field initialization, so picKeyArray already holds three empty slots; each
        // slot is filled from the children PicKey1 to PicKey3.
        for (int i = 0; i < picKeyArray.Length; i++)
        {
            picKeyArray[i] = GetChildElement<Transform>($"PicKey{i + 1}").FindObj<Image>("PicKeyHave");
        }
    }

    protected override void OnActive()
    {
        base.OnActive();
        EventManager.Add("OnTriggerGold", GoldChange);
        EventManager.Add("ITEM_NUM_CHANGE", ITEM_NUM_CHANGE);

        if (GameManager.Instance.LevelType == LevelType.EndLess)
        {
            EventManager.Add("OnEnterCannon", ScoreChange);
        }
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("OnTriggerGold", GoldChange);
        EventManager.Remove("ITEM_NUM_CHANGE", ITEM_NUM_CHANGE);

        // Uses the same level-type test as OnActive, so the score handler removed here is the one
        // that was added there.
        if (GameManager.Instance.LevelType == LevelType.EndLess)
        {
            EventManager.Remove("OnEnterCannon", ScoreChange);
        }
    }

    Image[] picKeyArray = new Image[3];
    protected override void Open(params object[] values)
    {
        base.Open(values);
        groupGold.SetActive(false);

        groupKeyItem.SetActive(GameManager.Instance.LevelType != LevelType.EndLess);

        picStartMask.gameObject.SetActive(true);
        picGold.color = GameTool.HexToColor(MapControl.Instance.GetCurrLevelData.colorGroupDataItem.DataTemp.GoldColor);
        picScore.color = GameTool.HexToColor(MapControl.Instance.GetCurrLevelData.colorGroupDataItem.DataTemp.GoldColor);
        for (int i = 0; i < picKeyArray.Length; i++)
        {
            picKeyArray[i].color = GameTool.HexToColor(MapControl.Instance.GetCurrLevelData.colorGroupDataItem.DataTemp.GoldColor);
        }

        picGuideMask.SetActive(GameManager.Instance.IsNewUserGuide);
        lblGold.text = "0";
        lblScore.text = "0";

        groupScore.SetActive(GameManager.Instance.LevelType == LevelType.EndLess);

        // The wait length is read from the tween component, so changing its delay or duration
        // keeps the mask in step.
        TaskManager.CreateTask(YieldCloseStartMask());

        if (GameManager.Instance.LevelType != LevelType.EndLess)
        {
            // Syncs the key images with the current key count straight away rather than waiting
            // for an item event.
            ITEM_NUM_CHANGE(ItemType.Key);
        }
    }

    IEnumerator YieldCloseStartMask()
    {
        yield return new WaitForSeconds(tweenStartMask.delay + tweenStartMask.duration);
        picStartMask.gameObject.SetActive(false);
    }

    void GoldChange(object value)
    {
        // The event payload is ignored; the label always shows the level's running
        // TriggerGoldCount.
        lblGold.text = MapControl.Instance.GetCurrLevelData.TriggerGoldCount.GoldToString();
    }

    void ScoreChange(object value)
    {
        lblScore.text = MapControl.Instance.EndlessLevelData.Score.GoldToString();
    }

    void ITEM_NUM_CHANGE(object v)
    {
        // The payload must be a boxed ItemType; any other item type leaves the key row unchanged.
        var type = (ItemType)v;

        if (type == ItemType.Key)
        {
            for (int i = 0; i < picKeyArray.Length; i++)
            {
                // Image i is shown when i is below the key count: with 2 keys, images 0 and 1 show
                // and image 2 hides; 3 or more keys show all three.
                picKeyArray[i].gameObject.SetActive(i < PlayerInfo.getInstance.GetItemNum(ItemType.Key));
            }
        }
    }

    public void CloseGuide()
    {
        picGuideMask.SetActive(false);
    }



}
