/*
 * Drives the game's scenes headlessly through Engine and Program, one test per feature, checking
 * object state after given amounts of play time. The constructor rebuilds shared state before each
 * test, so no scene, saved score or input carries over between tests. Load plays a level's first
 * frame after an optional tweak, Play advances time with the inputs written in its line, and Until
 * steps frames until a condition holds. Tests run one at a time because Engine, PlayerPrefs.path
 * and SoundManager.Instance are static and shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scenes example/ registers through the stand-in's frame loop, one game at a time.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one; deleting the
    /// prefs file (no error if it is absent) means no best score is kept unless a test sets one.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "arena-tests.prefs");
        File.Delete(PlayerPrefs.path);
        Program.Setup();
    }

    /// <summary>Loads a level and runs its first frame, the scene's fields changed as given before it runs.</summary>
    static void Load(string level, Action change = null)
    {
        // The builder is wrapped so the change runs right after the scene is built and before its
        // first frame; when change is null only the original builder runs.
        Action build = Engine.scenes[level];
        Engine.scenes[level] = () => { build(); change?.Invoke(); };
        Application.LoadLevel(level);
        // One 0.02 s frame makes the loaded objects start and take their first update.
        Play("0.02");
    }

    /// <summary>
    /// In these tests a line gives seconds to play, optionally followed by inputs such as click or
    /// Axis=value.
    /// </summary>
    static string Play(string line) => Program.Play(line);
    static T Find<T>() where T : Component => Object.FindObjectOfType<T>();
    static float Alpha(Component c) => c.GetComponent<UILabel>().color.a;
    static AudioSource Music() => SoundManager.Instance.GetComponent<AudioSource>();
    /// <summary>
    /// These are the prefab components the vortex spawns from, so edits here (speed, drops) reach
    /// every enemy spawned afterwards.
    /// </summary>
    static EnemyBase[] EnemyPrefabs() => Find<GameManager>().enemyManager.enemyPrefab.GetComponent<Vortex>().enenemies.Select(e => e.GetComponent<EnemyBase>()).ToArray();

    static void Until(Func<bool> done)
    {
        // At most 1000 frames of 0.02 s, that is 20 s of game time; the assert after the loop
        // turns a condition that never holds into a failure instead of a hang.
        for (int frame = 0; frame < 1000 && !done(); frame++) Engine.Run(0.02f);
        Assert.True(done());
    }

    [Fact]
    public void IntroFadesItsTextsInTurnThenLoadsTheMenu()
    {
        Load("intro");
        // After 3.1 s the glitch settles at half intensity in cyan, the particles stop, and the
        // dedication has begun fading while the quote and curtain show.
        Play("3.1");
        Intro intro = Find<Intro>();
        GlitchEffect glitch = Find<GlitchEffect>();
        Assert.Equal((0.5f, Color.cyan), (glitch.intensity, glitch.Color));
        Assert.False(intro.part.isPlaying);
        Assert.True(Alpha(intro.dedicace) < 1f && Alpha(intro.citation) > 0f && Alpha(intro.rideau) > 0f);
        // The signature appears within the next 8 s; 2.5 s later quote and signature fade, and one
        // more second loads the menu.
        Play("8");
        Assert.True(Alpha(intro.signature) > 0f);
        Play("2.5");
        Assert.True(Alpha(intro.citation) < 1f && Alpha(intro.signature) < 1f);
        Play("1");
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void MenuShowsTheKeptBestScoreAndPlayLoadsTheGame()
    {
        // Saved before the menu loads so its label reads 700, laid out over three lines with CRLF
        // breaks.
        PlayerPrefs.SetInt("Score", 700);
        Load("menu");
        Play("0.6");
        MainMenu menu = Find<MainMenu>();
        Assert.Equal("Meilleur Score\r\n \r\n700", menu.scoreLabel.text);
        Assert.True(Alpha(menu.scoreLabel) > 0f && Alpha(menu.menuAppear) > 0f);
        Assert.Equal(("menu", true), (Music().clip.name, Music().isPlaying));
        // The click starts the play button's animation; the level switches to Test within 0.2 s
        // while the music volume starts dropping.
        Play("0.1 click");
        Assert.True(menu.playButton.isPlaying);
        Play("0.2");
        Assert.Equal("Test", Application.loadedLevelName);
        Assert.True(Music().volume < 1f);
    }

    [Fact]
    public void IdleMenuReplaysTheIntroAndAnyAxisResetsTheCount()
    {
        Load("menu");
        Play("20");
        // The axis input restarts the idle count: 20.1 + 29.8 s would already be about 50 s, yet
        // the menu stays, and the intro loads only once roughly 30 s pass after the input.
        Play("0.1 BoomerangV=1");
        Play("29.8");
        Assert.Equal("menu", Application.loadedLevelName);
        Play("0.3");
        Assert.Equal("intro", Application.loadedLevelName);
    }

    [Fact]
    public void GameStartOpensTheDrapesStartsTheActMusicAndShowsTheTutorial()
    {
        Load("Test");
        Assert.True(SoundManager.Instance);
        GUIManager gui = Find<GUIManager>();
        Play("1.1");
        Assert.True(gui.drapes.transform.position.y > 0f && Find<EffectManager>().flower.isPlaying);
        Assert.Equal("acte1", Music().clip.name);
        Play("1.5");
        Assert.True(gui.tuto[1].gameObject.activeSelf);
        Play("6");
        Assert.True(gui.tuto[0].transform.position.y < -4f);
    }

    [Fact]
    public void AxesMoveTheHeroWhoKeepsFacingTheLastInput()
    {
        Load("Test");
        // One second of diagonal input moves the hero 3 units on each axis; the 0.5 s without
        // input adds nothing, while the animator keeps the last vertical value of -1.
        Play("1 Horizontal=1 Vertical=-1");
        Play("0.5");
        Player hero = Find<Player>();
        Assert.Equal(3f, hero.transform.position.x, 2);
        Assert.Equal(-3f, hero.transform.position.y, 2);
        Assert.Equal((object)(-1f), hero.GetComponent<Animator>().values["vertical"]);
    }

    [Fact]
    public void ABoomerangFliesHitsComesBackAndIsCaughtWithItsComboLabel()
    {
        Load("Test");
        Play("3");
        // One of the five boomerangs is thrown, so the count drops to 4; 0.6 s later a combo label
        // reading x1 sits exactly on the boomerang.
        Play("0.1 BoomerangH=1");
        GUIManager gui = Find<GUIManager>();
        Assert.Equal(" x 4", gui.boomerangCount.text);
        Play("0.6");
        UILabel combo = Find<Multiplicator>().GetComponent<UILabel>();
        Assert.Equal("x1", combo.text);
        Assert.Equal(Find<BoomerangBase>().transform.position, combo.transform.position);
        // Within 1.5 s it returns and is caught: the count is back to 5 and both boomerang and
        // label are gone.
        Play("1.5");
        Assert.Equal(" x 5", gui.boomerangCount.text);
        Assert.Null(Find<BoomerangBase>());
        Assert.Null(Find<Multiplicator>());
    }

    [Fact]
    public void ThrowsWaitAQuarterSecondAndStopAtZero()
    {
        // Starting with 3: holding the throw for 0.5 s yields 2 throws, a quarter second apart;
        // 0.4 s more throws the last one and then stops at zero.
        Load("Test", () => Find<Player>().NumberOfBoomerangs = 3);
        Play("0.5 BoomerangV=1");
        Assert.Equal(2, Object.FindObjectsOfType<BoomerangBase>().Length);
        Play("0.4 BoomerangV=1");
        Assert.Equal((3, 0), (Object.FindObjectsOfType<BoomerangBase>().Length, Find<Player>().NumberOfBoomerangs));
    }

    [Fact]
    public void VorticesOfTheFirstWaveBringTheirEnemyHalfSeenThenWhole()
    {
        Load("Test");
        // At 2.28 s exactly one vortex of the first wave is active; 0.8 s later its enemy is out
        // at half alpha, and 0.3 s after that fully opaque.
        Play("2.28");
        Wave wave = Find<Wave>();
        Assert.Equal(1, wave.spawn.Count(v => v.gameObject.activeSelf));
        Play("0.8");
        EnemyBase enemy = Find<EnemyBase>();
        Assert.Equal(("enemy0(Clone)", 0.5f), (enemy.name, enemy.GetComponent<SpriteRenderer>().color.a));
        Play("0.3");
        Assert.Equal(1f, enemy.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void WavesComeInOrderOneTwoThenRandomOnceEveryEnemyIsDead()
    {
        // Zero speed keeps spawned enemies from reaching the hero, so only the kills below end
        // each wave.
        Load("Test", () => EnemyPrefabs().ToList().ForEach(e => e.speed = 0f));
        string[] names = new string[4];
        for (int w = 0; w < 4; w++)
        {
            Play("3.5");
            Wave wave = Object.FindObjectsOfType<Wave>().Last();
            names[w] = wave.name;
            EnemyBase[] enemies = Object.FindObjectsOfType<EnemyBase>();
            Assert.Equal(wave.numberOfEnemy, enemies.Length);
            // Killing one enemy first checks that the kill is counted and that no new wave comes
            // while others live; later waves add Wave objects, so the count grows to w + 1.
            enemies[0].LoseLife(enemies[0].life);
            Play("0.1");
            Assert.Equal((1, w + 1), (wave.numberKill, Object.FindObjectsOfType<Wave>().Length));
            foreach (EnemyBase enemy in enemies.Skip(1)) enemy.LoseLife(enemy.life);
        }
        // The first three waves come in fixed order; the fourth is only checked to be one of act
        // one's waves.
        Assert.Equal(new[] { "acte1wave0(Clone)", "acte1wave1(Clone)", "acte1wave2(Clone)" }, names.Take(3));
        Assert.StartsWith("acte1wave", names[3]);
    }

    [Fact]
    public void EnemiesWalkToTheHeroAreInvulnerableAfterAHitAndHurtOnTouch()
    {
        Load("Test");
        Play("3.5");
        // The first wave holds one enemy with 2 lives and one with 1, which Single relies on.
        EnemyBase tough = Object.FindObjectsOfType<EnemyBase>().Single(e => e.life == 2);
        EnemyBase weak = Object.FindObjectsOfType<EnemyBase>().Single(e => e.life == 1);
        Assert.True(weak.transform.position.x < 4f);
        // A hit that leaves life moves the enemy to the invulnerable layer at half alpha; after
        // 0.52 s the layer, alpha and flag are restored.
        tough.LoseLife(1);
        Assert.Equal((LayerMask.NameToLayer("invulnerable"), 0.5f, true), (tough.gameObject.layer, tough.GetComponent<SpriteRenderer>().color.a, tough.invulnerable));
        Play("0.52");
        Assert.Equal((LayerMask.NameToLayer("Enemy"), 1f, false), (tough.gameObject.layer, tough.GetComponent<SpriteRenderer>().color.a, tough.invulnerable));
        // The killed enemy is removed on the next frame, leaving one death particle and exactly
        // one drop of either kind.
        weak.LoseLife(1);
        Play("0.02");
        Assert.False(weak);
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "death(Clone)");
        Assert.Equal(1, Object.FindObjectsOfType<PurseItem>().Length + Object.FindObjectsOfType<ItemBoomerang>().Length);

        Player hero = Find<Player>();
        Transform cam = Find<EffectManager>().shakeCam.transform;
        // Once the tough enemy touches the hero, the hero drops from 4 to 3 lives, that enemy is
        // gone a frame later, and the camera shakes for under 0.25 s.
        Until(() => hero.life < 4);
        Play("0.02");
        Assert.Equal((3, false), (hero.life, (bool)tough));
        Assert.NotEqual(Vector3.zero, cam.position);
        Play("0.25");
        Assert.Equal(Vector3.zero, cam.position);
    }

    [Fact]
    public void PickupsCountOnceHideAtOnceAndGoHalfASecondLater()
    {
        // The first prefab only drops a purse with a shrunken collider and the second only a
        // boomerang item, all standing still.
        Load("Test", () =>
        {
            EnemyBase[] enemies = EnemyPrefabs();
            GameObject[] drops = enemies[0].drops;
            drops[0].GetComponent<Collider2D>().radius = 0.1f;
            foreach (EnemyBase e in enemies) e.speed = 0f;
            enemies[0].drops = new[] { drops[0] };
            enemies[1].drops = new[] { drops[1] };
        });
        Play("3.5");
        EnemyBase[] enemies = Object.FindObjectsOfType<EnemyBase>();
        enemies[0].LoseLife(1);
        Player hero = Find<Player>();
        ScoreManager score = Find<ScoreManager>();
        // Set directly on Input, the axis stays held across frames until changed.
        Input.axes["Horizontal"] = 1f;
        // At pickup the purse hides its sprite and plays its sound at once.
        Until(() => score.score > 0);
        PurseItem purse = Find<PurseItem>();
        Assert.False(purse.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Assert.True(purse.GetComponent<AudioSource>().isPlaying);
        // Walking on and then back over the purse for 0.4 s still leaves 50 points, so it counts
        // once; 0.12 s more, about half a second after pickup, destroys it.
        Engine.Run(0.34f);
        Input.axes["Horizontal"] = -1f;
        Engine.Run(0.06f);
        Assert.Equal(50, score.score);
        Engine.Run(0.12f);
        Assert.False(purse);
        // Killing the second enemy drops a boomerang item, and catching it raises the count from 5
        // to 6.
        enemies[1].LoseLife(2);
        Until(() => hero.NumberOfBoomerangs == 6);
    }

    [Fact]
    public void FiveThousandPointsBringTheSecondAct()
    {
        // A score of 5000 set before the first frame switches to act 2 during it: label, sprites,
        // glitch, leaves instead of flowers; act music at full volume follows within 0.6 s, and
        // the label fades later.
        Load("Test", () => Find<ScoreManager>().score = 5000);
        GUIManager gui = Find<GUIManager>();
        EffectManager effects = Find<EffectManager>();
        GlitchEffect glitch = effects.GetComponent<GlitchEffect>();
        Assert.Equal("Acte 2", gui.acteLabel.text);
        Assert.Same(gui.acteSprite[1], gui.resumeSprite.sprite2D);
        Assert.Same(effects.bgSprite[1], effects.background.sprite);
        Assert.Equal((0.2f, effects.effectColor[1]), (glitch.intensity, glitch.Color));
        Assert.True(effects.leaf.gameObject.activeSelf && !effects.flower.gameObject.activeSelf);
        Play("0.6");
        Assert.Equal(("acte2", 1f, 1f), (Music().clip.name, Music().volume, Alpha(gui.acteLabel)));
        Play("3");
        Assert.True(Alpha(gui.acteLabel) < 1f);
    }

    [Fact]
    public void ActThresholdsFireOnceEach()
    {
        // A score just under 30000 starts past several thresholds; after a second the act field
        // reads 2 and snow falls at 50 per second.
        Load("Test", () => Find<ScoreManager>().score = 29999);
        Play("1");
        Assert.Equal((2, 50f), (Find<EnemyManager>().acte, Find<EffectManager>().snow.emissionRate));
    }

    [Fact]
    public void SnowDrawsOnTheForeground()
    {
        // At 15000 points the snow renders on the Foreground sorting layer.
        Load("Test", () => Find<ScoreManager>().score = 15000);
        Play("0.1");
        Assert.Equal("Foreground", Find<EffectManager>().snow.renderer.sortingLayerName);
    }

    [Fact]
    public void LastActShowsItsVortexAndAddsVorticesUntilTheHeroIsGone()
    {
        Load("Test", () =>
        {
            // 45000 points opens act 5: no clouds or snow, a stronger glitch and the act's own
            // vortex shown.
            Find<ScoreManager>().score = 45000;
            EnemyPrefabs().ToList().ForEach(e => e.speed = 0f);
        });
        EffectManager effects = Find<EffectManager>();
        Assert.Equal(("Acte 5", 0.8f), (Find<GUIManager>().acteLabel.text, effects.GetComponent<GlitchEffect>().intensity));
        Assert.True(!effects.clouds && !effects.snow.isPlaying && effects.vortex.activeSelf);
        // Vortices that are not wave children are the ones this act adds: one by 3.1 s, two by 7.1
        // s, and none after the hero is gone.
        Func<int> added = () => Object.FindObjectsOfType<Vortex>().Count(v => !v.waveSon);
        Play("3.1");
        Assert.Equal(1, added());
        Play("4");
        Assert.Equal(2, added());
        Find<Player>().LoseLife(4);
        Until(() => !Find<Player>());
        int left = added();
        Play("8");
        Assert.Equal(left, added());
    }

    [Fact]
    public void HudShowsBoomerangsScoreAndOneHeartPerLife()
    {
        // Two lives show the first two of the four hearts.
        Load("Test", () => Find<Player>().life = 2);
        GUIManager gui = Find<GUIManager>();
        Assert.Equal((" x 5", "0"), (gui.boomerangCount.text, gui.scoreLabel.text));
        Assert.Equal(new[] { true, true, false, false }, gui.hearts.Select(h => h.activeSelf));
    }

    [Theory]
    [InlineData(100, 300)]
    [InlineData(500, 500)]
    public void DeathEndsTheGameKeepsOnlyABetterScoreAndJumpReturnsToTheMenu(int best, int kept)
    {
        PlayerPrefs.SetInt("Score", best);
        Load("Test", () => { Find<ScoreManager>().score = 300; Find<Player>().life = 1; });
        Player hero = Find<Player>();
        GUIManager gui = Find<GUIManager>();
        // With one life the hero dies on the first touch; the animator's dead flag is set.
        Until(() => !hero.alive);
        Assert.Equal(true, hero.GetComponent<Animator>().values["dead"]);
        // About a second after death the music stops and one gunshot plays; a second later the
        // hero is destroyed, then the drapes close.
        Play("1.02");
        Assert.Equal((null, "gunshot"), (Music().clip, Music().oneShots.Single().name));
        Play("1");
        Assert.False(hero);
        Play("1.1");
        Assert.True(gui.drapes.transform.position.y < 10f);
        Play("2");
        // Two seconds more bring menu music and the final score, and the best score is saved by
        // then.
        Assert.Equal(("menu", "Score\r\n \r\n300"), (Music().clip.name, gui.endScore.text));
        Assert.Equal(kept, PlayerPrefs.GetInt("Score"));
        Assert.True(Alpha(gui.endScore) > 0f);
        // Jump from the end screen loads the menu.
        Play("0.1 Jump=1");
        Play("0.02");
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void OneSoundManagerPlaysFadesAndShoots()
    {
        Load("menu");
        SoundManager songs = SoundManager.Instance;
        // A second manager made from the menu's prefab is gone after one frame, leaving only the
        // first instance.
        Object.Instantiate(Find<MainMenu>().soundManager, Vector3.zero, Quaternion.identity);
        Play("0.02");
        Assert.Equal(new[] { songs }, Object.FindObjectsOfType<SoundManager>());
        songs.FadeOutMusic();
        Play("0.2");
        // Playing a song after a fade restores full volume within a second; a new fade reaches
        // zero within 3 s.
        songs.PlaySong(songs.musics[2]);
        Play("1");
        Assert.Equal(("acte2", 1f, true), (Music().clip.name, Music().volume, Music().isPlaying));
        songs.FadeOutMusic();
        Play("3");
        Assert.Equal(0f, Music().volume);
        // The gunshot clears the current clip and plays as a single one-shot.
        songs.PlayGunShot();
        Assert.Equal((null, songs.gunShot), (Music().clip, Music().oneShots.Single()));
    }
}
