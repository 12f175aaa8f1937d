/*
 * Drives the game end to end through its public entry points. Host.Start loads a named scene,
 * Host.Run feeds text commands ("frames n", "press", "axis", "click"), and Engine.Frame advances
 * single frames. The tests then read the objects the engine holds, through GameObject.Find,
 * Engine.objects and Engine.Live, and each one loads its own scene before touching anything. The
 * private helpers all look objects up by their scene names, so a renamed object breaks every test
 * that uses it.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, through the host's scenes, commands and frames.
public class JobTests
{
    /// <summary>
    /// Each line is one host command, run in the order given, so a "press" or "axis" takes effect
    /// in the "frames" that follow it.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Host.Run(line);
    }

    /// <summary>
    /// The condition is checked before each frame, so nothing runs if it already holds. After 1000
    /// frames the loop stops without failing, and the asserts that follow report the problem
    /// instead.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
            Engine.Frame();
    }

    /// <summary>
    /// One frame is run after loading, so the fighters and panel already exist when a test reads or
    /// changes them.
    /// </summary>
    static void Arena(string scene = "cockfight")
    {
        Host.Start(scene);
        Run("frames 1");
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Player n must exist in the current scene, for example 1 to 2 in cockfight and 1 to 4 in
    /// cockfight4. Otherwise Find gives null and GetComponent fails.
    /// </summary>
    static playerController Player(int n) => Find("player" + n).GetComponent<playerController>();
    /// <summary>
    /// The healthManager on "player health" holds the per-fighter hps and health bars, wincount,
    /// shortpause and gameOver that the round tests read.
    /// </summary>
    static healthManager Panel => Find("player health").GetComponent<healthManager>();
    static Vector2 Velocity(int n) => Player(n).GetComponent<Rigidbody2D>().velocity;
    /// <summary>
    /// Each sound is looked for as a spawned "sound(Clone)" object whose AudioSource has this clip
    /// and is still playing. Clips that come in numbered variants are checked with either name.
    /// </summary>
    static bool Playing(string clip) => Engine.Live().Any(g => g.name == "sound(Clone)" && g.GetComponent<AudioSource>().clip.name == clip && g.GetComponent<AudioSource>().isPlaying);
    /// <summary>
    /// Matches exact names, so spawned copies must be counted by their "(Clone)" name.
    /// </summary>
    static int Count(string name) => Engine.Live().Count(g => g.name == name);

    static void HitBySpikes(int n)
    {
        // The point (0.45, 4) is where the spike tests expect contact. One frame is run so the
        // contact is handled before the caller checks anything.
        Player(n).transform.position = new Vector3(0.45f, 4, 0);
        Run("frames 1");
    }

    [Fact]
    public void MenuAnimatesIn()
    {
        // After 60 frames each element must be part way through its animation. Bounds such as 4.01
        // rather than 4 fail if the value sits exactly at 4.
        Host.Start("menu");
        Run("frames 60");
        Transform background = Find("background").transform;
        Assert.True(background.eulerAngles.z > 5);
        Assert.InRange(background.GetComponent<MeshRenderer>().material.color.a, 0.2f, 0.9f);
        Transform button = Find("quit button").transform;
        Assert.InRange(button.position.x, 4.01f, 6);
        Assert.InRange(button.localScale.x, 0.5f, 0.99f);
        Transform title = Find("mister cock").transform;
        Assert.InRange(title.position.x, -6, -4.01f);
        Assert.True(title.localScale.x > 1.2f);
        Assert.True(Find("rotator").transform.eulerAngles.z > 5);
    }

    [Theory]
    [InlineData("Start2PlayerMatch", "cockfight", 2)]
    [InlineData("Start3PlayerMatch", "cockfight3", 3)]
    [InlineData("Start4PlayerMatch", "cockfight4", 4)]
    [InlineData("ShowCredits", "credits", 0)]
    public void MenuButtonsOpenTheirScene(string button, string scene, int fighters)
    {
        Host.Start("menu");
        // One frame lets the menu exist before the click, and two more frames let the new scene
        // load before the checks.
        Run("frames 1", "click " + button, "frames 2");
        Assert.Equal(scene, Engine.scene);
        Assert.Equal(fighters, GameObject.FindGameObjectsWithTag("Player").Length);
        if (fighters == 0)
            Assert.Equal("CREDITS", Find("credits").GetComponent<Text>().text);
        else
            Assert.Equal(fighters, Panel.hps.Count(h => h == 5));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Host.Start("menu");
        Run("frames 1", "click QuitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void StickMovesAndTurnsThenSlowsToIdle()
    {
        Arena();
        // With the stick at -1 for 10 frames, player 1 must be running, turned to 90 degrees about
        // z, moving at -3 on x and already left of -2.3.
        Run("axis Horizontal1 -1", "frames 10");
        Assert.Equal("run", Player(1).state);
        Assert.Equal(90, Player(1).transform.eulerAngles.z, 2);
        Assert.Equal(-3, Velocity(1).x, 3);
        Assert.True(Player(1).transform.position.x < -2.3f);
        // Thirty frames with the stick at rest must bring the fighter to a full stop: exactly zero
        // speed, not just a small one.
        Run("axis Horizontal1 0", "frames 30");
        Assert.Equal("idle", Player(1).state);
        Assert.Equal(0, Velocity(1).magnitude);
    }

    [Fact]
    public void DodgesLeftAndRight()
    {
        Arena();
        // Player 1's lunges go along +x, so its left is +y: DashLeft gives a y speed of 10 and
        // DashRight gives -10.
        Run("press DashLeft1", "frames 1");
        Assert.Equal("dodge", Player(1).state);
        Assert.Equal(10, Velocity(1).y, 3);
        // The dodge must be over within 9 frames, which is 0.15 s at the stub's fixed 1/60 s per
        // frame.
        Run("frames 8");
        Assert.Equal("idle", Player(1).state);
        Run("press DashRight1", "frames 1");
        Assert.Equal(-10, Velocity(1).y, 3);
    }

    [Fact]
    public void AttacksLungeAndStunAndKnockBackTheOneTheyMeet()
    {
        Arena();
        Run("press LightAttack1", "frames 1");
        Assert.Equal("light", Player(1).state);
        Assert.Equal(15, Velocity(1).x, 3);
        // After the light attack, player 2 is still idle, so the light lunge ends before reaching
        // player 2 from the starting spots.
        Run("frames 10");
        Assert.Equal("idle", Player(1).state);
        Assert.Equal("idle", Player(2).state);
        Run("press HeavyAttack1", "frames 1");
        Assert.Equal("heavy", Player(1).state);
        Until(() => Player(2).state == "damage");
        // When the heavy attack lands, the attacker stops dead and the one hit is knocked along +x
        // at 20.
        Assert.Equal(0, Velocity(1).magnitude);
        Assert.Equal(20, Velocity(2).x, 3);
        Assert.True(Playing("heavy hit1") || Playing("heavy hit2"));
        Run("frames 1");
        // The camera is moved off x = 0 one frame after the hit, which the test takes as screen
        // shake.
        Assert.NotEqual(0, Find("PixelCamera2D").transform.position.x);
    }

    [Fact]
    public void SpikesHurtBounceBackAndGetBloodierWithTheirNeighbours()
    {
        Arena();
        HitBySpikes(1);
        Assert.Equal(4, Player(1).health);
        Assert.Equal("damage", Player(1).state);
        // Health drops from 5 to 4, and the bounce goes to -5 on y, away from spikes placed at y =
        // 4.
        Assert.Equal(-5, Velocity(1).y, 3);
        string[] sprites = Enumerable.Range(1, 5).Select(i => Find("spikes" + i).GetComponent<SpriteRenderer>().sprite.name).ToArray();
        // Only spikes2 to spikes4 leave the clean spikes_0 sprite. Spikes3 must also have a name
        // that sorts after spikes2's, one step bloodier.
        Assert.Equal(new[] { true, false, false, false, true }, sprites.Select(s => s == "spikes_0"));
        Assert.True(string.CompareOrdinal(sprites[2], sprites[1]) > 0);
    }

    [Fact]
    public void SawsSpawnFromAWallSpinSlideHurtAndGo()
    {
        Arena();
        // Zeroing the spawner's timer makes a saw appear within the next two frames instead of
        // waiting.
        Find("saw spawner").GetComponent<sawspaen>().timer = 0;
        Run("frames 2");
        GameObject saw = Find("saw(Clone)");
        Vector3 start = saw.transform.position;
        // The saw must start exactly at the x and y of some object tagged wall.
        Assert.Contains(GameObject.FindGameObjectsWithTag("wall"), w => w.transform.position.x == start.x && w.transform.position.y == start.y);
        Run("frames 60");
        Assert.True(Mathf.Abs(saw.transform.position.x) < 5.5f);
        Assert.NotEqual(0, saw.transform.eulerAngles.z);
        Player(1).transform.position = saw.transform.position;
        Run("frames 1");
        Assert.Equal(4, Player(1).health);
        Assert.Equal("damage", Player(1).state);
        Assert.Equal("saw bloody", saw.GetComponent<SpriteRenderer>().sprite.name);
        // Waits until the saw is removed, which must happen only once it is more than 6 units from
        // the centre.
        Until(() => !Engine.objects.Contains(saw));
        Assert.True(Mathf.Abs(saw.transform.position.x) > 6);
    }

    [Fact]
    public void GapPushesBack()
    {
        Arena();
        // The fighter at y = -4.2 is pushed back upward faster than 4 and loses no health.
        Player(1).transform.position = new Vector3(0, -4.2f, 0);
        Run("frames 1");
        Assert.True(Velocity(1).y > 4);
        Assert.Equal(5, Player(1).health);
    }

    [Fact]
    public void HurtFighterLosesHealthOncePerInvincibilityAndBleeds()
    {
        Arena();
        HitBySpikes(1);
        Assert.True(Playing("damaged1") || Playing("damaged2"));
        Run("frames 1");
        // One frame after the hit there are 3 blood splashes, 3 feathers and 1 decal.
        Assert.Equal(3, Count("blood splash(Clone)"));
        Assert.Equal(3, Count("feathers(Clone)"));
        Assert.Equal(1, Count("blood decal(Clone)"));
        Assert.NotEqual(0, Find("PixelCamera2D").transform.position.x);
        Run("frames 30");
        // A second hit 31 frames after the first is ignored: health stays 4 and no new decal
        // appears. A third hit 91 frames after the first counts. So invincibility ends somewhere
        // in between.
        HitBySpikes(1);
        Assert.Equal(4, Player(1).health);
        Assert.Equal(1, Count("blood decal(Clone)"));
        Run("frames 60");
        Assert.Equal(0, Count("blood splash(Clone)") + Count("feathers(Clone)") + Count("blood splat(Clone)"));
        // The particles are gone by then, but the decal stays and has grown past a scale of 0.85.
        Assert.True(Find("blood decal(Clone)").transform.localScale.x > 0.85f);
        HitBySpikes(1);
        Assert.Equal(3, Player(1).health);
    }

    [Fact]
    public void FighterDiesAtNoHealth()
    {
        Arena();
        // Health is set directly, so dying must come from the fighter noticing zero health within
        // two frames, not from a hit.
        Player(1).health = 0;
        Run("frames 2");
        Assert.False(Player(1).alive);
        Assert.Equal("death", Player(1).GetComponent<Animator>().state);
        Assert.False(Player(1).GetComponent<Collider2D>().enabled);
        // A dead fighter has its collider off and is moved to z = 0.65.
        Assert.Equal(0.65f, Player(1).transform.position.z);
        Assert.True(Playing("dead1"));
    }

    [Fact]
    public void LastOneStandingGetsCountdownWinMarkerAndNewRound()
    {
        Arena();
        Player(2).health = 4;
        Run("frames 2");
        // A health bar fills to health over 5: 4 of 5 gives 0.8.
        Assert.Equal(0.8f, Panel.health[1].fillAmount, 3);
        Player(2).health = 0;
        Run("frames 2");
        Assert.Equal("3", Find("countdown").GetComponent<Text>().text);
        Assert.True(Playing("count3"));
        // Each countdown number lasts 60 frames: "3" becomes "2" one second later.
        Run("frames 60");
        Assert.Equal("2", Find("countdown").GetComponent<Text>().text);
        Assert.Equal(0, Panel.health[1].fillAmount);
        Until(() => !Panel.shortpause);
        // Player 1's first win is counted in slot 0 and lights only the first marker, win1.1.
        Assert.Equal(new[] { 1, 0, 0, 0 }, Panel.wincount);
        Assert.True(Find("win1.1").GetComponent<Image>().enabled);
        Assert.False(Find("win1.2").GetComponent<Image>().enabled);
        Assert.True(Playing("round2"));
        Run("frames 1");
        Assert.True(Player(2).alive);
        Assert.Equal(5, Player(2).health);
        // At the new round, player 2 is revived with full health at its starting x of 2, and the
        // "fight" banner grows and is gone within 60 frames.
        Assert.Equal(2, Player(2).transform.position.x);
        Assert.True(Find("fight").transform.localScale.x > 1);
        Run("frames 60");
        Assert.Null(Find("fight"));

        // The order of Updates is not fixed: the panel restarts the round after the fighters,
        // and runs before them in the next frame.
        GameObject panel = Panel.gameObject;
        Player(2).health = 0;
        Until(() => Panel.shortpause);
        // Moving the panel to the end of Engine.objects makes it update after the fighters.
        // Inserting it at index 0 makes it update first on the next frame.
        Engine.objects.Remove(panel);
        Engine.objects.Add(panel);
        Until(() => !Panel.shortpause);
        Engine.objects.Remove(panel);
        Engine.objects.Insert(0, panel);
        Run("frames 1");
        // The round must be counted once whatever the order: wincount goes from 1 to 2, and no
        // second pause starts.
        Assert.False(Panel.shortpause);
        Assert.Equal(new[] { 2, 0, 0, 0 }, Panel.wincount);

        // The last two fall in the same frame: a countdown that no one wins, then a new round.
        Player(1).health = 0;
        Player(2).health = 0;
        Run("frames 2");
        Assert.True(Panel.shortpause);
        Until(() => !Panel.shortpause);
        // With both fighters down together, no one gets a win, yet both are alive again after the
        // pause.
        Assert.Equal(new[] { 2, 0, 0, 0 }, Panel.wincount);
        Assert.True(Player(1).alive && Player(2).alive);
    }

    [Fact]
    public void ThreeRoundWinsEndTheMatch()
    {
        Arena();
        for (int round = 0; round < 3; round++)
        {
            Player(2).health = 0;
            Until(() => Panel.shortpause);
            // The third win ends the match instead of the pause, so the wait also stops on
            // gameOver.
            Until(() => !Panel.shortpause || Panel.gameOver);
        }
        Run("frames 60");
        Assert.StartsWith("CONGRATULATIONS PLAYER 1\n", Find("congratulations").GetComponent<Text>().text);
        // Sixty frames after the third win, the panel has been squashed in y and exactly one win
        // screen exists.
        Assert.InRange(Panel.transform.localScale.y, 0.01f, 0.5f);
        Assert.Equal(1, Count("win screen(Clone)"));
    }

    [Fact]
    public void CountdownOfAFourthRoundStillCounts()
    {
        Arena();
        // The losers 2, 1, 2, 1 give each player two wins. Every pause, the fourth included, must
        // start with the count3 sound.
        foreach (int loser in new[] { 2, 1, 2, 1 })
        {
            Player(loser).health = 0;
            Until(() => Panel.shortpause);
            Assert.True(Playing("count3"));
            Until(() => !Panel.shortpause);
        }
        Assert.Equal(new[] { 2, 2, 0, 0 }, Panel.wincount);
    }

    [Theory]
    [InlineData("cockfight", 2)]
    [InlineData("cockfight3", 3)]
    [InlineData("cockfight4", 4)]
    public void RoundEndsOnlyWhenOneIsLeft(string scene, int fighters)
    {
        Arena(scene);
        // Fighters 3 and up are killed first; in the two-player scene this loop does nothing. The
        // pause may start only after player 2 also falls and player 1 is left alone.
        for (int i = 3; i <= fighters; i++)
            Player(i).health = 0;
        Run("frames 5");
        Assert.False(Panel.shortpause);
        Player(2).health = 0;
        Run("frames 2");
        Assert.True(Panel.shortpause);
    }

    [Fact]
    public void StartButtonRestartsTheSceneWhileTheMusicGoesOn()
    {
        Arena();
        GameManager manager = GameManager.GM;
        Player(1).health = 2;
        // The press reloads the same scene. The GameManager object must survive as the single,
        // same instance with its music still playing, while fighters come back at full health.
        Run("frames 30", "press StartButton1", "frames 2");
        Assert.Equal("cockfight", Engine.scene);
        Assert.Same(manager, GameManager.GM);
        Assert.Equal(1, Count("GameManager"));
        Assert.True(manager.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(5, Player(1).health);
    }

    [Fact]
    public void EverySoundPlaysOnItsOwnObjectThatGoesWhenDone()
    {
        Arena();
        Run("press DashLeft1", "frames 1");
        // Single requires exactly one dodge1 sound object. It must still exist after 26 frames and
        // be gone by 36.
        GameObject sound = Engine.Live().Single(g => g.name == "sound(Clone)" && g.GetComponent<AudioSource>().clip.name == "dodge1");
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        Run("frames 25");
        Assert.Contains(sound, Engine.objects);
        Run("frames 10");
        Assert.DoesNotContain(sound, Engine.objects);
    }

    [Fact]
    public void PropsAreScattered()
    {
        Arena();
        Vector3[] props = Engine.Live().Where(g => g.name == "straw(Clone)").Select(g => g.transform.position).ToArray();
        // Six straw props, all with y between -2.56 and 4.71, and not all at the same x.
        Assert.Equal(6, props.Length);
        Assert.All(props, p => Assert.InRange(p.y, -2.56f, 4.71f));
        Assert.True(props.Select(p => p.x).Distinct().Count() > 1);
    }

    [Fact]
    public void PixelateEffectsSendTheirResolutionAndDrawThroughTheirMaterial()
    {
        Host.Start("menu");
        Run("frames 1");
        PixelateSpriteShader menu = Find("Main Camera").GetComponent<PixelateSpriteShader>();
        // Each effect passes its targetResolution to its material as _MainTexTarget, and the
        // screen then draws through that same material.
        Assert.Equal(menu.targetResolution, menu.material.vectors["_MainTexTarget"]);
        Assert.Same(menu.material, Engine.screen.material);
        Arena();
        PixelateShader arena = Find("PixelCamera2D").GetComponent<PixelateShader>();
        Assert.Equal(arena.targetResolution, arena.material.vectors["_MainTexTarget"]);
        Assert.Same(arena.material, Engine.screen.material);
        // In the arena, the texture drawn to the screen is the one named "camera".
        Assert.Equal("camera", Engine.screen.drawn.name);
    }

    [Fact]
    public void Benchmark03SpawnsTextObjectsOfEitherKind()
    {
        Host.Start("benchmark03");
        Run("frames 1");
        // Both benchmark scenes must spawn 12 text objects in their first frame. The TextMesh ones
        // use their font's material as their renderer's shared material.
        TextMeshPro[] pro = Engine.objects.Select(g => g.GetComponent<TextMeshPro>()).Where(t => t != null).ToArray();
        Assert.Equal(12, pro.Length);
        Assert.All(pro, t => Assert.Equal("@", t.text));
        Host.Start("benchmark03-textmesh");
        Run("frames 1");
        TextMesh[] mesh = Engine.objects.Select(g => g.GetComponent<TextMesh>()).Where(t => t != null).ToArray();
        Assert.Equal(12, mesh.Length);
        Assert.All(mesh, t => Assert.Same(t.font.material, t.GetComponent<Renderer>().sharedMaterial));
        Assert.Equal(0, mesh[0].color.b);
    }

    [Fact]
    public void PlayerAttackControllerLungesAndHandsBackToIdle()
    {
        Arena();
        // Player 2 is moved out of reach, so the attacks hit nothing and only the lunge and return
        // to idle are checked.
        Player(2).transform.position = new Vector3(5, -3, 0);
        PlayerAttackController attack = Find("player1").AddComponent<PlayerAttackController>();
        attack.heavyAttack = "Heavy";
        attack.weakAttack = "Weak";
        // One frame lets the added component start before its custom button names are pressed.
        Run("frames 1", "press Heavy", "frames 1");
        Assert.Equal("heavy", Player(1).state);
        Assert.Equal(20, Velocity(1).x, 3);
        // The heavy lunge at 20 ends within 14 frames, and the light lunge at 15 within 9.
        Run("frames 13");
        Assert.Equal("idle", Player(1).state);
        Run("press Weak", "frames 1");
        Assert.Equal("light", Player(1).state);
        Assert.Equal(15, Velocity(1).x, 3);
        Run("frames 8");
        Assert.Equal("idle", Player(1).state);
    }

    [Fact]
    public void PlayerHealthTakesDamageStunsAndHeals()
    {
        Arena();
        PlayerHealth health = Find("player1").AddComponent<PlayerHealth>();
        Run("frames 1");
        health.TakeDamage(2);
        // The component starts at 3, so 3 - 2 = 1. The next 2 damage stops at 0, not -1, and its
        // 0.5 becomes the fighter's timer.
        Assert.Equal(1, health.GetHealth());
        Assert.Equal("damage", Player(1).state);
        health.TakeDamage(2, 0.5f);
        Assert.Equal(0, health.GetHealth());
        Assert.Equal(0.5f, Player(1).timer);
        health.Heal(4);
        // Healing 4 from 0 gives 4, above the reset value of 3. So healing is not capped at 3, and
        // ResetHealth brings it back to 3.
        Assert.Equal(4, health.GetHealth());
        health.ResetHealth();
        Assert.Equal(3, health.GetHealth());
    }
}
