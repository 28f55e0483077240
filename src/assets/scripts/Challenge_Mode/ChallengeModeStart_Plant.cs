using UnityEngine;

/// <summary>
/// Sets ChallengeMode on the assigned bigPod first, then runs the base move of the player onto
/// bossTrigger.
/// </summary>
public class ChallengeModeStart_Plant : ChallengeModeStart
{
	public BigPod_Script bigPod;

	public override void StartChallenge()
	{
		bigPod.ChallengeMode = true;
		base.StartChallenge();
	}
}
