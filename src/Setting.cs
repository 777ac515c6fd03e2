/*
 * Settings popup that toggles the sound-effect and music flags on the SoundManager singleton. Each
 * button flips its flag and then calls its Refresh method, which shows the Open or Close icon to
 * match. Both icons are refreshed on every Open, so they reflect flags changed elsewhere. Opening
 * logs an analytics event and plays the open animation, and closing shows a mask and plays the
 * close animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : UIBase
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    Button btnClose;
    /// <summary>
    /// 声音按钮
    /// </summary>
    Button btnSound;
    /// <summary>
    /// 音乐按钮 
    /// </summary>
    Button btnMusic;

    Animator animator;

    /// <summary>
    /// 0开,1关
    /// </summary>
    Image[] soundArray = new Image[2];
    /// <summary>
    /// 0开,1关
    /// </summary>
    Image[] musicArray = new Image[2];

    Image picCloseMask;
    protected override void InitView()
    {
        base.InitView();
        btnClose = GameTool.SetBtnFunc(GetChildElement<Button>("PicClose"), OnBtnCloseClick);
        btnSound = GameTool.SetBtnFunc(GetChildElement<Button>("BtnSound"), OnBtnSoundClick);
        btnMusic = GameTool.SetBtnFunc(GetChildElement<Button>("BtnMusic"), OnBtnMusicClick);

        soundArray[0] = GameTool.FindObj<Image>(btnSound.transform, "Open");
        soundArray[1] = GameTool.FindObj<Image>(btnSound.transform, "Close");

        musicArray[0] = GameTool.FindObj<Image>(btnMusic.transform, "Open");
        musicArray[1] = GameTool.FindObj<Image>(btnMusic.transform, "Close");
        animator = transform.GetComponent<Animator>();
        picCloseMask = GetChildElement<Image>("picCloseMask");
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        SDKManager.LogEvent("EnterSitting");
        picCloseMask.gameObject.SetActive(false);
        animator.Play("SettingOpen");
        RefreshSound();
        RefreshMusic();
    }

    void RefreshSound()
    {
        // Exactly one of the two icons is active, chosen from the current flag.
        soundArray[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsSound);
        soundArray[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsSound);
    }

    void RefreshMusic()
    {
        musicArray[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsMusic);
        musicArray[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsMusic);
    }


    void OnBtnCloseClick()
    {
        SingleBase<UIManager>.getInstance.Close<Setting>();
    }

    void OnBtnSoundClick()
    {
        // The flag is flipped first, so the refresh that follows draws the new value.
        SingleBase<SoundManager>.getInstance.IsSound = !SingleBase<SoundManager>.getInstance.IsSound;
        RefreshSound();
    }

    void OnBtnMusicClick()
    {
        SingleBase<SoundManager>.getInstance.IsMusic = !SingleBase<SoundManager>.getInstance.IsMusic;
        RefreshMusic();
    }

    protected override void Close(float time)
    {
        picCloseMask.gameObject.SetActive(true);
        animator.Play("SettingClose");
        // The time argument is ignored, and the base close always waits a fixed 0.56.
        base.Close(0.56f);
    }
}
