/*
 * Runs the game's components directly inside the test process. Each test calls InProcess.Init,
 * builds GameObjects by hand, advances the engine with InProcess.Frames, and then checks
 * transforms, sprites, sort orders or console output. Init runs only once per process, so the
 * state it sets up, including the data-module registry, is shared by every test. Most tests
 * destroy the objects they made before returning. Reflection reaches private members where a test
 * must drive or clean up state that has no public access.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The components prefabs carry and the helpers callers use, run in-process.</summary>
public class ComponentTests
{
    [Fact]
    public void SequenceFramePlaysItsFramesThenPausesBeforeTheNextPass()
    {
        InProcess.Init();
        var go = new GameObject("Frames");
        // Kept inactive until the sprites and timings are set. Unity defers Awake and OnEnable of
        // components added to an inactive object until it is activated, so the components start
        // with their settings already in place.
        go.SetActive(false);
        Image image = go.AddComponent<Image>();
        SequenceFrame frames = go.AddComponent<SequenceFrame>();
        frames.SpriteArray = new[] { InProcess.Sprite("Hit_1"), InProcess.Sprite("Hit_2"), InProcess.Sprite("Hit_3") };
        frames.animSpeed = 8;
        frames.PlayInterval = 0.45f;
        int passes = 0;
        frames.onComplete = () => passes++;
        var shown = new List<string>();
        // Records the sprite name before each frame, but only when it differs from the last entry.
        // That way, shown lists each change of picture in order rather than one entry per engine
        // frame.
        void Watch(int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (shown.Count == 0 || shown[shown.Count - 1] != image.sprite.name) shown.Add(image.sprite.name);
                InProcess.Frames(1);
            }
        }
        go.SetActive(true);
        // 28 frames cover one pass of the three sprites and part of the pause: onComplete has
        // fired once and the image has not yet gone back to Hit_1.
        Watch(28);
        Assert.Equal((1, "Hit_1,Hit_2,Hit_3"), (passes, string.Join(",", shown)));
        // 22 more frames end the pause and play a second full pass, so the list repeats once and
        // the count reaches 2.
        Watch(22);
        Assert.Equal((2, "Hit_1,Hit_2,Hit_3,Hit_1,Hit_2,Hit_3"), (passes, string.Join(",", shown)));
        Object.Destroy(go);
    }

    [Fact]
    public void TweenElementPlaysTweensByTriggerAndGroupFromTheStartAndTweenDelayShiftsDelays()
    {
        InProcess.Init();
        var panel = new GameObject("Panel");
        // Each tween starts disabled, so only what TweenElement turns on runs. All three grow
        // scale toward 2 over 0.5 s and differ only in trigger type and group.
        TweenScale Tween(TweentriggerType type, int group)
        {
            var child = new GameObject("Tween");
            child.transform.SetParent(panel.transform);
            TweenScale tween = child.AddComponent<TweenScale>();
            tween.enabled = false;
            (tween.to, tween.duration, tween.triggerType, tween.triggerGroup) = (new Vector3(2, 2, 2), 0.5f, type, group);
            return tween;
        }
        TweenScale open1 = Tween(TweentriggerType._onOpen, 1), open2 = Tween(TweentriggerType._onOpen, 2), click = Tween(TweentriggerType._onClick, 1);

        // Enables only tweens matching both _onOpen and group 1: open2 has the wrong group and
        // click has the wrong trigger.
        var element = new TweenElement(panel.transform, TweentriggerType._onOpen, 1);
        Assert.Equal((true, false, false), (open1.enabled, open2.enabled, click.enabled));
        // 20 frames outlast the 0.5 s duration, so open1 reaches scale 2 and switches itself off.
        InProcess.Frames(20);
        Assert.Equal((2f, false), (open1.transform.localScale.x, open1.enabled));

        // PlayAsType filters by trigger only, so both _onOpen tweens run whatever their group.
        // open1 starts over: after one frame its scale is back under 1.1 instead of staying at 2.
        element.PlayAsType(TweentriggerType._onOpen);
        InProcess.Frames(1);
        Assert.True(open1.transform.localScale.x < 1.1f);
        Assert.Equal((true, true, false), (open1.enabled, open2.enabled, click.enabled));

        // After StopTween both tweens are disabled, and open2's scale does not move over three
        // more frames.
        element.StopTween(TweentriggerType._onOpen);
        float stoppedAt = open2.transform.localScale.x;
        InProcess.Frames(3);
        Assert.Equal((false, false, stoppedAt), (open1.enabled, open2.enabled, open2.transform.localScale.x));
        // A second element for group 2 with PlayForward sets open2 running again; one frame lifts
        // it more than 0.05 above where it stopped.
        new TweenElement(panel.transform, TweentriggerType._onOpen, TweenElementInitType.PlayForward, 2);
        InProcess.Frames(1);
        Assert.True(open2.transform.localScale.x > stoppedAt + 0.05f);

        // With delay 0.5 and the -1 passed to InitTween, ChangeDelay leaves the delay at 0, and
        // RecoveryDelay puts 0.5 back.
        TweenDelay delay = panel.AddComponent<TweenDelay>();
        open1.delay = 0.5f;
        delay.InitTween(open1, -1f);
        delay.ChangeDelay();
        Assert.Equal(0f, open1.delay);
        delay.RecoveryDelay();
        Assert.Equal(0.5f, open1.delay);
        Object.Destroy(panel);
    }

    [Fact]
    public void AutoDisableHidesItsObjectAfterItsTimeCountedFromEachEnable()
    {
        InProcess.Init();
        var go = new GameObject("Effect");
        go.AddComponent<AutoDisable>().time = 0.45f;
        // With the frame length EngineLoop.Step uses, 12 frames fall short of 0.45 s and 16 reach
        // it.
        InProcess.Frames(12);
        Assert.True(go.activeSelf);
        InProcess.Frames(4);
        Assert.False(go.activeSelf);
        // Re-enabling starts the count again: 12 frames later the object is still active, which
        // would not hold if the time ran on from the first enable.
        go.SetActive(true);
        InProcess.Frames(12);
        Assert.True(go.activeSelf);
        Object.Destroy(go);
    }

    [Fact]
    public void ButtonPressMovesChildrenDownWhilePressedWhenInteractable()
    {
        InProcess.Init();
        var go = new GameObject("Btn");
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        ButtonPress press = go.AddComponent<ButtonPress>();
        // offPos is how far children move down while pressed: label y goes from 10 to 7 with the
        // Press sprite, and back to 10 with Normal on release.
        press.buttonState = new ButtonState { Normal = InProcess.Sprite("Hit_1"), Press = InProcess.Sprite("Hit_2"), offPos = 3 };
        Transform label = new GameObject("Label").transform;
        label.SetParent(go.transform);
        label.localPosition = new Vector3(0, 10, 0);

        press.OnPointerDown();
        Assert.Equal((7f, "Hit_2"), (label.localPosition.y, button.image.sprite.name));
        press.OnPointerUp();
        Assert.Equal((10f, "Hit_1"), (label.localPosition.y, button.image.sprite.name));
        // A non-interactable button ignores the press, so the label stays at 10.
        button.interactable = false;
        press.OnPointerDown();
        Assert.Equal(10f, label.localPosition.y);
        Object.Destroy(go);
    }

    [Fact]
    public void CameraFollowKeepsItsOffsetAndHoldsTheViewInsideTheWalls()
    {
        InProcess.Init();
        Transform Point(string name, Vector3 position)
        {
            Transform t = new GameObject(name).transform;
            t.position = position;
            return t;
        }
        Transform target = Point("Target", Vector3.zero), leftBottom = Point("LeftBottom", new Vector3(-20, 0, -20));
        Transform rightTop = Point("RightTop", new Vector3(20, 0, 50)), plane = Point("Plane", Vector3.zero);
        var go = new GameObject("FollowCamera");
        // Looking straight down, the view's vertical extent lies along world z and its horizontal
        // extent along x, which is why halfHeight bounds z and halfWidth bounds x below.
        go.transform.rotation = Quaternion.Euler(90, 0, 0);
        Camera camera = go.AddComponent<Camera>();
        CameraFollow follow = go.AddComponent<CameraFollow>();
        follow.posOff = new Vector3(0, 10, 0);
        follow.Init(target, leftBottom, rightTop, plane);
        // Half extents of the visible ground from the 10-unit height given by posOff. With Unity's
        // default 60° field of view, halfHeight is 10·tan 30° ≈ 5.77, so z = -18 becomes -20 +
        // 5.77 ≈ -14.23 in the last check.
        float halfHeight = 10 * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), halfWidth = halfHeight * camera.aspect;
        Vector3 At(float x, float z)
        {
            target.position = new Vector3(x, 0, z);
            InProcess.Frames(1);
            return go.transform.position;
        }
        // Unity's Vector3 == compares within a small tolerance, so it is used instead of
        // Assert.Equal, which would need exact floats. A target inside the walls gives the target
        // plus the offset.
        Assert.True(At(3, 5) == new Vector3(3, 10, 5));
        // Near a wall the camera stops where the view edge touches it (x = -20 + halfWidth), while
        // z still follows the target; near a corner both axes are held back.
        Assert.True(At(-18, 5) == new Vector3(-20 + halfWidth, 10, 5));
        Assert.True(At(18, 48) == new Vector3(20 - halfWidth, 10, 50 - halfHeight));
        Assert.True(At(0, -18) == new Vector3(0, 10, -20 + halfHeight));
        // Destroys the object behind the Transform that CameraFollow keeps in its private preTemp
        // field; the test did not create that object, and it would otherwise stay in the scene.
        Object.Destroy(((Transform)InProcess.Field(typeof(CameraFollow), "preTemp").GetValue(follow)).gameObject);
        foreach (Transform t in new[] { target, leftBottom, rightTop, plane, go.transform }) Object.Destroy(t.gameObject);
    }

    [Fact]
    public void SpritePackerKeepsTheFirstSpriteOfANameAndUMengLogsWithoutJava()
    {
        InProcess.Init();
        SpritePackerTools packer = new GameObject("Packer").AddComponent<SpritePackerTools>();
        Sprite first = InProcess.Sprite("Hit_1"), other = InProcess.Sprite("Hit_2");
        // Printed captures console output, so the lines from the rejected add and the failed
        // lookups can be checked after the block.
        string printed = InProcess.Printed(() =>
        {
            packer.SetAsset(first);
            // Renaming the second sprite to Hit_1 makes a duplicate name, so SetAsset keeps the
            // first sprite and prints the line checked below. The rename is then undone so the
            // Hit_2 lookup misses.
            other.name = "Hit_1";
            packer.SetAsset(other);
            other.name = "Hit_2";
            Assert.Same(first, packer.GetAssets<Sprite>("Hit_1"));
            Assert.Null(packer.GetAssets<Sprite>("Hit_2"));
            // Lookup is by type as well as name: a Texture under the same name is not found.
            Assert.Null(packer.GetAssets<Texture>("Hit_1"));
        });
        Assert.Single(packer.ListSprite);
        Assert.Contains("Hit_1已存在", printed);
        Assert.Contains("Hit_2不存在", printed);
        Assert.Contains("Texture不存在", printed);
        Object.Destroy(packer.gameObject);

        // GetInstance returns the same object on each read. UMLogEvent prints the event name and
        // value to the console.
        Assert.Same(UMengSdk.GetInstance, UMengSdk.GetInstance);
        printed = InProcess.Printed(() => UMengSdk.GetInstance.UMLogEvent("enterLevel", "3"));
        Assert.Contains("enterLevel         3", printed);
        Assert.Contains("Unity-ShowAD:", printed);
    }

    [Fact]
    public void SetBtnFuncReplacesEarlierListenersAndInitTransResetsThePose()
    {
        InProcess.Init();
        var go = new GameObject("ToolButton");
        Button button = go.AddComponent<Button>();
        var clicks = new List<string>();
        button.onClick.AddListener(() => clicks.Add("inspector"));
        // SetBtnFunc drops every earlier listener, including one added straight to onClick, so
        // only the last action runs on a click.
        button.SetBtnFunc(() => clicks.Add("first"));
        button.SetBtnFunc(() => clicks.Add("second"));
        button.onClick.Invoke();
        Assert.Equal(new[] { "second" }, clicks);

        go.transform.localPosition = new Vector3(1, 2, 3);
        go.transform.localRotation = Quaternion.Euler(0, 0, 30);
        go.transform.localScale = new Vector3(2, 2, 2);
        go.transform.InitTrans();
        Assert.Equal((Vector3.zero, Quaternion.identity, Vector3.one), (go.transform.localPosition, go.transform.localRotation, go.transform.localScale));
        // FindObj with a name no child has ends in a NullReferenceException rather than returning
        // null.
        Assert.Throws<System.NullReferenceException>(() => go.transform.FindObj<Image>("Missing"));
        Object.Destroy(go);
    }

    [Fact]
    public void PoolHandsADespawnedItemOutAgainUnderItsNewParentAtScaleOne()
    {
        InProcess.Init();
        Transform parent = new GameObject("PoolParent").transform;
        // Scale 2 on the parent checks that a spawned item still gets local scale one beneath it.
        parent.localScale = new Vector3(2, 2, 2);
        ParticleSystem Spawn(Vector3 position, Transform under) => PoolManager.Spawn<ParticleSystem>("EffectTriggerIce", "Prefab/Effect/", position, under);

        // With nothing pooled yet, both calls create new instances; the one spawned without a
        // parent goes under QueueItemRoot.
        ParticleSystem first = Spawn(new Vector3(1, 2, 3), parent), second = Spawn(Vector3.zero, null);
        Assert.NotSame(first, second);
        Assert.Equal(("EffectTriggerIce", parent, new Vector3(1, 2, 3), Vector3.one),
            (first.GetComponent<PoolItem>().key, first.transform.parent, first.transform.position, first.transform.localScale));
        Assert.Equal("QueueItemRoot", second.transform.parent.name);

        // Despawn deactivates the item and moves it under PoolItemRoot. The next Spawn for the
        // same key hands it back active at the new position.
        PoolManager.Despawn(first.gameObject);
        Assert.Equal((false, "PoolItemRoot"), (first.gameObject.activeSelf, first.transform.parent.name));
        ParticleSystem again = Spawn(new Vector3(4, 6, 8), parent);
        Assert.Same(first, again);
        Assert.Equal((true, new Vector3(4, 6, 8), Vector3.one), (again.gameObject.activeSelf, again.transform.position, again.transform.localScale));

        PoolManager.Despawn(again.gameObject);
        PoolManager.Despawn(second.gameObject);
        Object.Destroy(parent.gameObject);
    }

    [Fact]
    public void NewViewsStackFiftyAboveTheTopActiveViewTheTopViewKeepsItsOrderAndReopeningDropsAPendingClose()
    {
        InProcess.Init();
        var ui = new UIManager();
        PopupBoxRoot root = ui.Open<PopupBoxRoot>();
        Setting setting = ui.Open<Setting>();
        // The first view gets 50, and each newly opened view gets 50 more than the top active
        // view: 50, then 100.
        Assert.Equal((50, 100), (root.Canvas.sortingOrder, setting.Canvas.sortingOrder));
        // Opening a view that is already open returns the same instance, and as the top view it
        // keeps 100.
        Assert.Same(setting, ui.Open<Setting>());
        Assert.Equal(100, setting.Canvas.sortingOrder);
        // PopupBoxRoot is below Setting, so reopening it lifts it to 100 + 50 = 150.
        ui.Open<PopupBoxRoot>();
        Assert.Equal(150, root.Canvas.sortingOrder);
        // With the root inactive, Setting is the top active view again, so reopening it keeps 100.
        root.gameObject.SetActive(false);
        ui.Open<Setting>();
        Assert.Equal(100, setting.Canvas.sortingOrder);
        // isMaxLayer bypasses the stacking and puts the view at 9999.
        setting.isMaxLayer = true;
        ui.Open<Setting>();
        Assert.Equal(9999, setting.Canvas.sortingOrder);
        bool closed = false;
        // A close is started with a callback, and the Open right after it cancels the close: two
        // frames later the root is still active and the callback never ran.
        ui.Close<PopupBoxRoot>(() => closed = true);
        ui.Open<PopupBoxRoot>();
        InProcess.Frames(2);
        Assert.Equal((true, false), (root.gameObject.activeSelf, closed));
        Object.Destroy(root.gameObject);
        Object.Destroy(setting.gameObject);
    }

    /// <summary>
    /// Counts the registry's callbacks, so the test can tell which instance was registered or
    /// unregistered.
    /// </summary>
    class ProbeModule : DataModuleBase
    {
        public int registered, unregistered;
        public override void OnRegister() => registered++;
        public override void OnUnregister() => unregistered++;
    }

    [Fact]
    public void RegistryFindsModulesByTypeAndRegisteringAgainUnregistersTheOldOne()
    {
        InProcess.Init();
        DataModuleManger manager = DataModuleManger.getInstance;
        // Register is private, so it is called through reflection; modules are looked up by their
        // type.
        var register = typeof(DataModuleManger).GetMethod("Register", BindingFlags.Instance | BindingFlags.NonPublic);
        ProbeModule old = new ProbeModule(), current = new ProbeModule();
        register.Invoke(manager, new object[] { old });
        Assert.Same(old, DataModuleManger.GetDataModule<ProbeModule>());
        // Registering a second ProbeModule replaces the first under the same type and calls
        // OnUnregister on the old one, giving the counts 1, 1, 1, 0.
        register.Invoke(manager, new object[] { current });
        Assert.Same(current, DataModuleManger.GetDataModule<ProbeModule>());
        Assert.Equal((1, 1, 1, 0), (old.registered, old.unregistered, current.registered, current.unregistered));
        // Unregister removes the type, leaving the shared registry without a ProbeModule for later
        // tests.
        manager.Unregister(current);
        Assert.Equal(1, current.unregistered);
        Assert.Null(DataModuleManger.GetDataModule<ProbeModule>());
    }
}
