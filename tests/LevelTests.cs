/*
 * Checks traps, scenery, the turret, the camera and the guards in Tutorial_Level and Level_1
 * through the Play helpers. Each test loads a scene, in all but the turret test past the intro
 * freeze, and fakes contacts with Touch and Part. It then advances scaled time with Wait or Step
 * and asserts sprite names, positions, colliders, sounds and spawned objects. Many timings are
 * bracketed by one wait just short of the expected moment and one just past it, so a changed delay
 * in a script fails an assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Traps, scenery, turret, cameras and guards.
public class LevelTests
{
    [Fact]
    public void ButtonOpensTheDoorThenClosesItAfterTimeTilReset()
    {
        Play.Unfrozen("Tutorial_Level");
        Play.Touch("Player", "Button");
        // Right after the touch the door is open and its collider is a trigger, so it can be
        // passed through; at 2.1 s the button shows Middle while the door stays open, and by 4.1 s
        // both are reset and the door is solid again.
        Assert.Equal(("Pressed", "Open", true), (Play.Sprite("Button"), Play.Sprite("Door"), Play.Get<BoxCollider2D>("Door").isTrigger));
        Play.Wait(2.1);
        Assert.Equal(("Middle", "Open"), (Play.Sprite("Button"), Play.Sprite("Door")));
        Play.Wait(2);
        Assert.Equal(("UnPressed", "Locked", false), (Play.Sprite("Button"), Play.Sprite("Door"), Play.Get<BoxCollider2D>("Door").isTrigger));
    }

    [Fact]
    public void ShockerIsHarmlessInTheFirstHalfOfItsCycleAndKillsInTheSecond()
    {
        Play.Unfrozen("Tutorial_Level");
        Play.Put("Player", 16f, 0f);
        Play.Touch("Player", "Shocker");
        Play.Wait(2);
        // Two seconds in, the shocker is at State5 and the player is still at x 16, so this phase
        // is harmless although the sound plays.
        Assert.Equal(("State5", 16f), (Play.Sprite("Shocker"), Play.At("Player").x));
        Assert.True(Play.Get<AudioSource>("Shocker").isPlaying);
        Play.Wait(1);
        // At three seconds the Kill sprite shows and the player is back at x 0, the level start,
        // so the player has died and respawned.
        Assert.Equal(("Kill", 0f), (Play.Sprite("Shocker"), Play.At("Player").x));
        // By eight seconds the shocker is Off and its sound has stopped.
        Play.Wait(5);
        Assert.Equal("Off", Play.Sprite("Shocker"));
        Assert.False(Play.Get<AudioSource>("Shocker").isPlaying);
    }

    [Fact]
    public void PitfallClosesOnEnteringItsTriggerAndOpensFiveSecondsAfterLeaving()
    {
        Play.Unfrozen("Tutorial_Level");
        Play.Touch("Player", "PitfallTrigger");
        Assert.Equal(("Closed", false), (Play.Sprite("Pitfall"), Play.Get<BoxCollider2D>("Pitfall").isTrigger));
        Play.Part("Player", "PitfallTrigger");
        // 4.9 s after leaving, the pit is still solid; by 5.1 s it is open and passable,
        // bracketing the five-second delay.
        Play.Wait(4.9);
        Assert.False(Play.Get<BoxCollider2D>("Pitfall").isTrigger);
        Play.Wait(0.2);
        Assert.Equal(("Open", true), (Play.Sprite("Pitfall"), Play.Get<BoxCollider2D>("Pitfall").isTrigger));
    }

    [Fact]
    public void PlatformCarriesThePlayerAndBobberMoverAndCrystalMove()
    {
        Play.Unfrozen("Tutorial_Level");
        Vector3 platform = Play.At("MovingPlatform"), bobber = Play.At("Bobber"), mover = Play.At("Mover");
        Quaternion spin = Play.Find("Crystal1").transform.rotation;
        Play.Put("Player", 20f, 1.5f);
        Play.Touch("Player", "MovingPlatform");
        // offset is the player's x relative to the platform; it must hold to three decimals after
        // a second of platform movement, so the player rides along.
        float offset = Play.At("Player").x - platform.x;
        Play.Wait(1);
        Assert.NotEqual(platform.x, Play.At("MovingPlatform").x);
        Assert.Equal(offset, Play.At("Player").x - Play.At("MovingPlatform").x, 3);
        Play.Part("Player", "MovingPlatform");
        // Parting must clear the parent, so the player stops following the platform.
        Assert.Null(Play.Find("Player").transform.parent);

        Assert.NotEqual(bobber.y, Play.At("Bobber").y);
        // Mover must be one unit further along x after the waited second, to two decimals; Bobber
        // need only have moved in y and Crystal1 have turned.
        Assert.Equal(mover.x + 1f, Play.At("Mover").x, 2);
        Assert.NotEqual(spin, Play.Find("Crystal1").transform.rotation);
    }

    [Fact]
    public void TurretFiresBurstsThenTurnsAndFiresTheOtherWay()
    {
        // Load rather than Unfrozen, so times count from the scene start: at 2.2 s five bullets
        // exist, each moving at -10 in x.
        Play.Load("Tutorial_Level");
        Play.Wait(2.2);
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
        Assert.Equal(5, bullets.Length);
        Assert.All(bullets, b => Assert.Equal(-10f, b.GetComponent<Rigidbody2D>().velocity.x));
        // At 5.8 s there are still five; at 6.2 s a sixth moves at +10 and the turret faces 180
        // degrees in y, and by 12.2 s it faces 0 again.
        Play.Wait(3.6);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Bullet").Length);
        Play.Wait(0.4);
        bullets = GameObject.FindGameObjectsWithTag("Bullet");
        Assert.Equal(6, bullets.Length);
        Assert.Equal(10f, bullets.Last().GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(180f, Play.Find("Turret").transform.rotation.eulerAngles.y, 1);
        Play.Wait(6);
        Assert.Equal(0f, Play.Find("Turret").transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void BulletKillerDestroysBulletsAtNormalTimeOnly()
    {
        Play.Unfrozen("Tutorial_Level");
        GameObject bullet = Play.Find("Bullet(Clone)");
        Engine.Touch(bullet, Play.Find("BulletKiller"));
        // The bullet goes only after a Step, since Destroy takes effect at the end of the frame.
        Play.Step();
        Assert.True(bullet == null);

        Play.Touch("Player", "TimeBelt");
        Play.Press("Pickup");
        // With the belt picked up and SpeedUp held, time is no longer at normal speed, and the
        // same contact must leave the next bullet in place.
        Input.SetButton("SpeedUp", true);
        Play.Step();
        bullet = Play.Find("Bullet(Clone)");
        Engine.Touch(bullet, Play.Find("BulletKiller"));
        Play.Step();
        Assert.True(bullet != null);
    }

    [Fact]
    public void CameraSweepsAndDetectsThePlayerOutsideTimeWarp()
    {
        Play.Unfrozen("Level_1");
        float least = 0f, most = 0f;
        // eulerAngles gives 0 to 360, so z above 180 is shifted down by 360 (315 becomes -45);
        // over 300 frames the sweep must reach both -45 and 45 to one decimal.
        for (int frame = 0; frame < 300; frame++)
        {
            Play.Step();
            float z = Play.Find("CCTVPivot").transform.rotation.eulerAngles.z;
            least = System.Math.Min(least, z > 180f ? z - 360f : z);
            most = System.Math.Max(most, z > 180f ? z - 360f : z);
        }
        Assert.Equal(-45f, least, 1);
        Assert.Equal(45f, most, 1);

        S_CCTV cctv = Play.Get<S_CCTV>("CCTV");
        Play.Put("Player", -6f, 3f);
        Play.Touch("Player", "CCTV");
        Play.Step();
        // One Step after contact the camera reports the player and the exact point of detection,
        // and its light shows Seen; after parting it clears and shows Unseen.
        Assert.True(cctv.getPlayerDetectedByCamera());
        Assert.Equal(new Vector3(-6f, 3f, 0f), cctv.getPlayerDetectedAtPoint());
        Assert.Equal("Seen", Play.Sprite("CCTVLight"));
        Play.Part("Player", "CCTV");
        Play.Step();
        Assert.False(cctv.getPlayerDetectedByCamera());
        Assert.Equal("Unseen", Play.Sprite("CCTVLight"));

        // Under SpeedUp the same contact is not a detection.
        Input.SetButton("SpeedUp", true);
        Play.Wait(0.04);
        Play.Touch("Player", "CCTV");
        Assert.False(cctv.getPlayerDetectedByCamera());
    }

    [Fact]
    public void SpawnerSendsUpToMaxSpawnsGuardsToTheDetectionPointAndBack()
    {
        Play.Unfrozen("Level_1");
        // The player is seen at x -3, the point guards are sent to, then put far away at -20 so it
        // is not seen again.
        Play.Put("Player", -3f, 0f);
        Play.Touch("Player", "CCTV");
        Play.Step();
        Play.Part("Player", "CCTV");
        Play.Put("Player", -20f, 0f);
        GameObject[] Spawned() => GameObject.FindGameObjectsWithTag("Enemy").Where(g => g.name == "Guard(Clone)").ToArray();

        // At 1.3 s one guard, at 3.3 s two; by 11.3 s the first has been to the point and stands
        // near x -3.
        Play.Wait(1.3);
        Assert.Single(Spawned());
        Assert.Equal("high", S_GameManager.getGameState());
        Play.Wait(2);
        Assert.Equal(2, Spawned().Length);
        Play.Wait(8);
        GameObject first = Spawned()[0];
        Assert.True(first.GetComponent<S_EnemyController>().getHasBeenToPPA());
        Assert.InRange(first.transform.position.x, -3.1f, -2.9f);

        // By 23.3 s every spawned guard is gone, along with the patrol point, and the state is
        // back to normal.
        Play.Wait(12);
        Assert.True(first == null);
        Assert.Empty(Spawned());
        Assert.Null(Play.Find("PatrolPoint(Clone)"));
        Assert.Equal("normal", S_GameManager.getGameState());

        // The first guard is back while the second is out: the next spawn must not take the second's slot.
        Play.Put("Player", -3f, 0f);
        Play.Touch("Player", "CCTV");
        Play.Step();
        Play.Part("Player", "CCTV");
        Play.Put("Player", -20f, 0f);
        Play.Wait(2.5);
        GameObject[] pair = Spawned();
        // Steps, at most 1000 frames, until the first of the pair has been to the point and moved
        // back past x -2.9; put at the origin, it is then removed within two Steps.
        for (int frame = 0; frame < 1000 && !(pair[0].GetComponent<S_EnemyController>().getHasBeenToPPA() && pair[0].transform.position.x > -2.9f); frame++)
        {
            Play.Step();
        }
        pair[0].transform.position = new Vector3(0f, 0f, 0f);
        Play.Step();
        Play.Step();
        Assert.True(pair[0] == null);
        // A new detection at x 6 sends a guard out; ten seconds later the second of the pair must
        // be gone too.
        Play.Put("Player", 6f, 0f);
        Play.Touch("Player", "CCTV");
        Play.Step();
        Play.Part("Player", "CCTV");
        Play.Put("Player", -20f, 0f);
        Play.Wait(10);
        Assert.True(pair[1] == null);
    }

    [Fact]
    public void GuardPatrolsOutOfRangeAndTurnsOnThePlayerWithShortLivedBullets()
    {
        Play.Unfrozen("Level_1");
        // At 3.5 s and 5.5 s the guard holds near x 16; by 10 s it has walked right past 16.1 with
        // its sprite flipped.
        Play.Wait(3.5);
        Assert.InRange(Play.At("Guard").x, 15.9f, 16.1f);
        Play.Wait(2);
        Assert.InRange(Play.At("Guard").x, 15.9f, 16.1f);
        Play.Wait(4.5);
        Assert.True(Play.At("Guard").x > 16.1f);
        Assert.True(Play.Get<SpriteRenderer>("Guard").flipX);

        // Four units to the guard's left, the player is seen within 0.04 s: the guard is aggroed
        // and turns, its flip cleared.
        Play.Put("Player", Play.At("Guard").x - 4f, 0f);
        Play.Wait(0.04);
        Assert.True(Play.Get<S_EnemyController>("Guard").getAggroed());
        Assert.False(Play.Get<SpriteRenderer>("Guard").flipX);
        // The fired bullet is the guard's first child; it still exists at 0.94 s after the player
        // was placed and is gone by 1.14 s.
        GameObject bullet = Play.Find("Guard").transform.GetChild(0).gameObject;
        Assert.Equal("Bullet", bullet.tag);
        Play.Wait(0.9);
        Assert.True(bullet != null);
        Play.Wait(0.2);
        Assert.True(bullet == null);
    }
}
