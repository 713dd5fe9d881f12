// Unity's part: the scene as the editor would have it, built in code with every field that the
// scripts read set. Art is blank: a sprite is its colour and, where it takes taps or touches, a box.
// The camera shows x -50..50 and y -70..70 on a 500 x 700 pixel screen.
using UnityEngine;

public static class GameScene
{
    /// <summary>
    /// One frame at 60 frames a second; Tap, Wait and the example's key press all step the loop by
    /// this much.
    /// </summary>
    public const float Frame = 1 / 60f;

    // The scene made live, and its first frame run, as Unity does before it shows anything.
    public static void Load()
    {
        PlayerLoop.Load(Build);
        PlayerLoop.Step(Frame);
    }

    // A press at screen pixel (x, y) for one frame, the release the next.
    public static void Tap(float x, float y)
    {
        Input.Press(x, y);
        PlayerLoop.Step(Frame);
        Input.Release();
        PlayerLoop.Step(Frame);
    }

    /// <summary>
    /// Steps while i &lt; seconds / Frame, so 0.5 s runs 30 frames, 1 s runs 60, and zero or a
    /// negative time runs none.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < seconds / Frame; i++) PlayerLoop.Step(Frame);
    }

    static GameObject Obj(string name, Transform parent, float x, float y, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// A w by h box collider is added only when w is above zero, which lets the part take taps and
    /// trigger contacts; with w of 0 the raycast passes through it.
    /// </summary>
    static T Part<T>(string name, Transform parent, float x, float y, float z = 0, float w = 0, float h = 0) where T : Component, new()
    {
        GameObject g = Obj(name, parent, x, y, z);
        if (w > 0) g.AddComponent<Collider>().size = new Vector3(w, h, 0);
        return g.AddComponent<T>();
    }

    static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text)
    {
        tk2dTextMesh t = Part<tk2dTextMesh>(name, parent, x, y);
        t.text = text;
        return t;
    }

    /// <summary>
    /// A 20 by 10 box that, on release, sends message through SendMessage to every component of
    /// target.
    /// </summary>
    static tk2dSlicedSprite Button(string name, Transform parent, float x, float y, GameObject target, string message)
    {
        tk2dSlicedSprite s = Part<tk2dSlicedSprite>(name, parent, x, y, 0, 20, 10);
        tk2dButton b = s.gameObject.AddComponent<tk2dButton>();
        b.targetObject = target;
        b.messageName = message;
        return s;
    }

    /// <summary>
    /// asset keeps the prefab itself out of play; only copies made from it become live, each with a
    /// size by size box and a sprite.
    /// </summary>
    static GameObject Prefab(string name, float size)
    {
        GameObject g = new GameObject(name) { asset = true };
        g.AddComponent<Collider>().size = new Vector3(size, size, 0);
        g.AddComponent<tk2dSprite>();
        return g;
    }

    /// <summary>
    /// Runs while PlayerLoop.loading is true, so no object is live yet and no Awake or OnEnable
    /// fires; every field wired below is in place before any script wakes.
    /// </summary>
    static void Build()
    {
        // A half-height of 70 makes one pixel 0.2 units: 700 pixels span y -70..70 and 500 pixels
        // span x -50..50.
        Obj("Main Camera", null, 0, 0, -10).AddComponent<Camera>().orthographicSize = 70;
        GameObject control = Obj("E_BtControl", null, 0, 0);

        GameObject snail = Prefab("Snail", 6);
        snail.AddComponent<SnailCtrl>();
        GameObject locked = Prefab("Lock", 0.15f);
        locked.AddComponent<LockAndUnlock>();
        Text("Price", locked.transform, 0.12f, 0, "");
        GameObject unlocked = Prefab("UnLock", 0.15f);
        unlocked.AddComponent<LockAndUnlock>();
        Part<tk2dSprite>("Bird", unlocked.transform, 0, 0, -0.01f).gameObject.AddComponent<tk2dSpriteAnimator>();
        GameObject tittle = new GameObject("Tittle") { asset = true };
        Text("Name", tittle.transform, 0, 0, "SHOP");
        Text("Coins", tittle.transform, 0.3f, 0, "");
        // Resources.Load looks prefabs up by exactly these keys.
        Resources.prefabs["Lock"] = locked;
        Resources.prefabs["UnLock"] = unlocked;
        Resources.prefabs["Tittle"] = tittle;

        ColorCtrl colors = Obj("ColorCtrl", null, 0, 0).AddComponent<ColorCtrl>();
        // b1's 100 by 140 box covers the whole view at z 10, behind everything, so a tap that hits
        // nothing nearer lands on it.
        colors.b1 = Part<tk2dSprite>("b1", null, 0, 0, 10, 100, 140);
        colors.b2 = Part<tk2dSprite>("b2", null, 0, -60, 9);
        Obj("MakeSnail", null, 0, 0).AddComponent<MakeSnail>().SnailPrefab = snail.GetComponent<tk2dSprite>();
        MakeSnail2 sides = Obj("MakeSnail2", null, 0, 0).AddComponent<MakeSnail2>();
        sides.SnailPrefab = snail.GetComponent<tk2dSprite>();
        sides.Left = Obj("Left", null, 0, 0).transform;
        sides.Right = Obj("Right", null, 0, 0).transform;

        // At a turn at x 38 the bird's 8 by 8 box reaches x 42; OutY -80 is 10 units below the
        // view's bottom edge.
        tk2dSprite bird = Part<tk2dSprite>("Bird", null, 0, 0, -2, 8, 8);
        bird.gameObject.AddComponent<tk2dSpriteAnimator>();
        BirdCtrl flight = bird.gameObject.AddComponent<BirdCtrl>();
        flight.Gravity = 250;
        flight.WallX = 38;
        flight.OutY = -80;
        ParticleSystem ps = Obj("Ps", bird.transform, 0, 0).AddComponent<ParticleSystem>();
        tk2dSprite candy = Part<tk2dSprite>("Candy", null, 0, 0, -2, 12, 12);
        candy.gameObject.AddComponent<CandyCtrl>();

        SceneController scene = Obj("SceneController", null, 0, 0).AddComponent<SceneController>();
        scene.Candy = candy.transform;
        // BirdCtrl.GO sets the bird's velocity to this: rising at 80 against gravity 250, it
        // climbs 80²/(2·250) = 12.8 units over 0.32 s before falling.
        scene.Bird_Die_v = new Vector3(0, 80, 0);
        scene.ScoreText = Text("ScoreText", null, 0, 45, "00");
        // Alpha 0: the score text starts invisible.
        scene.ScoreText.color = new Color(1, 1, 1, 0);

        GameObject audio = Obj("SoundCtrl", null, 0, 0);
        audio.AddComponent<AudioSource>();
        SoundCtrl sound = audio.AddComponent<SoundCtrl>();
        // Each clip has only a name, which PlayOneShot prints.
        sound.Jump = new AudioClip { name = "jump" };
        sound.Button = new AudioClip { name = "button" };
        sound.Purchase = new AudioClip { name = "purchase" };
        sound.Error = new AudioClip { name = "error" };

        Transform dataField = Obj("DataField", null, 10, -10, -5).transform;
        StatisticData data = Obj("StatisticData", null, 0, 0).AddComponent<StatisticData>();
        // BestScore and PlayTimes sit at world (10, -10) and (10, -18), on the same rows as the
        // BEST and PLAYED labels at x -10.
        data.BestScore = Text("BestScore", dataField, 0, 0, "");
        data.PlayTimes = Text("PlayTimes", dataField, 0, -8, "");
        Transform allScore = Text("AllScore", null, -10, -10, "BEST").transform;
        Transform allBird = Text("AllBird", null, -10, -18, "PLAYED").transform;

        Transform func = Obj("FuncLayer", null, 0, 0, -5).transform;
        // Shop's centre (-15, -35) is screen pixel (175, 175) and Sound's is (325, 175); at z -5
        // both win a raycast over b1.
        tk2dSlicedSprite shop = Button("Shop", func, -15, -35, control, "Shop_Click");
        tk2dSlicedSprite soundButton = Button("Sound", func, 15, -35, control, "Sound_Click");
        tk2dSprite gt = Part<tk2dSprite>("GT", func, 0, 35);
        tk2dSprite ot = Part<tk2dSprite>("OT", func, 0, 20);
        // Pause sits outside FuncLayer, at pixel (60, 610), and starts inactive.
        tk2dSlicedSprite pause = Button("Pause", null, -38, 52, control, "Pause_Click");
        pause.transform.localPosition.z = -5;
        pause.gameObject.SetActive(false);

        GameObject end = Obj("EndLayer", null, 0, 0, -6);
        EndLayerCtrl endCtrl = end.AddComponent<EndLayerCtrl>();
        tk2dSlicedSprite eScore = Part<tk2dSlicedSprite>("E_Score", end.transform, 0, 25);
        tk2dSlicedSprite share = Button("Share", end.transform, -15, -45, control, "Share_Click");
        tk2dSlicedSprite replay = Button("Replay", end.transform, 15, -45, control, "Replay_Click");
        foreach (tk2dSlicedSprite s in new[] { eScore, share, replay })
        {
            s.color = new Color(1, 1, 1, 0);
            s.gameObject.SetActive(false);
        }
        // With these colliders off, Raycast skips Share and Replay even once they are shown, until
        // something enables them.
        share.collider.enabled = replay.collider.enabled = false;
        endCtrl.Score = eScore.transform;
        endCtrl.Share = share.transform;
        endCtrl.Replay = replay.transform;
        endCtrl.ScorePic = eScore;
        endCtrl.SharePic = share;
        endCtrl.ReplayPic = replay;
        endCtrl.DataField = dataField;
        // BirdCtrl turns this on once the dead bird falls below OutY.
        end.SetActive(false);

        // The shop's parts are laid out in small local units; the scale spreads them over the screen.
        GameObject scroll = Obj("ScrollArea", null, -145, 60, -8);
        // With scale 50, Root at local (0, 0.6) lands at world (-145, 90), and Back at local (1.2,
        // -2.3) lands at (-85, -55) with a 15 by 7.5 box, both outside the x -50..50 view at this
        // position.
        scroll.transform.localScale = new Vector3(50, 50, 50);
        GameObject content = Obj("Content", scroll.transform, 0, 0, -0.1f);
        content.AddComponent<ContentCtrl>().RootScroll = Obj("Root", scroll.transform, 0, 0.6f).transform;
        Part<tk2dSlicedSprite>("Back", scroll.transform, 1.2f, -2.3f, -0.2f, 0.3f, 0.15f).gameObject.AddComponent<BackCtrl>();
        scroll.SetActive(false);

        // The Shop, Sound, Pause, Share and Replay buttons all send their messages to this object,
        // so this component receives them.
        E_BtControl bt = control.AddComponent<E_BtControl>();
        bt.EndLayer = end.transform;
        bt.FuncLayer = func;
        bt.ShopPic = shop;
        bt.SoundPic = soundButton;
        bt.Shop = shop.transform;
        bt.Sound = soundButton.transform;
        bt.GT = gt;
        bt.OT = ot;
        bt.Score = scene.ScoreText;
        bt.Bird = bird.transform;
        bt.E_Score = eScore.transform;
        bt.Share = share.transform;
        bt.Replay = replay.transform;
        bt.ReplayPic = replay;
        bt.ScorePic = eScore;
        bt.SharePic = share;
        bt.DataField = dataField;
        bt.ScrollArea = scroll.transform;
        bt.AllScore = allScore;
        bt.AllBird = allBird;
        bt.Content = content.transform;

        ClickBackCtrl click = Obj("ClickBackCtrl", null, 0, 0).AddComponent<ClickBackCtrl>();
        click.shop = shop.transform;
        click.sound = soundButton.transform;
        click.pauseBtn = pause.transform;
        click.shop_pic = shop;
        click.sound_pic = soundButton;
        click.game_tittle = gt;
        click.oper_tittle = ot;
        click.FuncLayer = func;
        click.DataFiled = dataField;
        // Ps is the particle system under the bird.
        click.Ps = ps;
    }
}
