/*
 * Zooming and firing at the start aim sends a golden bullet that kills the soldier, counted once
 * as a kill and once as a head shot. Parallel runs are off because the tests share static state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    [Fact]
    public void Head_shot_spawns_a_golden_bullet_that_kills_the_soldier()
    {
        Level level = Level.Build().Play();
        Level.Run(0.1f);
        level.gun.Zoom();
        Level.Run(0.1f);

        level.gun.Shoot();
        Assert.True(golden_effect_controller.is_golden_bullet);
        Assert.True(Level.RunUntil(() => !golden_effect_controller.is_golden_bullet));

        Assert.Equal("dead_soldier", level.soldier.tag);
        Assert.True(level.soldier.GetComponent<enemy_damage>().is_dead);
        Assert.Equal(1, GameManager.soldier_killed);
        Assert.Equal(1, GameManager.head_shot_count);
    }
}
