// The host: the part of the Unity engine that starts the game. It builds the scenes that Unity's
// scene files would hold, runs the frames of the stand-in in stubs/UnityEngine, takes typed
// commands and prints the state. Art and sound are blank placeholders.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Runs the scene named by the first argument, "menu" if there is none. Each input line is then
    /// one command, and its output is printed. The loop stops when the input ends or when
    /// Engine.quit becomes true.
    /// </summary>
    public static void Main(string[] args)
    {
        // Float formatting in Show and Format uses the current culture, so the culture is set to
        // invariant to keep a dot as the decimal mark on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Length > 0 ? args[0] : "menu");
        string line;
        while (!Engine.quit && (line = System.Console.ReadLine()) != null)
            System.Console.Write(Run(line));
    }

    // A fresh run of the game in the named scene.
    public static void Start(string scene)
    {
        // Reset clears the scene, the input, the trigger pairs and the clock. GameManager.GM and
        // dataHub.Winner are static game state that Reset does not touch, so they are cleared here
        // as well.
        Engine.Reset();
        GameManager.GM = null;
        dataHub.Winner = 0;
        // Engine.Load calls Engine.build, so the builder must be set before the first Load. Later
        // scene changes made through SceneManager.LoadScene also go through it at the end of a
        // frame.
        Engine.build = Build;
        Engine.Load(scene);
    }

    /// <summary>
    /// Carries out one command. It returns the text to print, which is empty except for "show" and
    /// unknown commands.
    /// </summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so "  show  hen" gives two words. A blank line gives none,
        // and FirstOrDefault then returns null, which does nothing.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "press":
                // Engine.Frame clears the pressed set at the end of every frame, so a press lasts
                // for one frame only. "press LightAttack1" followed by "frames 5" is seen in the
                // first of the five frames only.
                Engine.pressed.UnionWith(words.Skip(1));
                break;
            case "axis":
                // Axis values are not cleared each frame, unlike presses. They stay until they are
                // overwritten or the scene is restarted.
                Engine.axes[words[1]] = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "click":
                // The method name is sent to every live object and then to each of its enabled
                // components that has a parameterless method of that name. Objects without such a
                // method ignore it.
                foreach (GameObject g in Engine.Live())
                    Engine.Message(g, words[1]);
                break;
            case "frames":
                // The loop also ends early once a frame sets Engine.quit, so "frames 100" may run
                // fewer than 100 frames.
                for (int i = 0; i < int.Parse(words[1]) && !Engine.quit; i++)
                    Engine.Frame();
                break;
            case "show":
                // With no filter the text is "", which every name contains, so every live object
                // is listed.
                return Show(words.Length > 1 ? words[1] : "");
            default:
                return "commands: press NAME..., axis NAME VALUE, click METHOD, frames N, show [TEXT]\n";
        }
        return "";
    }

    /// <summary>
    /// Prints a header, then one line per live object whose name contains the text. Under each
    /// object comes one line per component, listing its public instance fields and properties with
    /// their current values.
    /// </summary>
    static string Show(string text)
    {
        var s = new StringBuilder(string.Format("frame {0} time {1:F2} scene {2}\n", Engine.frame, Time.time, Engine.scene));
        foreach (GameObject g in Engine.Live().Where(g => g.name.Contains(text)))
        {
            Transform t = g.transform;
            s.AppendFormat("{0} [{1}] pos {2} angle {3:F1} scale {4}\n", g.name, g.tag, t.position, t.eulerAngles.z, t.localScale);
            // The GameObject constructor always puts the Transform first, and its state is already
            // printed on the object line, so it is skipped.
            foreach (Component c in g.components.Skip(1))
            {
                s.Append("  " + c.GetType().Name);
                // Members declared on Component and Object, such as name, gameObject and
                // transform, are left out. Members declared on Behaviour, such as enabled, still
                // appear.
                foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
                    if (m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(Object))
                        if (m is FieldInfo || m is PropertyInfo)
                            s.Append(" " + m.Name + "=" + Format(m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c)));
                s.Append("\n");
            }
        }
        return s.ToString();
    }

    /// <summary>
    /// Formats recursively. A string is excluded from the collection case because a string is
    /// itself IEnumerable of its characters. For example, new float[] { 1.5f, 0.333f } prints as
    /// "[1.5, 0.33]", because "0.##" keeps at most two decimals.
    /// </summary>
    static string Format(object value)
    {
        if (value is IEnumerable list && !(value is string))
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : value is float f ? f.ToString("0.##") : value.ToString();
    }

    /// <summary>
    /// Chooses the builder by scene name. "cockfight" has nine characters, so in "cockfight4"
    /// scene[9] is '4' and the arena gets 4 fighters, while plain "cockfight" gets 2. Any other
    /// name throws, including one requested by a scene change during a frame.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "menu")
            Menu();
        else if (scene == "cockfight" || scene == "cockfight3" || scene == "cockfight4")
            Arena(scene == "cockfight" ? 2 : scene[9] - '0');
        else if (scene == "credits")
            Make("credits").AddComponent<Text>().text = "CREDITS";
        else if (scene == "benchmark03" || scene == "benchmark03-textmesh")
            Benchmark(scene.EndsWith("textmesh"));
        else
            throw new System.ArgumentException("no scene named " + scene);
    }

    /// <summary>
    /// The constructor adds the object to Engine.objects. The parent is set before localPosition,
    /// so the position is taken relative to that parent.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = position;
        return g;
    }

    // A prefab is an object kept out of the running scene, for Instantiate to copy.
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        // Removing the object from Engine.objects takes it out of Live, so Find, Frame and Show do
        // not see it. Components added to it are still sent Awake, because Wake checks only
        // activeInHierarchy. Its children are separate entries in Engine.objects and have to be
        // removed on their own, as with "congratulations" below.
        GameObject g = Make(name, default, null, tag);
        Engine.objects.Remove(g);
        return g;
    }

    /// <summary>
    /// Marking the collider as a trigger is what lets Physics2D.Step pair it with other colliders.
    /// A box of width by height is set even when T is the plain Collider2D.
    /// </summary>
    static void Trigger<T>(GameObject g, float width, float height) where T : Collider2D, new()
    {
        T c = g.AddComponent<T>();
        c.size = new Vector2(width, height);
        c.isTrigger = true;
    }

    /// <summary>
    /// Clip names are numbered from 1. For example, Clips("round", 5, 1) gives round1 to round5,
    /// each lasting 1 second.
    /// </summary>
    static AudioClip[] Clips(string name, int count, float length = 0.5f)
    {
        return Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i, length = length }).ToArray();
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name, texture = new Texture2D { name = name } };
    }

    /// <summary>
    /// The looping music source is added before GameManager, so it already exists when GameManager
    /// is awoken by AddComponent. The "sound" prefab is not in the scene and is handed to
    /// GameManager as AudioControllerObject.
    /// </summary>
    static void Manager()
    {
        GameObject g = Make("GameManager");
        AudioSource music = g.AddComponent<AudioSource>();
        music.clip = Clips("music", 1, 120)[0];
        music.loop = true;
        GameObject sound = Prefab("sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<AudioSourceController>();
        g.AddComponent<GameManager>().AudioControllerObject = sound;
    }

    static void Menu()
    {
        Manager();
        PixelateSpriteShader pixelate = Make("Main Camera", new Vector3(0, 0, -10)).AddComponent<PixelateSpriteShader>();
        pixelate.material = new Material { name = "pixelate sprite" };
        pixelate.targetResolution = new Vector4(320, 180, 0, 0);
        MeshRenderer background = Make("background").AddComponent<MeshRenderer>();
        background.sharedMaterial = new Material { name = "background", color = new Color(1, 1, 1, 0) };
        background.gameObject.AddComponent<MainMenuBackgroundControl>().rotateSpeed = 10;
        MisterCockControl title = Make("mister cock", new Vector3(-12, 0, 0)).AddComponent<MisterCockControl>();
        title.endPosition = new Vector3(-4, 0, 0);
        title.velocity = 2;
        Make("rotator").AddComponent<Rotator>();
        Make("menu control").AddComponent<MainMenuControl>();
        // Each button starts at x = 12 with zero scale and is given an end position at x = 4 on
        // its own row, at y = 2 - i. For example, "credits" (i = 3) starts at (12, -1) and ends at
        // (4, -1), and its child text reads "CREDITS".
        string[] buttons = { "2 players", "3 players", "4 players", "credits", "quit" };
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject b = Make(buttons[i] + " button", new Vector3(12, 2 - i, 0));
            b.transform.localScale = Vector3.zero;
            MenuButtonAnimationControl m = b.AddComponent<MenuButtonAnimationControl>();
            m.endPosition = new Vector3(4, 2 - i, 0);
            m.velocity = 3;
            Make(buttons[i] + " text", default, b.transform).AddComponent<Text>().text = buttons[i].ToUpper();
        }
    }

    static void Arena(int fighters)
    {
        Manager();
        GameObject camera = Make("PixelCamera2D", new Vector3(0, 0, -10));
        camera.AddComponent<CameraFXController>();
        PixelateShader pixelate = camera.AddComponent<PixelateShader>();
        pixelate.material = new Material { name = "pixelate" };
        pixelate.targetResolution = new Vector4(320, 180, 0, 0);

        // The panel: countdown, and a health bar and three win markers for each fighter.
        healthManager panel = Make("player health").AddComponent<healthManager>();
        Make("countdown", default, panel.transform).AddComponent<Text>().fontSize = 60;
        // The panel arrays always hold 4 slots. With 2 fighters, slots 2 and 3 of health and
        // victories stay null.
        panel.hps = new float[4];
        panel.wincount = new int[4];
        panel.health = new Image[4];
        panel.victories = new GameObject[4];
        for (int i = 0; i < fighters; i++)
        {
            // Bars sit 4 units apart at y = 5, at x = -6, -2, 2 and 6. Each fighter's three hidden
            // win markers are spaced 0.5 apart under a holder at y = 4.5.
            panel.health[i] = Make("health" + (i + 1), new Vector3(-6 + 4 * i, 5, 0), panel.transform).AddComponent<Image>();
            panel.victories[i] = Make("wins" + (i + 1), new Vector3(-6 + 4 * i, 4.5f, 0), panel.transform);
            for (int j = 0; j < 3; j++)
                Make("win" + (i + 1) + "." + (j + 1), new Vector3(j * 0.5f, 0, 0), panel.victories[i].transform).AddComponent<Image>().enabled = false;
        }
        panel.audioRoundAnnouncements = Clips("round", 5, 1);
        panel.audioCounting = Clips("count", 3);
        GameObject win = Prefab("win screen");
        win.AddComponent<winscreenController>().audioWinAnnouncement = Clips("winner", 1, 2)[0];
        // Make puts this child into Engine.objects, so it is removed there to keep it out of the
        // running scene. It stays a child of the prefab, so a copy of the win screen brings its
        // own copy of it.
        GameObject words = Make("congratulations", default, win.transform);
        words.AddComponent<Text>();
        Engine.objects.Remove(words);
        panel.gameOverObject = win;
        Text fight = Make("fight").AddComponent<Text>();
        fight.text = "FIGHT!";
        fight.fontSize = 80;

        GameObject splat = BloodSplat();
        // Every player gets the same two arrays, with entry k for player k + 1, so player 3 starts
        // at (0, 2) facing 180 degrees.
        Vector3[] starting = { new Vector3(-2, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 2, 0), new Vector3(0, -2, 0) };
        float[] angles = { 270, 90, 180, 0 };
        for (int i = 1; i <= fighters; i++)
        {
            // Input names carry the player number, for example "Horizontal2" and "LightAttack2"
            // for player 2. These are the names the axis and press commands set.
            GameObject g = Make("player" + i, default, null, "Player");
            g.AddComponent<Rigidbody2D>();
            g.AddComponent<Animator>();
            Trigger<PolygonCollider2D>(g, 1, 1);
            playerController p = g.AddComponent<playerController>();
            p.player = i;
            p.movespeed = 3;
            p.deadzone = 0.2f;
            p.protectiontime = 0.3f;
            p.invincibletime = 1;
            p.horizontal1 = "Horizontal" + i;
            p.vertical1 = "Vertical" + i;
            p.dashl1 = "DashLeft" + i;
            p.dashr1 = "DashRight" + i;
            p.weakAttack = "LightAttack" + i;
            p.heavyAttack = "HeavyAttack" + i;
            p.starting = starting;
            p.startangle = angles;
            p.bloodSplash = splat;
            p.audioHPHit = Clips("heavy hit", 2);
            p.audioLPHit = Clips("light hit", 2);
            p.audioDamaged = Clips("damaged", 2);
            p.audioDead = Clips("dead", 1, 1);
            p.audioDodge = Clips("dodge", 1);
            p.audioAttack = Clips("attack", 2);
        }

        // A row of neighbouring spikes along the top, facing down into the arena; their sprites
        // are the slices of one texture, each bloodier than the last.
        Texture2D sheet = new Texture2D { name = "spikes" };
        // Resources.LoadAll reads from Engine.assets under this path. The ten sprites share one
        // texture, and each spike starts on slice 0.
        Engine.assets["Sprites/spikes"] = Enumerable.Range(0, 10).Select(i => new Sprite { name = "spikes_" + i, texture = sheet }).ToArray();
        for (int i = 0; i < 5; i++)
        {
            // The spikes run from x = -1.8 to 1.8 in steps of 0.9. Their triggers are 1 wide, so
            // neighbours overlap: the centres are 0.9 apart, and 1.8 is less than 2. Step
            // therefore reports each neighbouring pair as touching.
            GameObject g = Make("spikes" + (i + 1), new Vector3(-1.8f + 0.9f * i, 4.5f, 0), null, "Spikes");
            // At 180 degrees, Transform.up is (-sin 180, cos 180), which is (0, -1), so the spike
            // faces down.
            g.transform.eulerAngles = new Vector3(0, 0, 180);
            g.AddComponent<SpriteRenderer>().sprite = (Sprite)Engine.assets["Sprites/spikes"][0];
            Trigger<Collider2D>(g, 1, 0.5f);
            g.AddComponent<SpikeControl>();
        }

        // Three walls on each side facing in, with the saws' end beyond them.
        for (int i = 0; i < 6; i++)
            Make("wall" + (i + 1), new Vector3(i < 3 ? -6 : 6, 3 - 3 * (i % 3), 0), null, "wall").transform.eulerAngles = new Vector3(0, 0, i < 3 ? 270 : 90);
        // These 2 by 12 boxes at x = ±8 cover x from 7 to 9 on each side and y from -6 to 6,
        // outside the walls at x = ±6.
        Trigger<Collider2D>(Make("sawdestroy left", new Vector3(-8, 0, 0), null, "sawdestroy"), 2, 12);
        Trigger<Collider2D>(Make("sawdestroy right", new Vector3(8, 0, 0), null, "sawdestroy"), 2, 12);
        GameObject saw = Prefab("saw", "hazard");
        saw.AddComponent<SpriteRenderer>();
        Trigger<Collider2D>(saw, 1, 1);
        SawBehaviour sawBehaviour = saw.AddComponent<SawBehaviour>();
        // The saw prefab carries three sprites: clean, bloody and bloodier.
        sawBehaviour.saw = new[] { Art("saw"), Art("saw bloody"), Art("saw bloodier") };
        sawBehaviour.rotateSpeed = 10;
        Make("saw spawner").AddComponent<sawspaen>().saw = saw;

        // A 3 by 1 trigger tagged "gap" at the bottom centre of the arena.
        Trigger<Collider2D>(Make("gap", new Vector3(0, -4.5f, 0), null, "gap"), 3, 1);

        GameObject straw = Prefab("straw");
        straw.AddComponent<SpriteRenderer>().sprite = Art("straw");
        propSpawn props = Make("prop spawn").AddComponent<propSpawn>();
        props.props = new[] { straw };
        // props and count are parallel arrays, so this entry asks for 6 of the straw prefab.
        props.count = new[] { 6 };
    }

    /// <summary>
    /// Builds four prefabs and returns only the splat. The decal, the splash and the feathers are
    /// reached through the splat controller's fields. Both animators send "Kill" once, when the
    /// elapsed time times speed reaches their length: 0.3 seconds for the splat and 0.5 seconds for
    /// the splash.
    /// </summary>
    static GameObject BloodSplat()
    {
        GameObject decal = Prefab("blood decal");
        decal.AddComponent<SpriteRenderer>().sprite = Art("blood decal");
        decal.AddComponent<BloodDecalController>();
        GameObject splash = Prefab("blood splash");
        Animator a = splash.AddComponent<Animator>();
        a.length = 0.5f;
        a.endEvent = "Kill";
        splash.AddComponent<BloodSplashFXOnlyController>();
        GameObject feathers = Prefab("feathers");
        feathers.AddComponent<ParticleSystem>().duration = 1;
        feathers.AddComponent<ParticleSystemRenderer>().sharedMaterial = new Material { name = "feather" };
        feathers.AddComponent<FeatherController>().randomTexture = new[] { new Texture2D { name = "feather1" }, new Texture2D { name = "feather2" } };
        GameObject splat = Prefab("blood splat");
        a = splat.AddComponent<Animator>();
        a.length = 0.3f;
        a.endEvent = "Kill";
        BloodSplatController b = splat.AddComponent<BloodSplatController>();
        b.blooddecal = decal;
        b.bloodsplashfx = splash;
        b.featherparticles = feathers;
        return splat;
    }

    static void Benchmark(bool textMesh)
    {
        Benchmark03 b = Make("benchmark").AddComponent<Benchmark03>();
        if (textMesh)
        {
            // Only the textmesh variant sets SpawnType and a font. The plain benchmark keeps the
            // component's own defaults.
            b.SpawnType = 1;
            b.TheFont = new Font { name = "font", material = new Material { name = "font" } };
        }
    }
}
