/*
 * Fetches a JSON list of per-version settings, picks the entry for the running app version and
 * writes its interstitial video settings into GameConfig. DownloadConfig starts the request as a
 * coroutine on the GameApp singleton; errors are only logged, and when no entry matches,
 * GameConfig keeps its previous values.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class VersionData
{
    public List<VersionConfig> versionConfigs;
}
[System.Serializable]
public class VersionConfig
{
    public string version;
    public GameConfigData data;
}
[System.Serializable]
public class GameConfigData
{
    /// <summary>
    /// 1 turns interstitial videos on; any other value turns them off.
    /// </summary>
    public int IsInsertVideoOpen;
    public int InsertOpenNum;
    /// <summary>
    /// Flat triples of minimum level, maximum level and percentage.
    /// </summary>
    public int[] InsertConfig;
}

/// <summary>
/// 联网下载游戏相关配置表
/// </summary>
public class DownloadGameConfig : SingleBase<DownloadGameConfig>
{
    private static readonly string DownloadPath = "https://config.example/games/PixelCrush/GameConfig";
    public void DownloadConfig()
    {
        SingletonMono<GameApp>.Instance.StartCoroutine(YieldDownload());
    }

    IEnumerator YieldDownload()
    {
        using (UnityWebRequest www = UnityWebRequest.Get(DownloadPath))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
             {
                 Debug.Log(www.error);
             }
             else if(www.isDone)
             {
                DebugTools.Log(www.downloadHandler.text);
                VersionData versionData = JsonUtility.FromJson<VersionData>(www.downloadHandler.text);
                if (versionData != null)
                {
                    GameConfigData gameConfigData = null;
                    for (int i = 0; i < versionData.versionConfigs.Count; i++)
                    {
                        // Substring match, and the first hit wins: an entry listing "1.2.0,1.2.1"
                        // matches app version 1.2.1, and so would an entry "1.2.10".
                        if(versionData.versionConfigs[i].version.Contains(Application.version))
                        {
                            gameConfigData = versionData.versionConfigs[i].data;
                            break;
                        }
                    }
                    if(gameConfigData!=null)
                    {
                        GameConfig.IsInsertVideoOpen = gameConfigData.IsInsertVideoOpen == 1;
                        GameConfig.InsertOpenNum = gameConfigData.InsertOpenNum;
                        // Cleared first so the new table replaces the old entries rather than
                        // merging with them.
                        GameConfig.DicInsertVideoConfig.Clear();
                        // Integer division drops a trailing incomplete triple; e.g. [1,10,30,
                        // 11,-1,50] gives two rules, {1,10}→30 and {11,int.MaxValue}→50.
                        int gameConfigLength = gameConfigData.InsertConfig.Length / 3;
                        for (int i = 0; i < gameConfigLength; i++)
                        {
                            int minLevel = gameConfigData.InsertConfig[i * 3];
                            // -1 stands for no bound: int.MinValue as the lower end, int.MaxValue
                            // as the upper.
                            if (minLevel == -1)
                                minLevel = int.MinValue;
                            int maxLevel = gameConfigData.InsertConfig[i * 3 + 1];
                            if (maxLevel == -1)
                                maxLevel = int.MaxValue;
                            int percentage = gameConfigData.InsertConfig[i * 3 + 2];
                            // Keys are fresh arrays compared by reference, so readers must scan
                            // the entries and compare bounds rather than look up by a new array.
                            GameConfig.DicInsertVideoConfig.Add(new int[] { minLevel, maxLevel }, percentage);
                        }
                    }

                }
            }
        }
    }
}
