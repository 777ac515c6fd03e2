/*
 * Endless-mode start panel: Open shows it and writes the stored best score, Close hides it, and
 * the play button switches the game into the Gameing state.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessUI : UIBase
{
    Button btnPlay;

    Text lblScoreValue;
    Text lblBestValue;
    protected override void InitView()
    {
        base.InitView();
        btnPlay = GameTool.SetBtnFunc(GetChildElement<Button>("btnPlay"), OnBtnPlayClick);

        lblScoreValue = GetChildElement<Text>("lblScoreValue");
        lblBestValue = GetChildElement<Text>("lblBestValue");
    }

    public void Open()
    {
        Show(true);

        lblBestValue.text = PlayerInfo.getInstance.EndLessBestScore.ToString();
    }

    void OnBtnPlayClick()
    {
        GameManager.Instance.ChangeState(GameState.Gameing);
    }

    public void Close()
    {
        Show(false);
    }
}
