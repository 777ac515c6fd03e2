/*
 * Runs coroutines on one hidden GameObject, created by the first CreateTask and kept across scene
 * loads, and wraps each in a TaskState that can be stopped. The wrapper drives the inner
 * enumerator itself and forwards each value it yields, so Unity still honours waits such as
 * WaitForSeconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 协程任务管理器：协程跑在一个常驻物体上，开启它的界面关闭或销毁后仍会继续
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class TaskState
    {
        private IEnumerator coroutine;

        private bool running;

        public TaskState(IEnumerator coroutine)
        {
            this.coroutine = coroutine;
        }

        public void Start()
        {
            running = true;
            singleton.StartCoroutine(CallWrapper());
        }

        /// <summary>
        /// 停止任务：协程在下次恢复时结束，不再往下执行
        /// </summary>
        public void Stop()
        {
            running = false;
        }

        private IEnumerator CallWrapper()
        {
            while (running && coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
            running = false;
        }
    }

    private static TaskManager singleton;

    /// <summary>
    /// 创建任务
    /// </summary>
    /// <param name="autoStart">是否立即开始</param>
    public static TaskState CreateTask(IEnumerator coroutine, bool autoStart = true)
    {
        // singleton is created only here, and TaskState.Start uses it, so a task made with
        // autoStart false must be started after some CreateTask call has run.
        if (singleton == null)
        {
            GameObject go = new GameObject("TaskManager");
            DontDestroyOnLoad(go);
            singleton = go.AddComponent<TaskManager>();
        }
        TaskState task = new TaskState(coroutine);
        if (autoStart)
        {
            task.Start();
        }
        return task;
    }
}
