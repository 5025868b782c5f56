/*
 * Checks the daily challenge pick: with an old date stored under "last_ch", starting the challenge
 * components leaves exactly one challenge active. After a restart on the same day, the same
 * challenge stays active even when the random generator is seeded so that a new draw would choose
 * another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ChallengeTests
{
	static challengeImplementation[] StartChallenges ()
	{
		var go = new GameObject("Challenges");
		go.AddComponent<challenge_eat>();
		go.AddComponent<challenge_playRounds>();
		go.AddComponent<challenge_highscore>();
		go.AddComponent<ChallengeTimer>();
		var challenges = go.GetComponents<challengeImplementation>();
		foreach (var c in challenges) c._challengeProgressTexts.challengeProgressValue = new GameObject("Progress").AddComponent<UnityEngine.UI.Text>();
		Engine.Frame();
		return challenges;
	}

	[Fact]
	public void ANewDayMakesExactlyOneChallengeActiveAndTheSameDayKeepsIt ()
	{
		Engine.Reset();
		SecurePlayerPrefs.SetString("last_ch", "01/01/2000", true);
		var first = StartChallenges();
		Assert.Single(first, c => c._cState.active);
		string active = first.First(c => c._cState.active).GetType().Name;

		Engine.Reset(false);
		// A seed whose first pick differs, so that a second draw would show.
		int seed = 1;
		// Tries seeds from 1 upward until Random.Range(0, 3) gives an index other than the active
		// challenge's position among the three components, so a second draw would be seen as a
		// different challenge.
		while (true) { Random.InitState(seed); if (Random.Range(0, 3) != System.Array.IndexOf(first, first.First(c => c._cState.active))) break; seed++; }
		Random.InitState(seed);
		var second = StartChallenges();
		Assert.Single(second, c => c._cState.active);
		Assert.Equal(active, second.First(c => c._cState.active).GetType().Name);
		Assert.Empty(Engine.exceptions);
	}
}
