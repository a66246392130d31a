/*
 * Tests of world and UI components. The bear's chase, level part chaining, the camera, pooled
 * click sounds and developer keys are run through a started game. The visibility, animation, text
 * and list helpers are built on bare GameObjects. EngineHost.Build wraps setup so the components'
 * start-up behaviour can be checked, and EngineHost.Frame advances time frame by frame.
 */
using System;
using System.Linq;
using TORRORIX.UI;
using TORRORIX.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldPartsTests : WorldTest
{
    [Fact]
    public void TheBearChasesTheHunterAndAttacksOnceItsSightFindsHim()
    {
        Start();
        PlayTutorialLevel();
        GameObject bear = Named("Bear");
        Animator animator = bear.GetComponent<Animator>();
        float startX = bear.transform.position.x;
        // Touching the bear lets its sight find the hunter. Within 1.1 seconds it is attacking,
        // chasing and moving left.
        Run("touch Bear", "wait 1.1");

        Assert.True(animator.GetBool("ToAttack"));
        Assert.True(animator.GetBool("ToChasing"));
        Assert.True(bear.GetComponent<BotChasingStateHandler>().enabled);
        Assert.True(animator.GetBool("Attack"));
        Assert.True(bear.transform.position.x < startX);
        // Of the bear's audio, only the Bear Chasing clip is playing.
        Assert.Equal(new[] { "Bear Chasing" }, bear.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
    }

    [Fact]
    public void LevelPartsChainToTheLeftAndTheOldestOfFourGoesBackToThePool()
    {
        Start();
        PlayTutorialLevel();
        Assert.Equal(new[] { -40f, -20f, 0f }, Parts());
        // Reaching the left exit chains a new part 20 units further left, at -60.
        Run("touch Left Exit");
        Assert.Equal(new[] { -60f, -40f, -20f, 0f }, Parts());

        Run("press Move Back", "wait 3.5", "release Move Back", "touch Right Entrance");
        // With four parts, entering the right edge returns the rightmost, the one at 0, to the
        // pool.
        Assert.Equal(new[] { -60f, -40f, -20f }, Parts());
    }

    private static float[] Parts()
    {
        return UnityEngine.Object.FindObjectsOfType<LevelPart>().Select(p => p.transform.position.x).OrderBy(x => x).ToArray();
    }

    [Fact]
    public void TheCameraFollowsTheHunterLookingAheadOfHisWalk()
    {
        Start();
        PlayTutorialLevel();
        Run("press Move Back", "wait 3");
        Transform camera = Camera.main.transform;
        Transform hunter = UnityEngine.Object.FindObjectOfType<HunterController>().transform;
        // While the hunter walks back, the camera leads him past x -5.
        Assert.True(camera.position.x < -5f);
        Run("release Move Back", "wait 9");
        // Once he stops, the camera settles on his x within one decimal and keeps z at -10.
        Assert.Equal(hunter.position.x, camera.position.x, 1);
        Assert.Equal(-10f, camera.position.z, 3);
    }

    [Fact]
    public void ClickSoundsPlayThroughPooledSourcesThatPauseResumeAndStop()
    {
        Start();
        Run("click Settings", "click Close");
        // The two clicks play through one pooled AudioSource, the same one that is reused after it
        // is stopped.
        AudioSource source = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single();
        Assert.True(source.isPlaying);

        AudioManager.Instance.PauseSoundAll();
        Assert.False(source.isPlaying);
        AudioManager.Instance.UnPauseSoundAll();
        Assert.True(source.isPlaying);
        AudioManager.Instance.StopAudioAll();
        // StopAudioAll deactivates the source's object, and the next click reactivates it.
        Assert.False(source.gameObject.activeSelf);
        Run("click Settings");
        Assert.Same(source, UnityEngine.Object.FindObjectsOfType<AudioSource>().Single());
    }

    [Fact]
    public void DeveloperKeysAddTusksReloadTheGameSceneAndBreak()
    {
        Start();
        PlayTutorialLevel();
        MissionController first = MissionController.Instance;
        string output = Output("key W");
        Assert.Contains("Ad is on", output);
        Assert.Contains("Weapon spear is checked", output);
        // Key W logs that ads are on and that the spear is checked, and adds 1000 tusks to the
        // starting 100.
        Assert.Contains("text Score: 1100", Screen());

        Assert.Contains("Debug.Break", Output("key P"));
        Run("key R", "wait 0.1");
        // Key R reloads the game scene, so a new MissionController exists and the tutorial starts
        // again.
        Assert.NotSame(first, MissionController.Instance);
        Assert.Contains("text Text: Hold and pull down-left to aim", Screen());
    }

    [Fact]
    public void VisibilityHelpersShowHideAndOrderTheirObjects()
    {
        GameObject parent = new GameObject("Parent");
        GameObject a = Child("A", parent), b = Child("B", parent), hidden = null;
        OnEnableActiveStateChange change = null;
        Overlay overlay = null;
        EngineHost.Build(() =>
        {
            hidden = Child("Hidden", parent, typeof(DeactivateAtAwake));
            overlay = Child("Overlay", parent, typeof(Overlay), typeof(BringToBack)).GetComponent<Overlay>();
            overlay.closeButton = new[] { Child("Close", overlay.gameObject, typeof(Button)).GetComponent<Button>() };
            change = Child("Change", parent, typeof(OnEnableActiveStateChange), typeof(OnEnableActivate), typeof(OnDisableDeactivate)).GetComponent<OnEnableActiveStateChange>();
            change.deactivateOnEnable = new[] { a };
            change.activateOnDisable = new[] { a };
            change.GetComponent<OnEnableActivate>().toActivate = new[] { b };
            change.GetComponent<OnDisableDeactivate>().toDeactivate = new[] { b };
        });
        Assert.False(hidden.activeSelf);
        // BringToBack moves the overlay to the first child slot, even though it was created after
        // A, B and Hidden.
        Assert.Equal(overlay.transform, parent.transform.GetChild(0));
        // The change component deactivated A when it was enabled.
        Assert.False(a.activeSelf);

        change.gameObject.SetActive(false);
        // Disabling the change object reactivates A and deactivates B. Enabling it again activates
        // B.
        Assert.True(a.activeSelf);
        Assert.False(b.activeSelf);
        change.gameObject.SetActive(true);
        Assert.True(b.activeSelf);
        hidden.SetActive(true);
        // DeactivateAtAwake acts only at start-up, so Hidden can be shown again.
        Assert.True(hidden.activeSelf);

        EngineHost.Frame();
        // After one frame, the overlay's close button hides the overlay.
        overlay.closeButton[0].onClick.Invoke();
        Assert.False(overlay.gameObject.activeSelf);
    }

    [Fact]
    public void AnimatedHelpersFlickerRotateTickAndSnap()
    {
        Text text = null;
        Rotate rotate = null;
        TimerComponent timer = null;
        ScrollableSnap snap = null;
        EngineHost.Build(() =>
        {
            text = new GameObject("Flicker", typeof(RectTransform), typeof(Text), typeof(TextFlicker)).GetComponent<Text>();
            rotate = new GameObject("Rotate", typeof(Rotate)).GetComponent<Rotate>();
            rotate.speed = new Vector3(0, 0, -90);
            timer = new GameObject("Timer", typeof(TimerComponent)).GetComponent<TimerComponent>();
            snap = new GameObject("Strip", typeof(RectTransform), typeof(ScrollableSnap)).GetComponent<ScrollableSnap>();
            for (int i = 0; i < 3; i++)
                Child("Cell", snap.gameObject, typeof(RectTransform)).GetComponent<RectTransform>().anchoredPosition = new Vector2(170 + 341 * i, 0);
        });
        timer.Reset();
        snap.Initialize();
        ((RectTransform)snap.transform).anchoredPosition = new Vector2(-400, 0);
        // Thirty frames add up to 0.9 seconds on the timer.
        for (int i = 0; i < 30; i++) EngineHost.Frame();

        Assert.InRange(text.color.a, 0.45f, 0.55f);
        Assert.Equal(90f, rotate.transform.eulerAngles.z, 1);
        Assert.Equal(0.9f, timer.ElapsedTime, 3);
        // The strip released at -400 snaps to about -341, one cell width, and Initialize sets its
        // width to 1024.
        Assert.InRange(((RectTransform)snap.transform).anchoredPosition.x, -342f, -335f);
        Assert.Equal(1024f, ((RectTransform)snap.transform).sizeDelta.x);
    }

    [Fact]
    public void TextHelpersAndTheSelectableListShowTheirData()
    {
        UIText uiText = new GameObject("UI Text", typeof(RectTransform), typeof(Text), typeof(UIText)).GetComponent<UIText>();
        uiText.text = uiText.GetComponent<Text>();
        uiText.UpdateText("42");
        Assert.Equal("42", uiText.text.text);

        GameObject item = EngineHost.Prefab("Item", () =>
        {
            ModalSelectablePanel panel = new GameObject("Item", typeof(RectTransform), typeof(ModalSelectablePanel)).GetComponent<ModalSelectablePanel>();
            panel.description = Child("Description", panel.gameObject, typeof(Text)).GetComponent<Text>();
            panel.lockImage = Child("Lock", panel.gameObject, typeof(Image)).GetComponent<Image>();
            panel.button = Child("Button", panel.gameObject, typeof(Button)).GetComponent<Button>();
            return panel.gameObject;
        });
        ScrollableSelection list = null;
        EngineHost.Build(() =>
        {
            list = new GameObject("List", typeof(ScrollableSelection)).GetComponent<ScrollableSelection>();
            list.buttonPrefab = item;
            list.scrollablePanel = Child("Panel", list.gameObject, typeof(RectTransform), typeof(SnapToScrollable)).GetComponent<SnapToScrollable>();
            list.actions = new[] { new InspectorButtonsEvent { action = new Button.ButtonClickedEvent() }, new InspectorButtonsEvent { action = new Button.ButtonClickedEvent() } };
        });
        // Item "a" is locked with a lock icon, so its button starts non-interactable and its lock
        // is shown.
        list.Initialize(new SelectablePanelData { info = new[]
        {
            new SelectableInfo { ID = "a", description1 = "First", lockIcon = new Sprite(), locked = true },
            new SelectableInfo { ID = "b", description1 = "Second" },
        } });
        Assert.Equal("First", list.GetPanel("a").description.text);
        Assert.False(list.GetPanel("a").button.interactable);
        Assert.True(list.GetPanel("a").lockImage.gameObject.activeSelf);

        // A status for "a" makes its button interactable and hides its lock. Panels not named in
        // the update, here "b", are hidden.
        list.UpdateSelection(new[] { new SelectableStatus { ID = "a", button = true, description1 = true } });
        Assert.True(list.GetPanel("a").button.interactable);
        Assert.False(list.GetPanel("a").lockImage.gameObject.activeSelf);
        Assert.False(list.GetPanel("b").gameObject.activeSelf);
        list.UpdateSelection(new[] { new SelectableStatus { ID = "b" } });
        // The next update lists only "b", so "a" is hidden and "b" is shown.
        Assert.False(list.GetPanel("a").gameObject.activeSelf);
        Assert.True(list.GetPanel("b").gameObject.activeSelf);
    }

    private static GameObject Child(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // Passing false keeps the child's local transform as created instead of preserving its
        // world position.
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
