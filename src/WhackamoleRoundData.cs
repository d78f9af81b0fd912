using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Round settings by round number; a round with no entry keeps the previous one.
/// </summary>
[CreateAssetMenu]
public class WhackamoleRoundData : ScriptableObject
{
    public List<WhackamoleRound> rounds;
}
