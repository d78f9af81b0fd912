/*
 * GameEvent carrying a coin count, set only through the constructor.
 */
using UnityEngine;

public class OnChangeCoinEvent : GameEvent
{
    public OnChangeCoinEvent( int coinCount )
    {
        CoinCount = coinCount;
    }

    public int CoinCount { get; private set; }
}
