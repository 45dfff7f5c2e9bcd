// The host's part, which Unity plays in the real game: sets the project's layer names, builds the three scenes in
// code from the scripts with their fields wired as the scenes have them, plays them from typed input and prints
// what the screen shows. Art and sound are blank placeholders named for what they are.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Setup();
        Application.LoadLevel("intro");
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Play(line));
    }

    /// <summary>Sets the project settings and registers the scenes under the names the scripts load.</summary>
    public static void Setup()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        LayerMask.names = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Enemy", "invulnerable", "enemyiddle" };
        Engine.scenes["intro"] = IntroScene;
        Engine.scenes["menu"] = MenuScene;
        Engine.scenes["Test"] = TestScene;
    }

    /// <summary>Plays one input line, `SECONDS [AXIS=VALUE]... [click]`, and tells what the screen shows after it.</summary>
    public static string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Contains("click")) Object.FindObjectOfType<MainMenu>()?.Play();
        foreach (string[] axis in words.Skip(1).Where(w => w.Contains('=')).Select(w => w.Split('=')))
            Input.axes[axis[0]] = float.Parse(axis[1]);
        Engine.Run(float.Parse(words.FirstOrDefault() ?? "0"));
        Input.axes.Clear();

        AudioSource music = SoundManager.Instance ? SoundManager.Instance.GetComponent<AudioSource>() : null;
        string screen = $"{Time.time:0.00}s {Application.loadedLevelName} music={music?.clip?.name ?? "none"} {music?.volume ?? 0f:0.00}";
        foreach (UILabel label in Object.FindObjectsOfType<UILabel>().Where(l => l.color.a > 0f))
            screen += " " + label.name + "=" + label.text.Replace("\r\n", " ");
        GUIManager gui = Object.FindObjectOfType<GUIManager>();
        Player hero = Object.FindObjectOfType<Player>();
        if (gui)
            screen += " hearts=" + gui.hearts.Count(h => h.activeSelf) + (hero ? $" hero={Where(hero)} life={hero.life}" : " hero=gone");
        foreach (EnemyBase enemy in Object.FindObjectsOfType<EnemyBase>())
            screen += " enemy=" + Where(enemy);
        return screen;
    }

    static string Where(Component c) => $"({c.transform.position.x:0.0},{c.transform.position.y:0.0})";

    static void IntroScene()
    {
        Intro intro = Make("intro").AddComponent<Intro>();
        intro.dedicace = Fade("dedicace", true, null);
        intro.dedicace.enabled = true;
        intro.citation = Fade("citation", false, null);
        intro.signature = Fade("signature", false, null);
        intro.rideau = Fade("rideau", false, null);
        intro.part = Make("particles").AddComponent<ParticleSystem>();
        intro.part.Play();

        GameObject cam = Make("camera");
        cam.AddComponent<Camera>();
        GlitchEffect glitch = cam.AddComponent<GlitchEffect>();
        glitch.intensity = 0.5f;
        glitch.Color = Color.cyan;
        typeof(DemoBehaviour).GetField("_duration", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cam.AddComponent<DemoBehaviour>(), 2f);
    }

    static void MenuScene()
    {
        Transform prefabs = Holder();
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.menuAppear = Fade("menu", true, null);
        menu.scoreLabel = Fade("best", false, null).GetComponent<UILabel>();
        menu.playButton = Sound(menu.gameObject, "click");
        menu.soundManager = SoundManagerPrefab(prefabs);
        menu.gameObject.AddComponent<ReplayIntro>();
    }

    static void TestScene()
    {
        Transform prefabs = Holder();
        GameManager game = Make("GameManager").AddComponent<GameManager>();
        Transform root = game.transform;
        game.soundManager = SoundManagerPrefab(prefabs);

        GameObject[] drops = { Item<PurseItem>("purse", prefabs), Item<ItemBoomerang>("boomerangItem", prefabs) };
        ParticleSystem death = Make("death", prefabs).AddComponent<ParticleSystem>();
        GameObject[] enemies = Enumerable.Range(0, 5).Select(difficulty =>
        {
            GameObject o = Make("enemy" + difficulty, prefabs);
            o.tag = "Enemy";
            o.layer = LayerMask.NameToLayer("Enemy");
            o.AddComponent<SpriteRenderer>();
            Collider(o, 0.4f, false);
            EnemyBase enemy = o.AddComponent<EnemyBase>();
            enemy.life = difficulty + 1;
            enemy.speed = 1f;
            enemy.FX = death;
            enemy.drops = drops;
            return o;
        }).ToArray();

        EnemyManager enemyManager = game.enemyManager = Make("EnemyManager", root).AddComponent<EnemyManager>();
        enemyManager.enemyPrefab = Vortex(prefabs, Vector3.zero, 0, enemies).gameObject;
        enemyManager.mapWidth = 5f;
        enemyManager.mapHeight = 3f;
        // Wave w of each act brings w + 2 vortices in a ring around the hero, alternating two difficulties.
        Wave[][] waves = Enumerable.Range(0, 5).Select(acte => Enumerable.Range(0, 3).Select(w =>
        {
            Wave wave = Make("acte" + (acte + 1) + "wave" + w, prefabs).AddComponent<Wave>();
            wave.spawn = Enumerable.Range(0, w + 2).Select(k => Vortex(wave.transform,
                new Vector3(4f * (float)Math.Cos(Math.PI * 2 * k / (w + 2)), 3f * (float)Math.Sin(Math.PI * 2 * k / (w + 2)), 0f),
                Math.Min(4, acte + k % 2), enemies)).ToArray();
            return wave;
        }).ToArray()).ToArray();
        enemyManager.acte1Wave = waves[0];
        enemyManager.acte2Wave = waves[1];
        enemyManager.acte3Wave = waves[2];
        enemyManager.acte4Wave = waves[3];
        enemyManager.acte5Wave = waves[4];

        game.scoreManager = Make("ScoreManager", root).AddComponent<ScoreManager>();

        GUIManager gui = game.guiManager = Make("GUIManager", root).AddComponent<GUIManager>();
        Transform ui = gui.transform;
        gui.cam = Make("uiCamera", ui).AddComponent<Camera>();
        gui.boomerangCount = Label("boomerangs", ui);
        gui.scoreLabel = Label("score", ui);
        gui.hearts = Enumerable.Range(1, 4).Select(i => Make("heart" + i, ui)).ToArray();
        gui.multiplicator = Label("combo", prefabs);
        gui.multiplicator.gameObject.AddComponent<Multiplicator>();
        TweenAlpha acteFade = Fade("acte", true, ui);
        acteFade.from = 1f;
        acteFade.to = 0f;
        gui.acteLabel = acteFade.GetComponent<UILabel>();
        gui.resumeSprite = Make("resume", ui).AddComponent<UI2DSprite>();
        gui.acteSprite = Enumerable.Range(1, 5).Select(i => Art("acte" + i)).ToArray();
        gui.drapes = Slide("drapes", ui, Vector3.zero, new Vector3(0f, 10f, 0f));
        gui.drapes.enabled = false;
        gui.endScore = Fade("end", false, ui).GetComponent<UILabel>();
        gui.tuto = new[] { Slide("tutoMove", ui, new Vector3(-3f, -8f, 0f), new Vector3(-3f, -4f, 0f)), Slide("tutoThrow", ui, new Vector3(3f, -8f, 0f), new Vector3(3f, -4f, 0f)) };
        foreach (TweenPosition tuto in gui.tuto) tuto.gameObject.SetActive(false);

        GameObject hero = Make("Player", root);
        hero.tag = "Hero";
        hero.AddComponent<Animator>();
        Sound(hero, "hurt");
        Collider(hero, 0.4f, false);
        Player player = game.player = hero.AddComponent<Player>();
        player.life = 4;
        player.speed = 3f;
        player.hand = Make("hand", hero.transform, 0.3f).transform;
        player.boomerangs = Make("boomerang", prefabs);
        player.boomerangs.AddComponent<BoomerangBase>().speed = 6f;
        Collider(player.boomerangs, 0.3f, true);

        GameObject fx = Make("EffectManager", root);
        fx.AddComponent<GlitchEffect>();
        EffectManager effects = game.effectManager = fx.AddComponent<EffectManager>();
        effects.flower = Make("flower", fx.transform).AddComponent<ParticleSystem>();
        effects.leaf = Make("leaf", fx.transform).AddComponent<ParticleSystem>();
        effects.snow = Make("snow", fx.transform).AddComponent<ParticleSystem>();
        effects.snow.gameObject.AddComponent<Renderer>();
        effects.snow.gameObject.AddComponent<SnowParticles>();
        foreach (ParticleSystem weather in new[] { effects.leaf, effects.snow })
        {
            weather.Play();
            weather.gameObject.SetActive(false);
        }
        effects.bgSprite = Enumerable.Range(1, 4).Select(i => Art("background" + i)).ToArray();
        effects.background = Make("background", fx.transform).AddComponent<SpriteRenderer>();
        effects.background.sprite = effects.bgSprite[0];
        effects.effectColor = new[] { Color.white, Color.green, Color.cyan, new Color(1f, 0f, 1f, 1f), new Color(1f, 0f, 0f, 1f) };
        effects.shakeCam = Make("camera", fx.transform).AddComponent<Camera>();
        effects.clouds = Make("clouds", fx.transform);
        effects.vortex = Make("vortex", fx.transform);
        effects.vortex.SetActive(false);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0f)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, 0f, 0f);
        o.transform.parent = parent;
        return o;
    }

    /// <summary>An inactive holder, so that only the copies of the prefabs under it run.</summary>
    static Transform Holder()
    {
        GameObject holder = Make("prefabs");
        holder.SetActive(false);
        return holder.transform;
    }

    static UILabel Label(string name, Transform parent)
    {
        UILabel label = Make(name, parent).AddComponent<UILabel>();
        label.text = name;
        return label;
    }

    /// <summary>A label that its alpha tween shows: transparent, the tween waiting for Play.</summary>
    static TweenAlpha Fade(string name, bool active, Transform parent)
    {
        UILabel label = Label(name, parent);
        label.color.a = 0f;
        TweenAlpha fade = label.gameObject.AddComponent<TweenAlpha>();
        fade.enabled = false;
        label.gameObject.SetActive(active);
        return fade;
    }

    static TweenPosition Slide(string name, Transform parent, Vector3 from, Vector3 to)
    {
        TweenPosition slide = Make(name, parent).AddComponent<TweenPosition>();
        slide.transform.position = slide.from = from;
        slide.to = to;
        return slide;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static AudioSource Sound(GameObject on, string clip)
    {
        AudioSource source = on.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    static void Collider(GameObject on, float radius, bool trigger)
    {
        Collider2D collider = on.AddComponent<Collider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
    }

    static GameObject SoundManagerPrefab(Transform prefabs)
    {
        GameObject o = Make("SoundManager", prefabs);
        o.tag = "SoundManager";
        o.AddComponent<AudioSource>();
        SoundManager songs = o.AddComponent<SoundManager>();
        songs.musics = Enumerable.Range(0, 6).Select(i => new AudioClip { name = i == 0 ? "menu" : "acte" + i }).ToArray();
        songs.gunShot = new AudioClip { name = "gunshot" };
        return o;
    }

    static GameObject Item<T>(string name, Transform prefabs) where T : Component
    {
        GameObject o = Make(name, prefabs);
        o.AddComponent<T>();
        Sound(o, name);
        Collider(o, 0.3f, true);
        Make("sprite", o.transform).AddComponent<SpriteRenderer>().sprite = Art(name);
        return o;
    }

    static Vortex Vortex(Transform parent, Vector3 at, int difficulty, GameObject[] enemies)
    {
        GameObject o = Make("vortex", parent);
        o.transform.position = at;
        o.AddComponent<Animator>();
        o.AddComponent<SpriteRenderer>().sprite = Art("vortex");
        Vortex vortex = o.AddComponent<Vortex>();
        vortex.enenemies = enemies;
        vortex.difficulty = difficulty;
        return vortex;
    }
}
