/*
 * Singleton with no state; its constructor and private Initialize are empty, and LoadGameData is
 * an empty virtual hook for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using Lanretor.Util;

public class GameDataManagerOld : SingletonBehaviour<GameDataManagerOld>
{
	public GameDataManagerOld()
	{

	}

	#region Initialization (Obsolete)
	private void Initialize()
	{
	}

	protected virtual void LoadGameData(Dictionary<string, UserDataRecord> data)
	{
	}
	#endregion
}
