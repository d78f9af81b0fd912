/*
 * Shop asset for a powerup tied to one game type. GetGameName gives the English name that info
 * modals later match for translation.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class PowerupShopItem : ShopItem {
	public GameType gameType;
	public PowerupType powerupType;

	public string GetGameName() {
		switch (gameType) {
			case GameType.AlienWhacker:
				return "Alien Whacker";

			case GameType.CoinPusher:
				return "Coin Pusher";

			case GameType.UFOCatcher:
				return "UFO Catcher";

			case GameType.HoopHero:
				return "Hoop Hero";

			// Any other game type yields an empty name, which matches no translation case.
			default:
				return string.Empty;
		}
	}
}
