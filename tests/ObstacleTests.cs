/*
 * Checks Obstacle's rules on bare obstacles: the impact strength a hit needs to count, the
 * piercing level needed to go through, and that breaking an exploding barrel plays its explosion.
 */
using UnityEngine;
using Xunit;

public class ObstacleTests
{
	static T Make<T>(ImpactStrength minimumImpact, int health) where T : Obstacle
	{
		T obstacle = new GameObject("obstacle").AddComponent<T>();
		obstacle.breakable = true;
		obstacle.minimumImpact = minimumImpact;
		obstacle.health = health;
		return obstacle;
	}

	[Fact]
	public void OnlyHitsAtTheMinimumImpactOrAboveDamageAndTheLastBreaksIt()
	{
		World.Clean();
		Obstacle wall = Make<Obstacle>(ImpactStrength.Medium, 2);

		// Low is below the Medium minimum, so this hit is ignored.
		wall.Hit(1, ImpactStrength.Low);
		Assert.Equal(2, wall.health);
		wall.Hit(1, ImpactStrength.Medium);
		Assert.Equal(1, wall.health);
		wall.Hit(1, ImpactStrength.All);
		// After a frame the wall destroyed by its last hit compares equal to null.
		Host.Step(0.1f);
		Assert.True(wall == null);

		Obstacle onlyAll = Make<Obstacle>(ImpactStrength.All, 1);
		// High is below All, so an obstacle that needs All takes no damage.
		onlyAll.Hit(1, ImpactStrength.High);
		Assert.Equal(1, onlyAll.health);
	}

	[Fact]
	public void PiercingMustReachTheObstaclesLevel()
	{
		World.Clean();
		Obstacle wood = Make<Obstacle>(ImpactStrength.Low, 1);
		wood.piercing = Piercing.Wood;

		Assert.False(wood.CanPierce(Piercing.Flesh));
		Assert.True(wood.CanPierce(Piercing.Wood));
		Assert.True(wood.CanPierce(Piercing.Metal));
	}

	[Fact]
	public void BreakingAnExplodingBarrelPlaysItsExplosion()
	{
		World.Clean();
		ExplodingBarrel barrel = Make<ExplodingBarrel>(ImpactStrength.Low, 1);
		Animation explosion = barrel.gameObject.AddComponent<Animation>();
		explosion.AddClip(new AnimationClip("explode", 1));

		barrel.Hit(1, ImpactStrength.Low);

		Assert.True(explosion.isPlaying);
	}
}
