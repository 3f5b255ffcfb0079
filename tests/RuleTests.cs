/*
 * Pins the rules behind the scene's behaviours: which of the sprites a heading picks and whether
 * it mirrors, which step sound wins when surfaces overlap or the rare background is on, and how
 * the enemy's heading is forced back toward the border.
 */
using System;
using UnityEngine;
using Xunit;
using ZennoVia.EnumList;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests
{
    [Theory]
    [InlineData(0, 1, 0, 1)]
    [InlineData(1, 1, 1, -1)]
    [InlineData(1, 0, 2, -1)]
    [InlineData(1, -1, 3, -1)]
    [InlineData(0, -1, 4, 1)]
    [InlineData(-1, -1, 3, 1)]
    [InlineData(-1, 0, 2, 1)]
    [InlineData(-1, 1, 1, 1)]
    public void Pose_EightWaysAndAZeroDirectionKeepsIt(float x, float y, int index, int scaleSign)
    {
        // The zero move after each heading must leave the pose alone; up is sprite 0, down 4,
        // sides 2, diagonals 1 and 3, and rightward headings mirror to -1.
        var scene = new Scene();
        var sprite = scene.player.transform.GetChild(0).GetComponent<SpriteRenderer>();
        scene.Post(EVENT_TYPE.PLAYER_MOVE, new Vector3(x, y));
        scene.Post(EVENT_TYPE.PLAYER_MOVE, Vector3.zero);
        Assert.Equal(index, Array.IndexOf(scene.player.directionList, sprite.sprite));
        Assert.Equal(scaleSign, Math.Sign(scene.player.transform.localScale.x));
    }

    [Fact]
    public void Surface_RainIsTakenFirstThenGrass_GrassAlone_RareBackgroundFreezesChanges()
    {
        var scene = new Scene();
        // With rain and grass stacked at the origin, the first frame picks rain and the next picks
        // grass.
        scene.rain.transform.position = scene.grass.transform.position = Vector3.zero;
        scene.Run(1f / 60);
        Assert.Same(scene.sound.footRainSound, Scene.Field<AudioSource>(scene.player, "footSound"));
        scene.Run(1f / 60);
        Assert.Same(scene.sound.footGrassSound, Scene.Field<AudioSource>(scene.player, "footSound"));

        scene = new Scene();
        scene.Post(EVENT_TYPE.PLAYER_MOVE, new Vector3(1, 0));
        scene.Run(1.6f);
        Assert.Same(scene.sound.footGrassSound, Scene.Field<AudioSource>(scene.player, "footSound"));

        scene = new Scene();
        // While the rare background is on the sound stays on ground even on the walk into rain;
        // one frame after it goes off, rain is picked.
        scene.Post(EVENT_TYPE.CHANGE_RARE_BACK, true);
        scene.Post(EVENT_TYPE.PLAYER_MOVE, new Vector3(-1, 0));
        scene.Run(1.6f);
        Assert.Same(scene.sound.footGroundSound, Scene.Field<AudioSource>(scene.player, "footSound"));
        scene.Post(EVENT_TYPE.CHANGE_RARE_BACK, false);
        scene.Run(1f / 60);
        Assert.Same(scene.sound.footRainSound, Scene.Field<AudioSource>(scene.player, "footSound"));
    }

    [Theory]
    [InlineData(11, -5, 1, 1)]
    [InlineData(7, 0, 0, 1)]
    [InlineData(11, 5, 1, -1)]
    [InlineData(15, 0, 0, -1)]
    public void Enemy_OutsideAnEdgeHasThatAxisForcedInward(float x, float y, int axis, int sign)
    {
        var enemy = new Scene().enemy;
        var before = Scene.Field<Vector3>(enemy, "dir");
        enemy.transform.position = new Vector3(x, y);
        // Two calls show the forced sign holds instead of flipping back, and the other axis keeps
        // its value; x = 7, left of 8, makes dir.x positive.
        for (int call = 0; call < 2; ++call)
        {
            enemy.PushObjectBackInFrustum(enemy.transform);
            var dir = Scene.Field<Vector3>(enemy, "dir");
            Assert.Equal(sign, Math.Sign(axis == 0 ? dir.x : dir.y));
            Assert.Equal(axis == 0 ? before.y : before.x, axis == 0 ? dir.y : dir.x);
        }
    }
}
