/*
 * Adds nothing to ChallengeModeStart; it keeps the base StartChallenge, which moves the player
 * onto bossTrigger.
 */
using UnityEngine;

public class ChallengeModeStart_Jelly : ChallengeModeStart
{
}
