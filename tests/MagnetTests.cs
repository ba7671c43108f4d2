/*
 * Builds a player whose kinematic rigidbody carries a Magnet and a trigger sphere of radius 5,
 * plus a trigger coin 3 units away. It then checks that only an enabled magnet moves the coin.
 */
using UnityEngine;
using Xunit;

public class MagnetTests
{
	static Pickup Coin(Vector3 position)
	{
		GameObject coin = new GameObject("coin");
		coin.transform.position = position;
		coin.AddComponent<BoxCollider>().isTrigger = true;
		Pickup pickup = coin.AddComponent<Pickup>();
		pickup.pickupType = PickupType.Coin;
		return pickup;
	}

	static Magnet Player()
	{
		GameObject player = new GameObject("player");
		player.AddComponent<Rigidbody>().isKinematic = true;
		SphereCollider field = player.AddComponent<SphereCollider>();
		field.isTrigger = true;
		field.radius = 5;
		return player.AddComponent<Magnet>();
	}

	[Fact]
	public void AnEnabledMagnetPullsACoinThatEntersItsField()
	{
		World.Clean();
		Magnet magnet = Player();
		Pickup coin = Coin(new Vector3(3, 0, 0));
		// The first step already sends the trigger enter of field and coin, before the magnet is
		// enabled.
		Host.Step(0.1f);
		magnet.Enable();

		Host.Run(0.5f, 0.1f);

		Assert.True(coin.transform.position.x < 2.5f);
	}

	[Fact]
	public void ADisabledMagnetLeavesCoinsWhereTheyAre()
	{
		World.Clean();
		Magnet magnet = Player();
		Pickup coin = Coin(new Vector3(3, 0, 0));

		Host.Run(0.5f, 0.1f);

		Assert.False(magnet.IsEnabled());
		Assert.Equal(3, coin.transform.position.x, 3);
	}
}
