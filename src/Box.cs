/*
 * Reward box popup: Open plays the opening animation and shows the gold on offer, with the video
 * button only when box-reward ads are enabled. A finished video grants the reward through
 * PlayerInfo and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Box : UIBase
{
    Text lblRewardGold;
    Button btnVideo;
    Button btnClose;
    Image picCloseMask;

    Animator animator;

    protected override void InitView()
    {
        base.InitView();

        lblRewardGold = GetChildElement<Transform>("PicGold").FindObj<Text>("Text");

        btnVideo = GameTool.SetBtnFunc(GetChildElement<Button>("BtnAD"), OnBtnVideoClick);
        btnClose = GameTool.SetBtnFunc(GetChildElement<Button>("PicClose"), OnBtnCloseClick);
        picCloseMask = GetChildElement<Image>("picCloseMask");
        animator = GetComponent<Animator>();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        animator.Play("BoxOpen");
        picCloseMask.gameObject.SetActive(false);
        // For example, a multiple of 2 and a base value of 100 give 200, shown as "+" followed by
        // its GoldToString form.
        double gold = PlayerInfo.getInstance.BoxRewardMultiple * GameConfig.BoxRewardGoldValue;
        lblRewardGold.text = "+" + gold.GoldToString();

        btnVideo.gameObject.SetActive(SDKManager.IsEnabledAd(ADTrigger.BoxReward));
    }

    void OnBtnVideoClick()
    {
        SDKManager.ShowVideo(ADTrigger.BoxReward, DoReward);
    }

    void OnBtnCloseClick()
    {
        UIManager.getInstance.Close<Box>();
    }

    void DoReward()
    {
        PlayerInfo.getInstance.OnBoxReward();
        UIManager.getInstance.Close<Box>();
    }


    protected override void Close(float time)
    {
        // The close mask is shown and BoxClose is played before base.Close, which gets 0.55
        // seconds whatever time was passed in.
        picCloseMask.gameObject.SetActive(true);
        animator.Play("BoxClose");
        base.Close(0.55f);
    }
}
