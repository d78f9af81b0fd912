/*
 * Holds a read-only snapshot of one side of a sync conflict: its coin count, save timestamp, and
 * whether it is the local copy (true) or the cloud copy (false).
 */
using System;

public class CloudSyncData
{
    int _coins;
    DateTime _timestamp;
    bool _willKeepLocal;

    public CloudSyncData(bool willKeepLocal, int coins, DateTime timestamp)
    {
        _willKeepLocal = willKeepLocal;
        _coins = coins;
        _timestamp = timestamp;
    }

    public int Coins
    {
        get { return _coins; }
    }

    public DateTime Timestamp
    {
        get { return _timestamp; }
    }

    public bool WillKeepLocal
    {
        get { return _willKeepLocal; }
    }
}
