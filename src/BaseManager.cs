/*
 * Base for manager behaviours, which must implement Initialize and SaveData.
 */
using UnityEngine;
using Lanretor.Util;

public abstract class BaseManager : BaseBehaviour
{
    public abstract void Initialize();

    public abstract void SaveData();
}
