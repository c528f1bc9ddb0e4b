// The start: it does the engine's part for the scripts in src/. It builds the three scenes in code,
// with the objects that the scripts look up by name or take as settings, runs frames, and turns the
// commands typed on standard input into the messages that the game's buttons send.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Begin hooks Build into Application.buildLevel and starts the title scene; from then on each
/// input line goes through Command, and a scene change asked for by a script builds its objects
/// through Build at the end of that frame.
/// </summary>
public static class Host {
    /// <summary>
    /// Layer 10 is in neither ignore rule set up in Begin except the one from layer 8, so the hurt
    /// actor on layer 9 still lands on the ground while passing through enemies and shots on layer
    /// 0.
    /// </summary>
    const int GroundLayer = 10;

    /// <summary>
    /// The loop ends when ReadLine gives null at the end of input.
    /// </summary>
    public static void Main() {
        Begin();
        string line;
        while ((line = Console.ReadLine()) != null) {
            Command(line);
        }
    }

    /// <summary>Starts afresh on the title scene, with its Awake and Start run.</summary>
    public static void Begin() {
        // With the invariant culture, the "0.00" output in Show and the float parsing of wait use
        // a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The physics settings of the project: corpses (8) touch nothing, and the hurt or dead
        // actor (9) no enemy or shot (0); the ground has a layer of its own.
        for (int layer = 0; layer < 32; layer++) {
            // The loop also covers layer 8 itself, so two corpses ignore each other too.
            Physics2D.IgnoreLayerCollision(8, layer);
        }
        Physics2D.IgnoreLayerCollision(9, 0);
        // This must be set before the first frame, since LoadAskedLevel calls it to build the
        // scene.
        Application.buildLevel = Build;
        // Empties the object list and the set of touching pairs, so a second Begin does not keep
        // the objects of an earlier run.
        Engine.Clear();
        // LoadLevel only records the index. The first frame finds no objects and builds the title
        // scene at its end. The second frame runs Awake, Start and a first Update on the new
        // objects.
        Application.LoadLevel(0);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>`wait S` runs S seconds of frames, `show` prints the screen, and any other word is
    /// sent to every active object as a button would, then one frame runs.</summary>
    public static void Command(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return;
        }
        if (words[0] == "wait") {
            // The seconds are turned into whole frames of Engine.Step. For example, "wait 0.5"
            // gives 0.5 / 0.02 = 25 frames.
            int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.Step);
            for (int i = 0; i < frames; i++) {
                Engine.Frame();
            }
        } else if (words[0] == "show") {
            Show();
        } else {
            // The array is a snapshot, because a receiver that creates or copies objects adds to
            // Engine.objects, which would break a foreach over the live list. Objects made during
            // this loop do not get the message.
            foreach (GameObject obj in Engine.objects.ToArray()) {
                // Objects hidden by themselves or by a parent, such as the how-to sheets under an
                // inactive panel, do not receive the word.
                if (obj.activeInHierarchy) {
                    obj.SendMessage(words[0], SendMessageOptions.DontRequireReceiver);
                }
            }
            // One frame runs so that changes made by the receivers, such as a scene change or a
            // destroyed object, take effect before the next command.
            Engine.Frame();
        }
    }

    /// <summary>Prints each active object in the camera's view that is drawn: its place, its text
    /// and whether its image or sprite is on.</summary>
    static void Show() {
        Console.WriteLine("-- scene " + Application.loadedLevel + " --");
        Camera camera = Camera.main;
        foreach (GameObject obj in Engine.objects) {
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            Image image = obj.GetComponent<Image>();
            Text text = obj.GetComponent<Text>();
            // An object is skipped when it is inactive, when it lies outside the main camera's
            // half-size box, or when it has none of sprite, image or text. Templates at y 30
            // therefore never print.
            if (!obj.activeInHierarchy || !Engine.InView(camera, obj.transform.position) || sprite == null && image == null && text == null) {
                continue;
            }
            Vector3 at = obj.transform.position;
            Console.WriteLine(obj.name + " (" + at.x.ToString("0.00") + ", " + at.y.ToString("0.00") + ")"
                + (text != null ? " text \"" + text.text + "\"" : "")
                + (image != null ? " image " + (image.enabled ? "on" : "off") : "")
                + (sprite != null ? " sprite " + (sprite.enabled ? "on" : "off") : ""));
        }
    }

    /// <summary>
    /// Level 0 is the title and 1 is the game; any other index, such as 2, builds the result scene.
    /// </summary>
    static void Build(int level) {
        if (level == 0) {
            Title();
        } else if (level == 1) {
            Game();
        } else {
            Result();
        }
    }

    static void Title() {
        // The title camera carries CoverMainObject with speed -3, half of the -6 that the game
        // camera's MainObject gets.
        MainCamera().AddComponent<CoverMainObject>().speed = -3;
        Ground(false);
        Scenery(false);

        // The four sources sit on one object, so the manager's sounds can overlap on separate
        // channels.
        GameObject sound = Make("SoundManager", 0, 0);
        SoundManager manager = sound.AddComponent<SoundManager>();
        manager.efxSound = sound.AddComponent<AudioSource>();
        manager.efxSound2 = sound.AddComponent<AudioSource>();
        manager.efxSound3 = sound.AddComponent<AudioSource>();
        manager.musicSound = sound.AddComponent<AudioSource>();

        GameObject menu = Make("CoverEvent", 0, 0);
        CoverEvent cover = menu.AddComponent<CoverEvent>();
        cover.clipButton = Clip("button");
        // Icon positions are local to the menu object, so each icon moves and hides with it.
        cover.uiLogo = Icon("logo", 0, 1.5f, menu);
        cover.uiPlay = Icon("play", 0, -0.5f, menu);
        cover.uiGame = Icon("leaderboard", -2, -1.5f, menu);
        cover.uiFB = Icon("share", 0, -1.5f, menu);
        cover.uiInfo = Icon("info", 2, -1.5f, menu);
        cover.uiHowToClose = Icon("close", 5.5f, 3, menu);
        // The close button and the how-to panel start inactive. The next and prev buttons and the
        // five sheets are children of the panel, so they stay hidden until it is activated.
        cover.uiHowToClose.SetActive(false);
        cover.uiHowToBG = Icon("howto", 0, 0, menu);
        cover.uiHowToBG.SetActive(false);
        cover.uiHowToNext = Icon("next", 5, 0, cover.uiHowToBG);
        cover.uiHowToPrev = Icon("prev", -5, 0, cover.uiHowToBG);
        cover.uiHowToSheet1 = Icon("sheet1", 0, 0, cover.uiHowToBG);
        cover.uiHowToSheet2 = Icon("sheet2", 0, 0, cover.uiHowToBG);
        cover.uiHowToSheet3 = Icon("sheet3", 0, 0, cover.uiHowToBG);
        cover.uiHowToSheet4 = Icon("sheet4", 0, 0, cover.uiHowToBG);
        cover.uiHowToSheet5 = Icon("sheet5", 0, 0, cover.uiHowToBG);

        Actor(false);
    }

    static void Game() {
        MainCamera().AddComponent<MainObject>().speed = -6;
        Ground(true);

        // Enemy templates sit at y 30, well outside the 3.6 half-height of the view. They are
        // spaced 5 apart in x, so their 0.6 boxes never overlap one another and raise no enter
        // messages.
        Enemy idle = Template("enemy_idle", 100, true, false, "Enemy").AddComponent<Enemy>();
        idle.weaponType = 1;
        idle.timeAttack = 1;
        idle.clipHit = Clip("enemy_hit");
        JumpEnemy jump = Template("enemy_jump", 105, true, false, "Enemy").AddComponent<JumpEnemy>();
        jump.weaponType = 2;
        jump.timeAttack = 1.5f;
        jump.clipHit = Clip("enemy_hit");
        SlideEnemy slide = Template("enemy_slide", 110, true, false, "Enemy").AddComponent<SlideEnemy>();
        slide.speedX = 2;
        slide.weaponType = 2;
        slide.timeAttack = 1.2f;
        slide.clipHit = Clip("enemy_hit");
        FlyEnemy fly = Template("enemy_fly", 115, true, false, "Enemy").AddComponent<FlyEnemy>();
        // With gravity scale 0, Physics subtracts nothing from the velocity, so this template
        // keeps its height.
        fly.GetComponent<Rigidbody2D>().gravityScale = 0;
        fly.speed = 3;
        fly.weaponType = 1;
        fly.timeAttack = 1.5f;
        fly.clipHit = Clip("enemy_hit");
        // The rocket gets a trigger box but no body, and its drawn art is a child object rather
        // than the rocket itself.
        GameObject rocket = Make("rocket", 120, 30);
        rocket.tag = "Enemy";
        Box(rocket, 1, 0.4f, true);
        Rocket flight = rocket.AddComponent<Rocket>();
        flight.speed = 8;
        flight.clipStart = Clip("rocket");
        Art(Make("rocket_sprite", 0, 0, rocket)).gameObject.AddComponent<IPon>();

        // The three spawn markers stand at x 7, just past the right edge of the view at 6.4.
        Make("spawn1", 7, -2.2f);
        Make("spawn2", 7, 0);
        Make("spawn3", 7, 2);

        string[] items = { "item_knife", "item_star", "item_punch" };
        for (int id = 0; id < items.Length; id++) {
            // The items get ids 0, 1 and 2 and sit at x 130, 135 and 140. They are trigger boxes
            // with no body.
            Template(items[id], 130 + 5 * id, false, true, "Item").AddComponent<Item>().id = id;
        }
        Template("item_can", 145, true, false, "Item").AddComponent<Item>();
        Art(Make("enemy_die", 150, 30));

        GameObject enemyStar = Make("enemy_weapon_star", 155, 30);
        enemyStar.AddComponent<EnemyWeapon>().speed = 5;
        // Given a parent, Template places the blade at local (0, 0), so it moves with its star.
        Template("enemy_weapon_star_blade", 0, false, true, "EnemyWeapon", enemyStar).AddComponent<InnerWeapon>().isEnemy = true;
        Template("enemy_weapon_knife", 160, false, true, "EnemyWeapon").AddComponent<EnemyWeapon>().speed = 5;
        Template("weapon_knife", 165, false, true).AddComponent<Weapon>();
        GameObject star = Make("weapon_star", 170, 30);
        star.AddComponent<Weapon>();
        Template("weapon_star_blade", 0, false, true, "Untagged", star).AddComponent<InnerWeapon>();
        // This makes weapon_punch1 to weapon_punch3, at x 175, 180 and 185.
        for (int level = 1; level <= 3; level++) {
            Template("weapon_punch" + level, 170 + 5 * level, false, true).AddComponent<Weapon>();
        }

        Actor(true);
        // The hearts land at x -6.0, -5.4 and -4.8 and the stars at 3.8, 4.2 and 4.6. All three
        // item icons share x 5.8.
        for (int i = 1; i <= 3; i++) {
            Icon("heart" + i, -6.6f + 0.6f * i, 3.2f);
            Icon("ui_star" + i, 3.4f + 0.4f * i, 3.2f);
            Icon("ui_item" + i, 5.8f, 3.2f);
        }
        Make("ui_score", 0, 3.2f).AddComponent<Text>().text = "0";
        Scenery(true);
    }

    static void Result() {
        // The result scene still needs a main camera, for Camera.main in the frame and in Show.
        MainCamera();
        GameObject result = Make("ResultEvent", 0, 0);
        ResultEvent events = result.AddComponent<ResultEvent>();
        events.clipButton = Clip("button");
        events.uiScore = Make("score", 0, 0, result);
        events.uiScore.AddComponent<Text>();
    }

    static GameObject MainCamera() {
        // The MainCamera tag is what Camera.main looks for.
        GameObject camera = Make("Main Camera", 0, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>The origin markers and the floor templates: floor1 plain, floor2 and floor3 the
    /// special pieces, with pits. A piece is 16 long, its ground top at -2.72, and its LastFloor
    /// marks where the next one starts.</summary>
    static void Ground(bool isGame) {
        // The two markers are 16 apart, from -6.4 to 9.6, which is the length of one floor piece.
        Make("origin", -6.4f, -3.2f);
        Make("origin_last", 9.6f, -3.2f);
        // Floor templates sit at y -20, below the view, and 30 apart in x.
        Floor("floor1", -100, isGame, 0, 16);
        if (isGame) {
            // Ground spans come in pairs. Here 0–6 and 9–16 leave a pit from 6 to 9; for floor3,
            // 0–4, 6–10 and 12–16 leave pits at 4–6 and 10–12.
            Floor("floor2", -130, isGame, 0, 6, 9, 16);
            Floor("floor3", -160, isGame, 0, 4, 6, 10, 12, 16);
        }
    }

    /// <summary>
    /// The grounds are read as start and end pairs, so an odd count would index past the end of the
    /// array.
    /// </summary>
    static void Floor(string name, float x, bool isGame, params float[] grounds) {
        GameObject floor = Make(name, x, -20);
        floor.AddComponent<Floor>();
        for (int i = 0; i < grounds.Length; i += 2) {
            // Each span is centred on its midpoint with its own width. For 0–16 that gives a box
            // at x 8, 16 wide. The ground top lies 0.48 above the floor's y, so a piece placed at
            // -3.2 has its top at -2.72.
            GameObject ground = Make("ground", (grounds[i] + grounds[i + 1]) / 2, 0, floor);
            ground.layer = GroundLayer;
            Art(ground);
            // A solid box with no body is what Physics treats as ground to land on.
            Box(ground, grounds[i + 1] - grounds[i], 0.96f, false);
        }
        GameObject end = Make("floor_end", 16, 0, floor);
        Art(end);
        end.AddComponent<LastFloor>().isGame = isGame;
    }

    static void Scenery(bool isGame) {
        GameObject bushes = Make("bushes", 0, 0);
        bushes.AddComponent<Bushes>().isGame = isGame;
        Art(Make("bush 1", 0, -2.2f, bushes));
        GameObject mountains = Make("mountains", 0, 0);
        Mountain mountain = mountains.AddComponent<Mountain>();
        mountain.isGame = isGame;
        mountain.moutainFront = Art(Make("mountain_front", 3.34f, -1.21f, mountains)).gameObject;
        mountain.moutainBack = Art(Make("mountain_back", 23.34f, -1.21f, mountains)).gameObject;
    }

    static void Actor(bool isGame) {
        // The start height is -2.72 + 0.8 / 2 = -2.32, so the actor begins resting on the ground
        // top.
        GameObject obj = Make("actor", -3.5f, -2.32f);
        Art(obj);
        Box(obj, 0.8f, 0.8f, false);
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<Animator>();
        Actor actor = obj.AddComponent<Actor>();
        actor.isGame = isGame;
        actor.weaponLevel = 1;
        actor.clipJump = Clip("jump");
        actor.clipShield = Clip("shield");
        actor.clipHit = Clip("hit");
        actor.clipDie = Clip("die");
        actor.clipWeapon1 = Clip("throw");
        actor.clipWeapon2 = Clip("punch");
        actor.clipGetItem = Clip("item");
        actor.clipGetPowerUp = Clip("power_up");
        GameObject shield = Make("shield", 0, 0, obj);
        // The shield art starts hidden, and the shield is a child, so it follows the actor.
        Art(shield).enabled = false;
        shield.AddComponent<ActorShield>();
    }

    /// <summary>A template to be copied: it sits outside the view, drawn, with a box.</summary>
    static GameObject Template(string name, float x, bool body, bool trigger, string tag = "Untagged", GameObject parent = null) {
        // Without a parent the template goes to y 30, above the view. With one it sits at the
        // parent's own place.
        GameObject obj = Make(name, x, parent == null ? 30 : 0, parent);
        obj.tag = tag;
        Art(obj);
        Box(obj, 0.6f, 0.6f, trigger);
        if (body) {
            obj.AddComponent<Rigidbody2D>();
        }
        return obj;
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null) {
        GameObject obj = new GameObject(name);
        // The parent is set before localPosition, so x and y are taken relative to the parent.
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = new Vector3(x, y);
        return obj;
    }

    static GameObject Icon(string name, float x, float y, GameObject parent = null) {
        GameObject obj = Make(name, x, y, parent);
        obj.AddComponent<Image>();
        return obj;
    }

    /// <summary>Blank placeholder art.</summary>
    static SpriteRenderer Art(GameObject obj) {
        SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = obj.name };
        return renderer;
    }

    static void Box(GameObject obj, float width, float height, bool trigger) {
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    /// <summary>A blank placeholder sound.</summary>
    static AudioClip Clip(string name) {
        // Clips last 0.3 s, so AudioSource.isPlaying stays true for 15 frames of 0.02 s after
        // Play.
        return new AudioClip { name = name, length = 0.3f };
    }
}
