// The platformer's rules, each played on the level that example/ builds,
// through the host's own input lines and the engine stand-in's frame step.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    private readonly StringWriter output = new StringWriter();
    private readonly Character player;

    /// <summary>
    /// Builds the level and resumes it from its menu.
    /// </summary>
    public LevelTests()
    {
        Console.SetOut(output);
        Program.Start();
        Play("1");
        Play("1 Play");
        player = Find<Character>();
    }

    [Fact]
    public void RunMovesAtSpeedFacingTheWay()
    {
        Play("60 Horizontal");
        Assert.Equal(3.0, player.transform.position.x, 3);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(CharState2.Run, State());
        Play("1 Horizontal=-1");
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void JumpZeroesTheVelocityAndAddsJumpForceOnTheGroundOnly()
    {
        Body().velocity = new Vector2(2.0f, -4.0f);
        Play("1 Fire2");
        Assert.Equal(0.0f, Body().velocity.x);
        Assert.Equal(15.0f, Body().velocity.y);
        Place(player, 0.0f, 3.0f);
        Body().velocity = new Vector2(0.0f, 1.0f);
        Play("1 Fire2");
        Assert.Equal(CharState2.Jump, State());
        Assert.Equal(1.0f, Body().velocity.y);
    }

    [Fact]
    public void LadderHoldsThePlayerAndVerticalClimbs()
    {
        Body().velocity = new Vector2(0.0f, 5.0f);
        Play("60 Horizontal=-1");
        Assert.Equal(0.0f, Body().gravityScale);
        Assert.Equal(0.0f, Body().velocity.y);
        Assert.Equal(CharState2.Climb_Idle, State());
        Play("20 Vertical");
        Assert.Equal(1.5, player.transform.position.y, 3);
        Assert.Equal(CharState2.Climb, State());
        Play("30 Horizontal");
        Assert.Equal(3.0f, Body().gravityScale);
    }

    [Fact]
    public void ShotFliesAtSpeedAheadInTheFacingDirection()
    {
        Play("1 Horizontal=-1");
        Shoot();
        Bullet bullet = Find<Bullet>();
        Assert.Same(player.gameObject, bullet.Parent);
        Assert.Contains("sound: Fire", output.ToString());
        Play("10");
        Assert.Equal(-0.05 - 7.0 * 10 / 60, bullet.transform.position.x, 3);
    }

    [Fact]
    public void NoShotBeforeTheCooldownOrOnTheLadder()
    {
        Play("1 Fire1");
        Assert.Null(Find<Bullet>());
        Play("100");
        Place(player, -3.0f);
        Play("1 Fire1");
        Assert.Null(Find<Bullet>());
    }

    [Fact]
    public void ThrownBulletTurnsBackAtItsTargetAndIsRemovedWhereItStarted()
    {
        Place(player, -11.0f);
        Play("60");
        Bullet bullet = Find<Bullet>();
        Place(player, 0.0f);
        Play("17");
        Assert.Equal(-11.0, bullet.transform.position.x, 1);
        Play("10");
        Assert.True(bullet.transform.position.x < -11.5f);
        Play("12");
        Assert.False(bullet);
    }

    [Fact]
    public void PlayerBulletsLastOneSecondAndOthersTen()
    {
        Place(player, 0.0f, 3.0f);
        Shoot();
        Bullet shot = Find<Bullet>();
        Play("55");
        Assert.True(shot);
        Play("10");
        Assert.False(shot);
        Place(player, -11.0f);
        Play("60");
        Bullet thrown = Find<Bullet>();
        thrown.Direction = new Vector3(-100.0f, 0.5f);
        Place(player, 0.0f);
        Play("590");
        Assert.True(thrown);
        Play("20");
        Assert.False(thrown);
    }

    [Fact]
    public void EnemyBulletPassesMonstersHurtsTheBoxAndStopsAtThePlayer()
    {
        DestroyObject box = Find<DestroyObject>();
        Place(box, -12.0f);
        Place(player, -11.0f);
        Play("60");
        Bullet bullet = Find<Bullet>();
        Play("5");
        Assert.Equal(2, box.Lives);
        Assert.True(bullet);
        Play("15");
        Assert.False(bullet);
        Assert.Equal(4, player.Lives);
    }

    [Fact]
    public void HitsTakeLivesShownByTheBarAndNoneLeftRestarts()
    {
        Play("110 Horizontal=-1");
        Assert.Equal(4, player.Lives);
        Assert.Contains("sound: Char", output.ToString());
        Transform bar = Find<LivesBar>().transform;
        Assert.Equal(4, Enumerable.Range(0, 5).Count(i => bar.GetChild(i).gameObject.activeSelf));
        player.Lives = 0;
        Play("1");
        Assert.False(player);
        Character restarted = Find<Character>();
        Assert.Equal(5, restarted.Lives);
        Monster monster = Find<Monster>();
        Object.Instantiate(monster, monster.transform.position, monster.transform.rotation);
        Play("1");
        Play("1 Play");
        restarted.Lives = 1;
        Place(restarted, -6.0f);
        Play("2");
        Assert.False(restarted);
    }

    [Fact]
    public void HeartGivesBackALife()
    {
        Play("160 Horizontal=-1");
        Assert.Equal(5, player.Lives);
        Assert.Null(Find<Heart>());
        Assert.Contains("sound: hill", output.ToString());
    }

    [Fact]
    public void HeartAtFullLivesIsUsedUpWithoutAGain()
    {
        Place(player, -8.0f);
        Play("1");
        Assert.Equal(5, player.Lives);
        Assert.Null(Find<Heart>());
    }

    [Fact]
    public void FallRestartsTheLevelForThePlayerOnly()
    {
        Place(Find<Monster>(), 16.0f);
        Play("1");
        Assert.True(player);
        Place(player, 16.0f);
        Play("1");
        Assert.False(player);
        Assert.Equal(0.0, Find<Character>().transform.position.x, 3);
    }

    [Fact]
    public void OnePlayerBulletRemovesAMonster()
    {
        Monster monster = Find<Monster>();
        Play("1 Horizontal=-1");
        Shoot();
        Bullet bullet = Find<Bullet>();
        Play("50");
        Assert.False(monster);
        Assert.False(bullet);
    }

    [Fact]
    public void CaretakerChasesBitesEveryRateFramesAndDiesAfterFiveHits()
    {
        Caretaker caretaker = Find<Caretaker>();
        Place(caretaker, 9.0f);
        Place(player, 7.8f);
        Play("1");
        Assert.True(caretaker.transform.position.x < 9.0f);
        Place(caretaker, 7.8f);
        Play("1");
        Assert.Equal(4, player.Lives);
        Play("9");
        Assert.Equal(4, player.Lives);
        Play("1");
        Assert.Equal(3, player.Lives);
        for (int i = 0; i < 5; i++)
        {
            caretaker.ReceiveDamage();
        }
        Play("1");
        Assert.False(caretaker);
        Assert.Contains("sound: Enemy", output.ToString());
    }

    [Fact]
    public void CaretakerTurnsAtTheLedgeAndAtAMonsterAndStaysPutInTheAir()
    {
        Caretaker caretaker = Find<Caretaker>();
        Place(caretaker, 13.01f);
        Play("12");
        float x = caretaker.transform.position.x;
        Play("1");
        Assert.True(caretaker.transform.position.x < x);
        Place(caretaker, 5.51f);
        Play("12");
        x = caretaker.transform.position.x;
        Play("1");
        Assert.True(caretaker.transform.position.x > x);
        Place(caretaker, 9.0f, 5.0f);
        Play("1");
        Assert.Equal(9.0, caretaker.transform.position.x, 3);
    }

    [Fact]
    public void HurtCaretakerChasesThePlayerOutsideItsZone()
    {
        Caretaker caretaker = Find<Caretaker>();
        Place(player, 5.2f);
        Play("100");
        Place(caretaker, 9.0f);
        Play("1 Fire1");
        Play("40");
        Assert.Equal(4, caretaker.Lives);
        float x = caretaker.transform.position.x;
        Play("1");
        Assert.True(caretaker.transform.position.x < x);
    }

    [Fact]
    public void SisterThrowsAtThePlayerInHerZoneAndDiesAfterThreeHits()
    {
        Sister sister = Find<Sister>();
        Place(player, -11.0f);
        Play("59");
        Assert.Null(Find<Bullet>());
        Play("1");
        Assert.Same(sister.gameObject, Find<Bullet>().Parent);
        Assert.Contains("sound: Throw", output.ToString());
        Place(player, -10.0f);
        Play("1 Horizontal=-1");
        for (int i = 0; i < 3; i++)
        {
            Shoot();
        }
        Play("30");
        Assert.False(sister);
        Assert.Contains("sound: Enemy", output.ToString());
    }

    [Fact]
    public void BoxShowsItsDamageAndBreaksAfterThreeBullets()
    {
        DestroyObject box = Find<DestroyObject>();
        Shoot();
        Play("30");
        Assert.Equal(2, box.Lives);
        Assert.Contains("sound: Crash", output.ToString());
        Assert.False(box.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(box.transform.GetChild(1).gameObject.activeSelf);
        Shoot();
        Play("30");
        Assert.False(box.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(box.transform.GetChild(2).gameObject.activeSelf);
        DestroyObject spare = Object.Instantiate(box, new Vector3(-2.0f, 0.5f), box.transform.rotation);
        Shoot();
        Play("30");
        Assert.False(box);
        Play("1 Horizontal=-1");
        Shoot();
        Bullet bullet = Find<Bullet>();
        Object.Instantiate(bullet, bullet.transform.position, bullet.transform.rotation);
        Play("30");
        Assert.False(spare);
    }

    [Fact]
    public void GameStartsPausedThePauseKeyTogglesAndTheMenuResumesAndQuits()
    {
        Program.Start();
        Play("1");
        Assert.Equal(0.0f, Time.timeScale);
        Assert.True(Program.Panel.activeSelf);
        Assert.False(Find<Character>().enabled);
        Play("1 Play");
        Assert.Equal(1.0f, Time.timeScale);
        Assert.False(Program.Panel.activeSelf);
        Assert.True(Find<Character>().enabled);
        Play("1 Escape");
        Assert.Equal(0.0f, Time.timeScale);
        Play("1 Escape");
        Assert.Equal(1.0f, Time.timeScale);
        Play("1 Escape");
        Play("1 Exit");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void CameraTrailsThePlayerAtMinusTen()
    {
        Play("60 Horizontal");
        Vector3 camera = Find<CameraController>().transform.position;
        Assert.InRange(camera.x, 0.5f, 2.9f);
        Assert.Equal(-10.0f, camera.z);
    }

    [Fact]
    public void SoundsPlayByNameAndAnUnknownNamePlaysNothing()
    {
        output.GetStringBuilder().Clear();
        SoundManager.PlaySound("Throw");
        SoundManager.PlaySound("throw");
        Assert.Equal("sound: Throw", output.ToString().Trim());
    }

    private static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    private static void Place(Component unit, float x, float y = 0.5f)
    {
        unit.transform.position = new Vector3(x, y);
    }

    private static void Play(string line)
    {
        Program.Play(line);
    }

    private static void Shoot()
    {
        Play("100");
        Play("1 Fire1");
    }

    private Rigidbody2D Body()
    {
        return player.GetComponent<Rigidbody2D>();
    }

    private CharState2 State()
    {
        return (CharState2)player.GetComponent<Animator>().GetInteger("State2");
    }
}
