using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene, as the Unity scene would build it: every script of src/ with the fields that
/// the scene sets. The block and the explosion are prefabs; the sprites are blank placeholders.
/// </summary>
public static class GameScene
{
    public const string Name = "Game";
    // The fighter stands at y = 0, so its attack collider's offsets are the three heights.
    public const float LowY = -0.06f;
    public const float MidY = 1.06f;
    public const float HighY = 2.11f;

    public static introtext Intro;
    public static GameObject PauseButton;
    public static RecordVideo Recorder;

    public static void Register()
    {
        EngineHost.AddScene(Name, Build);
    }

    static void Build()
    {
        Sprite scroll = new Sprite { name = "Scroll" };
        Sprite boul = new Sprite { name = "Boul" };
        GameObject explosion = EngineHost.CreatePrefab("Explosion");
        explosion.AddComponent<SpriteRenderer>();

        GameObject block = EngineHost.CreatePrefab("Block");
        block.tag = "block";
        block.AddComponent<SpriteRenderer>().sprite = scroll;
        BaseProjectil projectil = block.AddComponent<BaseProjectil>();
        projectil.ShapeAnim = block.AddComponent<Animator>();
        projectil.BlockName = block.AddComponent<Text>();
        block.AddComponent<Collider2D>().size = new Vector2(1.0f, 0.5f);

        GameObject messageBox = Ui("Message", null);
        MenuAnim messageAnim = Menu(messageBox, 5.0f);
        messageAnim.DataText = messageBox.AddComponent<Text>();
        messageAnim.OnShowEvent.AddListener(messageAnim.HideMenuItem);
        MessageControl message = messageBox.AddComponent<MessageControl>();

        AudioSource jump = Sound("Jump"), hit = Sound("Hit"), fall = Sound("Fall"), frapp = Sound("Frapp"), concentrate = Sound("Concentrate");
        GameObject Fighter(string name)
        {
            GameObject fighter = new GameObject(name);
            fighter.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            Animator anim = fighter.AddComponent<Animator>();
            Move(anim, "punch", "EnableMedioCollider", "FrappSound");
            Move(anim, "Kick", "EnableHighCollider", "JumpSound");
            Move(anim, "lowkick", "EnableLowCollider", "FallSound");
            Collider2D attack = fighter.AddComponent<Collider2D>();
            attack.enabled = false;
            attack.offset = new Vector2(1.0f, 0.0f);
            attack.size = new Vector2(1.5f, 0.5f);
            fighter.AddComponent<Rigidbody2D>().gravityScale = 0.0f;
            PlayerControl control = fighter.AddComponent<PlayerControl>();
            control.ReactTime = 0.3f;
            control.ExplodeMeteor = explosion;
            control.Jump = jump;
            control.Hit = hit;
            control.Fall = fall;
            control.Frapp = frapp;
            control.Concentrate = concentrate;
            GameObject detect = new GameObject(name + " Detect");
            detect.transform.parent = fighter.transform;
            control.mDetectProjectil = detect.AddComponent<CapsuleCollider2D>();
            control.mDetectProjectil.offset = new Vector2(0.0f, 1.0f);
            control.mDetectProjectil.size = new Vector2(1.0f, 3.0f);
            detect.AddComponent<DetectProjectil>();
            return fighter;
        }
        GameObject fighter1 = Fighter("Fighter");
        GameObject fighter2 = Fighter("Fighter 2");
        fighter2.SetActive(false);

        GameObject shadow = new GameObject("Shadow");
        shadow.transform.position = new Vector3(0.0f, -0.8f);
        shadow.AddComponent<SpriteRenderer>();
        shadow.AddComponent<AnimShadow>().ParentSprite = fighter1.GetComponent<SpriteRenderer>();
        shadow.AddComponent<TrackMove>().TrackObject = fighter1;

        BookSpaner spawner = new GameObject("Spawner").AddComponent<BookSpaner>();
        spawner.ExitZoneX = -3.0f;
        spawner.ReturnZoneX = 10.0f;
        spawner.LowYpos = LowY;
        spawner.MediumYpos = MidY;
        spawner.HighYpos = HighY;
        spawner.Scroll = scroll;
        spawner.Boul = boul;
        spawner.mProjectil = block;
        spawner.mMessageControl = message;

        GameObject trainer = new GameObject("Master");
        trainer.AddComponent<Animator>();
        Master master = trainer.AddComponent<Master>();
        master.mMessageControl = message;
        master.mBookSpawner = spawner;

        GameObject main = Ui("MainScreen", null);
        GameUI ui = new GameObject("GameUI").AddComponent<GameUI>();
        ui.scoreText = Label("Score", main);
        ui.highscoreText = Label("HighScore", main);
        ui.RankName = Label("Rank", main);
        ui.mAnimRank = ui.RankName.gameObject.AddComponent<Animator>();
        ui.RankInfos = Label("Exp", main);
        ui.NbGold = Label("Gold", main);
        ui.mAnim = ui.NbGold.gameObject.AddComponent<Animator>();
        ui.LifeSlider = Ui("Life", main).AddComponent<Slider>();
        ui.BuyText = Label("BuyText", main);
        ui.BuyChar = Ui("BuyButton", main).AddComponent<Button>();
        ui.NewCharacterBox = Ui("NewCharacter", main);
        ui.NewCharacterBox.SetActive(false);
        ui.NewCharAnim = ui.NewCharacterBox.AddComponent<Animator>();
        PauseButton = Ui("PauseButton", main);
        PauseButton.AddComponent<Button>();

        GameObject pause = Ui("PauseMenu", null);
        pause.SetActive(false);
        Menu(pause, 0.0f).OnHideEvent.AddListener(() => pause.SetActive(false));
        ui.PauseMenu = pause;
        ui.ResumeButton = Ui("ResumeButton", pause);
        ui.ResumeButton.AddComponent<Button>();
        ui.VideoAdsButton = Ui("VideoButton", pause);
        ui.VideoAdsButton.AddComponent<Button>();
        ui.VideoAdsText = ui.VideoAdsButton.AddComponent<Text>();
        ui.MusicOn = Ui("MusicOn", pause);
        ui.MusicOff = Ui("MusicOff", pause);
        ui.SoundOn = Ui("SoundOn", pause);
        ui.SoundOff = Ui("SoundOff", pause);
        ui.PauseSnap = new AudioMixerSnapshot { name = "Paused" };
        ui.UnpauseSnap = new AudioMixerSnapshot { name = "Unpaused" };
        ui.mBookSparner = spawner;

        GameObject intro = Ui("IntroScreen", null);
        Intro = intro.AddComponent<introtext>();
        Intro.IntroTextGUI = Label("IntroText", intro);
        GameObject load = Ui("LoadScreen", null);
        load.AddComponent<Text>().text = "Loading...";
        load.SetActive(false);

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.PlayerList = new[] { fighter1, fighter2 };
        manager.MasterMixer = new AudioMixer { name = "MasterMixer" };
        manager.GUIMove = Sound("Select");
        manager.DisplayMessage = message;
        manager.gameUiInstance = ui;
        manager.MainScreenCanvas = main;
        manager.IntroScreenCanvas = intro;
        manager.LoadScreenPanel = load;

        GameObject input = new GameObject("Input");
        input.AddComponent<EventControl>();
        input.AddComponent<ControlInputKeyboard>();
        input.AddComponent<ControlInputTouch>();
        input.AddComponent<ControlInputJoy>();

        GameObject view = new GameObject("Main Camera") { tag = "MainCamera" };
        view.transform.position = new Vector3(0.0f, 1.0f, -10.0f);
        view.AddComponent<Camera>();
        CameraFollow follow = view.AddComponent<CameraFollow>();
        typeof(CameraFollow).GetField("target", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(follow, fighter1);
        Recorder = view.AddComponent<RecordVideo>();
        Recorder.enabled = false;

        GameObject body = new GameObject("SwipeBody");
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<MoveSwipe>();
    }

    /// <summary>
    /// A clip's events: the sound and the attack collider at the clip's height, dropped again
    /// before the fighter's ReactTime ends.
    /// </summary>
    static void Move(Animator anim, string clip, string enable, string sound)
    {
        anim.AddClipEvent(clip, 0.05f, sound);
        anim.AddClipEvent(clip, 0.05f, enable);
        anim.AddClipEvent(clip, 0.25f, "DisableCollider");
    }

    static MenuAnim Menu(GameObject item, float delayToHide)
    {
        MenuAnim menu = item.AddComponent<MenuAnim>();
        menu.TimeToShow = 0.25f;
        menu.TimeToHide = 0.25f;
        menu.DelayToHide = delayToHide;
        menu.EaseType = iTween.EaseType.easeOutBack;
        menu.OnShowEvent = new UnityEvent();
        menu.OnHideEvent = new UnityEvent();
        return menu;
    }

    static GameObject Ui(string name, GameObject parent)
    {
        GameObject item = new GameObject(name);
        item.AddComponent<RectTransform>();
        if (parent != null)
            item.transform.parent = parent.transform;
        return item;
    }

    static Text Label(string name, GameObject parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    static AudioSource Sound(string name)
    {
        return new GameObject("Sound " + name).AddComponent<AudioSource>();
    }
}
