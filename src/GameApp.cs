/*
 * A Unity singleton that boots the game and manages scene loading and time bookkeeping. Start sets
 * the UI root and camera, starts the config download, then calls OnStartUp. OnStartUp restores the
 * stored version time, sets the language, registers data modules before PlayerInfo and
 * SoundManager initialize, starts a one-second timer, and loads the Main scene. When the loading
 * UI reports completion, the callback closes it; for Main it also plays music, sets GameManager to
 * Ready and checks login times. Timestamps persist through PlayerPrefsTools, and many paths
 * broadcast "APPLICATION_PAUSE".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

/// <summary>
/// 游戏app
/// </summary>
public class GameApp:SingletonMono<GameApp>
{
    public static double GameTime;
    public List<GameObject> ListDontDestroyObj=new List<GameObject>();
    public Transform UIRoot;
    public Camera UICamera;
    public Text fontText;
    [HideInInspector]public Font NormalFont;
    /// <summary>
    /// This stays true until the first pause, so resuming runs CheckOffLineReward only after a
    /// pause has actually happened.
    /// </summary>
    private bool isStart = true;

    //加载页面
    private LoadSceneUI _loadSceneUi;
    private AsyncOperation _asyncOperation;
    public LoadSceneUI LoadSceneUI
    {
        get
        {
            if (_loadSceneUi==null)
            {
                // The loading UI is opened through UIManager the first time it is accessed.
                _loadSceneUi = SingleBase<UIManager>.getInstance.Open<LoadSceneUI>();
            }

            return _loadSceneUi;
        }
    }
    

    protected override void Awake()
    {
        base.Awake();
        // Listed objects are first marked to survive scene loads. When this object is not the
        // singleton instance, they are then destroyed.
        for (int i = 0; i < ListDontDestroyObj.Count; i++)
        {
            DontDestroyOnLoad(ListDontDestroyObj[i].gameObject);   
        }
        if (this!=Instance)
        {
            for (int i = 0; i < ListDontDestroyObj.Count; i++)
            {
                Destroy(ListDontDestroyObj[i].gameObject);
            }
        }
        
    }

    protected override void Start()
    {
        base.Start();
        SingleBase<UIManager>.getInstance.SetUIRoot(UIRoot);
        SingleBase<UIManager>.getInstance.SetUICamera(UICamera);
        SingleBase<DownloadGameConfig>.getInstance.DownloadConfig();
        OnStartUp();
    }

    protected override void Update()
    {
        base.Update();
    }

    private void OnStartUp()
    {
        // This restores this version's first-run time, stored under the version string, so that
        // GetVersionTime keeps the saved value instead of setting a new one.
        if (PlayerPrefs.HasKey(Application.version))
        {
            DicVersionTime[Application.version] = PlayerPrefsTools.GetData(Application.version, (double)0);
        }
        
        SDKManager.LogEvent("entergametotal", "", false);
        GameTool.GetServerTime();
        NormalFont = fontText.font;
        //初始化基础语言包&适配系统语言
        LanguageManager.SetNormalLanguage();
        //注册数据管理器
        DataModuleManger.getInstance.RegisterDataModule();
        // Player info initializes only after the data modules exist.
        PlayerInfo.getInstance.Init();
        SoundManager.getInstance.Init();
        //开启游戏计时器
        TaskManager.CreateTask(OnGameTimer());
        // The Main scene loads last, after every system above is initialized.
        LoadScene(SceneType.Main);
    }

    private static Dictionary<string, double> DicVersionTime=new Dictionary<string, double>();

    public static double GetVersionTime()
    {
        if (!DicVersionTime.ContainsKey(Application.version))
        {
            // SetVersionTime writes only when no entry exists, so the first call fixes the time
            // for this app version.
            SetVersionTime(DateTime.Now);
        }
        return DicVersionTime[Application.version];
    }
    
    public static void SetVersionTime(DateTime time)
    {
        if (!DicVersionTime.ContainsKey(Application.version))
        {
            // Subtracting the Unix-epoch tick count and dividing by ticks per second gives Unix
            // seconds. The long division truncates to whole seconds before the value is stored as
            // a double.
            DicVersionTime[Application.version] = (time .Ticks-621355968000000000)/TimeSpan.TicksPerSecond;
            PlayerPrefsTools.SetData(Application.version, DicVersionTime[Application.version]);
            Debug.Log("设置版本时间:"+Application.version+"     "+DicVersionTime[Application.version]);
        }
    }

    public static double LastLoginTime
    {
        get
        {
            // This returns 0 when the key has never been written.
            return PlayerPrefsTools.GetData("LastLoginTimeKey", (double)0);            
        }
        private set
        {
            PlayerPrefsTools.SetData("LastLoginTimeKey", value);
        }
    }

    public static double OffLineTime
    {
        get
        {
            return PlayerPrefsTools.GetData("OffLineTimeKey", (double)0);
        }
        private set
        {
            PlayerPrefsTools.SetData("OffLineTimeKey", value);
        }
    }
    
    
    /// <summary>
    /// isReset is passed to LoadSceneUI.Init. OnLoadComplete, when given, runs last in the
    /// completion callback with the loaded scene type.
    /// </summary>
    public void LoadScene(SceneType sceneType,Action<SceneType> OnLoadComplete=null,bool isReset=true)
    {
        Action callback = () =>
            {
                SingleBase<UIManager>.getInstance.Close<LoadSceneUI>();
                switch (sceneType)
                {
                    case SceneType.Main:
                        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.BGM1, true);
                        GameManager.Instance.isLoading = true;
                        GameManager.Instance.ChangeState(GameState.Ready);
                        CheckOffLineReward();
                        break;
                }
                _asyncOperation = null;
                OnLoadComplete?.Invoke(sceneType);
            };
        LoadSceneUI.Init(1, callback, isReset);
        // The enum value is used as the scene build index, so SceneType values must match the
        // build order.
        _asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync((int) sceneType);
        TaskManager.CreateTask(YieldLoadScene());
    }
    
    IEnumerator YieldLoadScene()
    {
        while (true)
        {
            LoadSceneUI.SetProgress(_asyncOperation.progress);
            // The loop ends once progress reaches 1. Calling the completion callback is left to
            // LoadSceneUI, which received it in Init.
            if (_asyncOperation.progress>=1)
            {
                break;
            }
            yield return null;
        }
    }
    
    /// <summary>
    /// LastLoginTime is updated to now only when the clock is not earlier than both the version
    /// start time and the previous login time. Otherwise the stored login time stays as it was.
    /// </summary>
    private void CheckOffLineReward()
    {
        bool isModify;
        long cur = GameTool.GetTime();
        if (cur<GetVersionTime())
        {
            isModify = true;
        }
        else if (cur<LastLoginTime)
        {
            isModify = true;
        }
        else
        {
            isModify=false;
            LastLoginTime = cur;
        }
    }
    
    protected override void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Saves the pause time, and clearing isStart marks that the next resume follows a
            // pause.
            OffLineTime = GameTool.GetTime();
            isStart = false;
        }
        else
        {
            if (!isStart)
            {
                CheckOffLineReward();
            }
        }
        EventManager.Call("APPLICATION_PAUSE", null);
    }
    protected override void OnApplicationFocus(bool hasFocus)
    {
        EventManager.Call("APPLICATION_PAUSE", null);
    }

    protected override void OnApplicationQuit()
    {
        OffLineTime = GameTool.GetTime();
        EventManager.Call("APPLICATION_PAUSE", null);
    }

    /// <summary>
    /// A single WaitForSeconds instance is reused so each tick does not allocate a new one.
    /// </summary>
    WaitForSeconds _waitForSeconds = new WaitForSeconds(1);
    IEnumerator OnGameTimer()
    {
        while (true)
        {
            yield return _waitForSeconds;
            // GameTime counts whole seconds since the timer coroutine started.
            GameTime+=1;
            EventManager.Call("APPLICATION_PAUSE", null);
        }
    }
}
