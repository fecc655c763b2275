/*
 * A tower place that, on a tower drop, also starts its linked decoration if that starter is
 * enabled.
 */
using UnityEngine;

public class TowerPlaceAnim : TowerPlace
{
	public InteractiveDecoStarter _DecoStarter;
	
	public override void OnDropTower()
	{
		base.OnDropTower();
		
		if( _DecoStarter.enabled )
		{
			_DecoStarter.ActivateDeco();
		}
	}
}
