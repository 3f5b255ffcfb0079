/*
 * Drives the example scene through posted events and simulated time, then checks what each
 * behaviour leaves behind: walking, pooled footprints that fade, surface step sounds, light and
 * background sorting, music box volume, game over and clear, sub-zone events, enemy drift and map
 * setup. Each test builds a fresh Scene, Post sends an event, Run advances time, and Field reads a
 * named field of a component.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZennoVia.EnumList;

/// <summary>Each job through the example's scene, as typed input drives it.</summary>
public class JobTests
{
    /// <summary>
    /// Passing an existing scene continues the walk in it, so one test can chain moves from where
    /// the player stopped.
    /// </summary>
    private static Scene Walk(float x, float y, float seconds, Scene scene = null)
    {
        scene = scene ?? new Scene();
        scene.Post(EVENT_TYPE.PLAYER_MOVE, new Vector3(x, y));
        scene.Run(seconds);
        return scene;
    }

    private static AudioSource FootSound(Scene scene) => Scene.Field<AudioSource>(scene.player, "footSound");

    /// <summary>
    /// Only active pool objects count as prints on screen; inactive ones have gone back to the
    /// pool.
    /// </summary>
    private static SpriteRenderer[] Prints(Scene scene) =>
        scene.footPool.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<SpriteRenderer>()).ToArray();

    [Fact]
    public void Walk_MovesAtSpeedUntilPointUp()
    {
        var scene = Walk(1, 0, 1f);
        // Reaching x = 2 after one second at heading (1, 0) pins the speed; POINT_UP must then
        // halt movement and clear isMove.
        Assert.Equal(2f, scene.player.transform.position.x, 2);
        Assert.True(scene.player.anim.GetBool("isMove"));

        scene.Post(EVENT_TYPE.POINT_UP);
        scene.Run(0.5f);
        Assert.Equal(2f, scene.player.transform.position.x, 2);
        Assert.False(scene.player.anim.GetBool("isMove"));
    }

    [Fact]
    public void Footprints_EachStepTurnedAndMirrored_FadeAndGoBackToThePool()
    {
        var scene = Walk(0, 1, 1.1f);
        var prints = scene.footPool.objects.Where(o => o.activeSelf).ToArray();
        // After 1.1 seconds there are three prints, each turned to face up and mirrored on
        // alternating steps, the first at the starting height.
        Assert.Equal(3, prints.Length);
        Assert.All(prints, p => Assert.Equal(1f, p.transform.up.y, 3));
        Assert.Equal(new[] { 1, -1, 1 }, prints.Select(p => Math.Sign(p.transform.localScale.x)));
        Assert.Equal(0f, prints[0].transform.position.y, 2);
        Assert.True(FootSound(scene).isPlaying);

        scene.Post(EVENT_TYPE.POINT_UP);
        scene.Run(2.25f);
        // After POINT_UP the prints fade: 2.25 s later the first sits between 0.1 and 0.4 alpha,
        // and 1.6 s after that all are back in the pool.
        Assert.InRange(prints[0].GetComponent<SpriteRenderer>().color.a, 0.1f, 0.4f);
        scene.Run(1.6f);
        Assert.Empty(Prints(scene));

        // A new walk reuses the first pooled object and resets its alpha to 0.5 instead of leaving
        // it faded.
        Walk(0, 1, 0.1f, scene);
        Assert.True(prints[0].activeSelf);
        Assert.Equal(0.5f, prints[0].GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void StepSound_FollowsTheGroundAndChangeFoot()
    {
        var scene = Walk(-1, 0, 1.6f);
        // Walking left for 1.6 s reaches rain with a 0.3 s step interval; one more second moves
        // onto bare ground.
        Assert.Same(scene.sound.footRainSound, FootSound(scene));
        Assert.Equal(0.3f, Scene.Field<float>(scene.player, "footCoolTime"));
        scene.Run(1f);
        Assert.Same(scene.sound.footGroundSound, FootSound(scene));

        scene.Post(EVENT_TYPE.CHANGE_FOOT, FootType.SNOW);
        Assert.Same(scene.sound.footSnowSound, FootSound(scene));
        scene.Post(EVENT_TYPE.CHANGE_FOOT, FootType.WOOD);
        Assert.Same(scene.sound.footWoodSound, FootSound(scene));
    }

    [Fact]
    public void Light_TurnsPrintsBlackBehindOrGrayInFront()
    {
        var scene = new Scene();
        scene.Post(EVENT_TYPE.SWITCH_LIGHT, true);
        var newest = Prints(Walk(0, 1, 0.6f, scene)).Last();
        // With the light on, the newest print turns black at order -9; a rare background moves all
        // prints to -4, and light off gives gray 0.5 at order 1.
        Assert.Equal((0f, -9), (newest.color.r, newest.sortingOrder));

        scene.Post(EVENT_TYPE.CHANGE_RARE_BACK, true);
        scene.Post(EVENT_TYPE.SWITCH_LIGHT, true);
        Assert.All(Prints(scene), p => Assert.Equal(-4, p.sortingOrder));

        scene.Post(EVENT_TYPE.SWITCH_LIGHT, false);
        Assert.All(Prints(scene), p => Assert.Equal((0.5f, 1), (p.color.r, p.sortingOrder)));
    }

    [Fact]
    public void RareBackground_HidesAndShowsTheScenery()
    {
        var scene = new Scene();
        var renderer = scene.scenery.GetComponent<SpriteRenderer>();
        scene.Post(EVENT_TYPE.CHANGE_RARE_BACK, true);
        Assert.False(renderer.enabled);
        scene.Post(EVENT_TYPE.CHANGE_RARE_BACK, false);
        Assert.True(renderer.enabled);
    }

    [Fact]
    public void Scenery_SortsBehindWhenAboveThePlayer()
    {
        var scene = new Scene();
        scene.Run(0.1f);
        Assert.Equal(-3, scene.scenery.GetComponent<SpriteRenderer>().sortingOrder);
        Walk(0, 1, 1.5f, scene);
        Assert.Equal(-1, scene.scenery.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void MusicBox_VolumeFollowsFacingAndDistance_OffMusicFadesIt()
    {
        var scene = Walk(0, -1, 1f);
        // Walking down away from the box gives 0.2 to 0.25; turning up and closing in raises it
        // through 0.55 to 0.6, then to at least 0.8.
        Assert.InRange(scene.musicBox.musicBox.volume, 0.2f, 0.25f);
        Walk(0, 1, 3f, scene);
        Assert.InRange(scene.musicBox.musicBox.volume, 0.55f, 0.6f);
        Walk(0, 1, 1f, scene);
        Assert.InRange(scene.musicBox.musicBox.volume, 0.8f, 1f);

        scene.musicBox.OffMusic();
        scene.Run(0.4f);
        Assert.InRange(scene.musicBox.musicBox.volume, 0f, 0.01f);
    }

    [Theory]
    [InlineData(false, "GAME_OVER ENEMY_00")]
    [InlineData(true, "GAME_OVER COFFIN")]
    public void GameOver_OnTouch_StopsTheWalkAndTheSounds(bool coffin, string posted)
    {
        var scene = new Scene();
        // Freezing the enemy means the walk right meets only the obstacle placed at x = 1.5.
        scene.enemy.moveSpeed = 0;
        (coffin ? scene.coffin.transform : scene.enemy.transform).position = new Vector3(1.5f, 0);
        Walk(1, 0, 1f, scene);
        var stoppedAt = scene.player.transform.position;

        // Skip(1) drops the CREATE_ENEMY that map setup posts first, leaving exactly one game-over
        // event naming what was touched.
        Assert.Equal(new[] { posted }, scene.posted.Skip(1));
        Assert.True(scene.player.damagePanel.activeSelf);
        Assert.False(scene.player.thisCol.enabled);
        Assert.True(FootSound(scene).mute);
        Assert.False(scene.enemy.GetComponent<AudioSource>().isPlaying);
        scene.Run(0.5f);
        Assert.Equal(stoppedAt.x, scene.player.transform.position.x);
    }

    [Fact]
    public void GameClear_OnReachingTheMusicBox()
    {
        var scene = Walk(0, 1, 4f);
        Assert.Equal(new[] { "GAME_CLEAR O_MusicBox" }, scene.posted.Skip(1));
        Assert.False(scene.player.thisCol.enabled);
        Assert.True(FootSound(scene).mute);
        Assert.False(scene.enemy.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SubZones_PostOnEnteringAndLeaving()
    {
        // Walking down enters and leaves the clown zone, posting True then False, and then enters
        // the child zone.
        var scene = Walk(0, -1, 4.2f);
        Assert.Equal(new[] { "APPEAR_CLOWN_SUB True", "APPEAR_CLOWN_SUB False", "APPEAR_CHILD_SUB" }, scene.posted.Skip(1));
    }

    [Fact]
    public void Enemy_DriftsDiagonallyAndStaysInsideTheBorder()
    {
        var scene = new Scene();
        // One frame of enemy travel; the bounds allow that much overshoot past the 8 to 14 by -4
        // to 4 border before it turns back.
        var step = 1.5f / 60;
        for (int frame = 0; frame < 1800; ++frame)
        {
            scene.Run(1f / 60);
            var p = scene.enemy.transform.position;
            Assert.InRange(p.x, 8 - step, 14 + step);
            Assert.InRange(p.y, -4 - step, 4 + step);
        }
        var dir = Scene.Field<Vector3>(scene.enemy, "dir");
        Assert.Equal((1f, 1f), (Math.Abs(dir.x), Math.Abs(dir.y)));
    }

    [Fact]
    public void Map_InitFillsZonesAndPostsCreateEnemy_DisablingHidesEnemiesAndCoffins()
    {
        var scene = new Scene();
        // Setup posts CREATE_ENEMY first, fills one spawn zone and sets the border from (8, 4) to
        // (14, -4).
        Assert.Equal("CREATE_ENEMY O_Map", scene.posted[0]);
        Assert.Single(scene.map.createEnemyZoneList);
        Assert.Equal((8f, 4f, 14f, -4f), (scene.map.borderTopLeft.x, scene.map.borderTopLeft.y, scene.map.borderBottomRight.x, scene.map.borderBottomRight.y));

        scene.map.gameObject.SetActive(false);
        Assert.False(scene.enemy.gameObject.activeSelf);
        Assert.False(scene.coffin.activeSelf);
    }
}
