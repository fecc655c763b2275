using UnityEngine;
using System;

/// <summary>
/// A monster that, on dying, throws out a boss coin (a Coin with a GemLikeCoin) worth _CoinMoney.
/// </summary>
[AddComponentMenu("Scripts/Stage/MonsterBoss")]
public class MonsterBoss : Monster
{
	public static event Action<MonsterBoss> EventBossStartedDying;

	public GameObject _BossCoin;
	public float _CoinMoney = 500.0f;

	protected override void EvStartDying()
	{
		if (EventBossStartedDying != null)
			EventBossStartedDying(this);

		GameObject goCoin = Instantiate(_BossCoin, transform.position, _BossCoin.transform.localRotation) as GameObject;
		CoinsManager.instance.AddCoin(goCoin);
		CoinsManager.instance.EvCreateCoin(goCoin);
		goCoin.GetComponent<Coin>().SetMoney(_CoinMoney);
		goCoin.GetComponent<GemLikeCoin>().Activate(this);
	}
}
