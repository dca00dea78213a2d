using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Job 16: stealth enemies patrol between their targets, see the player, chase it and kill it.
public class EnemyTests : World
{
	[Fact]
	public void RobotPatrolsBetweenItsTargetsWhileThePlayerIsOutOfSight()
	{
		enemySc enemy = null;
		Vector3 a = new Vector3(-12, 1, 10), b = new Vector3(12, 1, 10);
		Level l = Level.Build(_ => enemy = Level.Enemy(a, b));
		Light light = enemy.spotlight.GetComponent<Light>();
		NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();

		bool atA = false, atB = false;
		for (int i = 0; i < 1500 && !(atA && atB); i++)
		{
			EngineHost.Step();
			atA |= Vector3.Distance(enemy.transform.position, a) < 1.1f;
			atB |= Vector3.Distance(enemy.transform.position, b) < 1.1f;
			Assert.Equal(Color.white, light.color);
			Assert.True(agent.speed < 1.9f, "easy mode (the saved default) patrols at most 1.7 x 1.1, not " + agent.speed);
		}
		Assert.True(atA && atB, "visited A " + atA + ", B " + atB);
		Assert.True(l.player.alive);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void RobotThatSeesThePlayerTurnsRedChasesAndKillsIt()
	{
		// The robot starts at either target facing +z, with the player 6.3 ahead of it, 18 degrees off its line.
		enemySc enemy = null;
		Level l = Level.Build(_ => enemy = Level.Enemy(new Vector3(-2, 1, -6), new Vector3(2, 1, -6)));
		Light light = enemy.spotlight.GetComponent<Light>();
		Vector3 start = enemy.transform.position;

		StepUntil(() => light.color == Color.red, 20);
		EngineHost.Step(5);
		Assert.True(Vector3.Distance(enemy.transform.position, l.player.transform.position) < Vector3.Distance(start, l.player.transform.position));
		StepUntil(() => !l.player.alive, 100);
		Assert.True(enemy.GetPlayerCaught());
		Assert.Empty(EngineHost.Exceptions);
	}
}
