using UnityEngine;

/// <summary>
/// Adds nothing to ChallengeModeStart; it keeps the base StartChallenge, which moves the player
/// onto bossTrigger.
/// </summary>
public class ChallengeModeStart_Spider : ChallengeModeStart
{
}
