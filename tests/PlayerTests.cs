/*
 * Checks the player and its time control in play: movement, facing and jumps, the time belt,
 * speed-up, slow-down, rewind and skip, deaths and checkpoints, the music and sound cues, and the
 * controller prompt. Inputs are set through Input or Play.Press, and a test sets held axes and
 * buttons back before checks that need them released. Several tests use Load instead of Unfrozen
 * to look inside the first two seconds, while the intro holds the player.
 */
using UnityEngine;
using Xunit;

// The player, its time control, deaths, the intro music and the prompt.
public class PlayerTests
{
    [Fact]
    public void HorizontalMovesAndTurnsThePlayerAndJumpGivesTwoJumpsUntilGround()
    {
        Play.Load("Tutorial_Level");
        Input.SetAxis("Horizontal", 1);
        Play.Wait(1.9);
        // At 1.9 s the intro still holds the player, so x stays 0 under full Horizontal input.
        Assert.Equal(0f, Play.At("Player").x);

        Play.Wait(0.2);
        float start = Play.At("Player").x;
        Play.Wait(1);
        // Once free, one second at Horizontal 1 moves the player 0.3 units, to three decimals,
        // unflipped; one Step at -1 flips it.
        Assert.Equal(start + 0.3f, Play.At("Player").x, 3);
        Assert.False(Play.Get<SpriteRenderer>("Player").flipX);
        Input.SetAxis("Horizontal", -1);
        Play.Step();
        Assert.True(Play.Get<SpriteRenderer>("Player").flipX);
        Input.SetAxis("Horizontal", 0);

        Rigidbody2D body = Play.Get<Rigidbody2D>("Player");
        // Velocity is zeroed before each press, so the y read is the jump alone: 5 for the first
        // and second jumps, 0 for a third in the air; touching Ground gives jumps back.
        foreach (float rise in new[] { 5f, 5f, 0f })
        {
            body.velocity = new Vector2(0f, 0f);
            Play.Press("Jump");
            Assert.Equal(rise, body.velocity.y);
        }
        Play.Touch("Player", "Ground");
        Play.Press("Jump");
        Assert.Equal(5f, body.velocity.y);

        // A held jump axis jumps once.
        Play.Part("Player", "Ground");
        // Parting and touching again makes a fresh landing; with the axis held, the first Step
        // jumps 5 and the next gives 0.
        Play.Touch("Player", "Ground");
        Input.SetAxis("JumpAxis", 1);
        foreach (float rise in new[] { 5f, 0f })
        {
            body.velocity = new Vector2(0f, 0f);
            Play.Step();
            Assert.Equal(rise, body.velocity.y);
        }
    }

    [Fact]
    public void TimeBeltTurnsTimeControlOnWhenPickedUpInsideIt()
    {
        Play.Unfrozen("Tutorial_Level");
        // Before the belt is picked up, SpeedUp leaves time at 1, and Pickup away from the belt
        // leaves it in the scene.
        Input.SetButton("SpeedUp", true);
        Play.Step();
        Assert.Equal(1f, Time.timeScale);
        Input.SetButton("SpeedUp", false);
        Play.Press("Pickup");
        Assert.NotNull(Play.Find("TimeBelt"));

        Play.Touch("Player", "BeltPrompt");
        Assert.True(Play.Get<SpriteRenderer>("BeltPrompt").enabled);
        Play.Part("Player", "BeltPrompt");
        Assert.False(Play.Get<SpriteRenderer>("BeltPrompt").enabled);

        // Picked up while touching it, the belt is removed and SpeedUp then doubles the time
        // scale.
        Play.Touch("Player", "TimeBelt");
        Play.Press("Pickup");
        Assert.Null(Play.Find("TimeBelt"));
        Input.SetButton("SpeedUp", true);
        Play.Step();
        Assert.Equal(2f, Time.timeScale);
    }

    [Fact]
    public void TimeControlSpeedsSlowsRewindsAndSkips()
    {
        Play.Unfrozen("Level_1");
        // Each button gives its scale, 2 or 0.25, while held, and time is back at 1 one Step after
        // release.
        foreach ((string button, float scale) in new[] { ("SpeedUp", 2f), ("SlowDown", 0.25f) })
        {
            Input.SetButton(button, true);
            Play.Step();
            Assert.Equal(scale, Time.timeScale);
            Input.SetButton(button, false);
            Play.Step();
            Assert.Equal(1f, Time.timeScale);
        }

        Vector3 start = Play.At("Player");
        Input.SetAxis("Horizontal", 1);
        Play.Wait(1);
        Input.SetAxis("Horizontal", 0);
        // After a second of walking, 0.2 s of rewind must already undo part of the 0.3 units, swap
        // in the effect camera and scroll the background forward at 1; after 1.5 s more the player
        // is exactly at start.
        Input.SetAxis("timeWarp", -1);
        Play.Wait(0.2);
        Assert.True(Play.At("Player").x < start.x + 0.3f);
        Assert.True(Play.Find("EffectCamera").activeSelf);
        Assert.False(Play.Find("MainCamera").activeSelf);
        S_BackgroundLoop background = Play.Get<S_BackgroundLoop>("Background");
        Assert.Equal(1f, background.ScrollSpeed);
        float scrolled = Play.At("Background").x;
        Play.Step();
        Assert.True(Play.At("Background").x > scrolled);
        Play.Wait(1.5);
        Assert.Equal(start, Play.At("Player"));
        Input.SetAxis("timeWarp", 0);
        Play.Step();
        Assert.True(Play.Find("MainCamera").activeSelf);
        // Leaving rewind brings the main camera back and reverses the scroll speed to -1.
        Assert.Equal(-1f, background.ScrollSpeed);

        // The background steps back to where it started once it has moved Width.
        background.Width = 0.05f;
        Play.Step();
        Assert.Equal(0f, Play.At("Background").x, 3);

        // timeWarp 1 skips: time scale 100, the body kinematic with its upward velocity cleared,
        // and x unchanged over a Step although Horizontal is 1.
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("timeWarp", 1);
        Play.Get<Rigidbody2D>("Player").velocity = new Vector2(0f, 5f);
        Play.Step();
        Assert.Equal(100f, Time.timeScale);
        Assert.True(Play.Get<Rigidbody2D>("Player").isKinematic);
        Assert.Equal(0f, Play.Get<Rigidbody2D>("Player").velocity.y);
        float x = Play.At("Player").x;
        Play.Step();
        Assert.Equal(x, Play.At("Player").x);
    }

    [Fact]
    public void TimeControlWaitsForTheIntroAndSpeedUpWinsOverSlowDown()
    {
        Play.Load("Level_1");
        // SpeedUp held during the first second is ignored while the intro plays; at 2.1 s, with
        // SlowDown also held, the scale is 2, and 0.25 shows two Steps after SpeedUp is released.
        Input.SetButton("SpeedUp", true);
        Play.Wait(1);
        Assert.Equal(1f, Time.timeScale);
        Input.SetButton("SlowDown", true);
        Play.Wait(1.1);
        Assert.Equal(2f, Time.timeScale);
        Input.SetButton("SpeedUp", false);
        Play.Step();
        Play.Step();
        Assert.Equal(0.25f, Time.timeScale);
    }

    [Fact]
    public void DeathsRespawnAtTheStartThenAtTheFirstCheckpointAndClearTheRewindPath()
    {
        Play.Unfrozen("Tutorial_Level");
        Play.Put("Player", 14f, -4f);
        Play.Touch("Player", "KillZone");
        // A death before any checkpoint returns the player to the origin and empties the rewind
        // positions.
        Assert.Equal(new Vector3(0f, 0f, 0f), Play.At("Player"));
        Assert.Empty(Play.Get<S_TimeControl>("p_timeManager").playerPositions);
        Play.Part("Player", "KillZone");

        Play.Put("Player", 12f, 0f);
        Play.Touch("Player", "Checkpoint");
        // The checkpoint's sprite goes Off once it has saved x 12.
        Assert.Equal("Off", Play.Sprite("Checkpoint"));
        Play.Part("Player", "Checkpoint");
        // A used checkpoint does not save again, wherever it is touched.
        Play.Put("Checkpoint", 13f, 0f);
        Play.Touch("Player", "Checkpoint");
        Play.Put("Player", 14f, -4f);
        Play.Touch("Player", "KillZone");
        Assert.Equal(new Vector3(12f, 0f, 0f), Play.At("Player"));

        Play.Put("Player", 20f, 0f);
        GameObject bullet = Play.Find("Bullet(Clone)");
        // A bullet touching the player kills it too, sending it back to the checkpoint, and the
        // bullet is gone after the Step.
        Engine.Touch(bullet, Play.Find("Player"));
        Play.Step();
        Assert.Equal(new Vector3(12f, 0f, 0f), Play.At("Player"));
        Assert.True(bullet == null);
    }

    [Fact]
    public void IntroMusicHoldsThePlayerThenNormalMusicHighZoneFadesAndTimeSounds()
    {
        Play.Load("Tutorial_Level");
        Play.Step();
        Assert.True(Play.Get<AudioSource>("IntroMusic").isPlaying);
        // Frozen at 1.9 s, free at 2.1 s; the normal music is not playing at 2.1 s but is by 5.1
        // s.
        Play.Wait(1.9);
        Assert.True(S_AudioManager.isCharFreezen);
        Play.Wait(0.2);
        Assert.False(S_AudioManager.isCharFreezen);
        AudioSource normal = Play.Get<AudioSource>("NormalMusic"), high = Play.Get<AudioSource>("HighMusic");
        Assert.False(normal.isPlaying);
        Play.Wait(3);
        Assert.True(normal.isPlaying);

        Play.Touch("Player", "HighSecZone");
        Play.Step();
        Assert.Equal("high", S_GameManager.getGameState());
        Assert.True(high.isPlaying);
        // 2.1 s is enough for each crossfade to finish: entering the zone ends at normal 0 and
        // high 1, leaving ends at 1 and 0, and the outro state fades OutroMusic in the same way.
        Play.Wait(2.1);
        Assert.Equal((0f, 1f), (normal.volume, high.volume));
        Play.Part("Player", "HighSecZone");
        Play.Wait(2.1);
        Assert.Equal("normal", S_GameManager.getGameState());
        Assert.Equal((1f, 0f), (normal.volume, high.volume));
        S_GameManager.setGameState("outro");
        Play.Wait(2.1);
        Assert.True(Play.Get<AudioSource>("OutroMusic").isPlaying);
        Assert.Equal((0f, 1f), (normal.volume, Play.Get<AudioSource>("OutroMusic").volume));

        // Each change of time state plays its own cue: FastForward on speeding up,
        // SlowDownFromHigh on release, SlowOn and SlowOff on entering and leaving rewind.
        Input.SetButton("SpeedUp", true);
        Play.Step();
        Assert.True(Play.Get<AudioSource>("FastForward").isPlaying);
        Input.SetButton("SpeedUp", false);
        Play.Step();
        Assert.True(Play.Get<AudioSource>("SlowDownFromHigh").isPlaying);
        Input.SetAxis("timeWarp", -1);
        Play.Step();
        Assert.True(Play.Get<AudioSource>("SlowOn").isPlaying);
        Input.SetAxis("timeWarp", 0);
        Play.Step();
        Assert.True(Play.Get<AudioSource>("SlowOff").isPlaying);
    }

    [Fact]
    public void ControllerPromptHoldsWhileFrozenThenFadesOutAndGoes()
    {
        Play.Load("Tutorial_Level");
        Play.Wait(1.9);
        // The prompt is fully shown while the player is frozen, partly faded at 2.5 s, half a
        // second after the freeze ends, and destroyed by 3.2 s.
        Assert.Equal(1f, Play.Get<CanvasGroup>("ControllerPrompt").alpha);
        Play.Wait(0.6);
        Assert.InRange(Play.Get<CanvasGroup>("ControllerPrompt").alpha, 0.3f, 0.7f);
        Play.Wait(0.7);
        Assert.Null(Play.Find("ControllerPrompt"));
    }
}
