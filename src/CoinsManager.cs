/*
 * Spawns coin objects worth a given amount of money, keeps coins and power-ups under two parent
 * objects, and saves and restores coins through PlayerPrefsWrapper. CreateCoins splits a value
 * into the largest denominations first. Every coin comes from CreateCoin, which instantiates the
 * prefab, reparents it and raises EventCoinCreated. The two parents act as registries, since
 * restart, bonus-stage end, deactivation and saving all walk their children.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Managers/CoinsManager")]
public class CoinsManager : MonoBehaviour
{
	public static CoinsManager instance;
	
	public GameObject _LevelCoin;
	
    public GameObject _CoinsParent;
	public GameObject _PowerUpsParent;
    
	public float _CoinValue = 10.0f;
	public float _CoinMaxValue = 100.0f;
	public float _CoinMaxValue2 = 500.0f;
	
	private bool m_bStartFinished = false;
	
	public bool StartFinished
	{
		get
		{
			return m_bStartFinished;
		}
	}
	
	public delegate void delegateEvGameObject( GameObject goObject );
	public static event delegateEvGameObject EventCoinCreated;
	
	void Awake () 
	{
		if (instance != null) 
		{
			Debug.Log ("Warning:  Already an instance of a manager.  Should only be one class "+name, this);	
		}		
		instance = this;		
	}
	
	public void Start ()
	{
		m_bStartFinished = true;
	}
	
	public void AddCoin( GameObject goCoin )
	{
		goCoin.transform.parent = _CoinsParent.transform;
	}
	
	public void AddPowerUp( GameObject goPowerUp )
	{
		goPowerUp.transform.parent = _PowerUpsParent.transform;
	}
	
	public void RestartStage()
	{
		// usuwamy wszystkie monety
        for(int i = _CoinsParent.transform.childCount - 1; i >=0;--i)
			Destroy(_CoinsParent.transform.GetChild(i).gameObject);
		
		// usuwamy power upy
	  	for(int i = _PowerUpsParent.transform.childCount - 1; i >=0;--i)
			Destroy(_PowerUpsParent.transform.GetChild(i).gameObject);
	}
	
	public void EvEndGame()
	{
	}
	
	public void EvEndBonusStage()
	{
		// Every child must carry a Coin component, or GetComponent returns null and the call
		// throws.
		for(int i = _CoinsParent.transform.childCount - 1; i >=0;--i)
			_CoinsParent.transform.GetChild(i).gameObject.GetComponent<Coin>().EvEndBonusStage();
	}
	
	/// <summary>
	/// The top two tiers are used only when the value is at least twice the tier, and they make one
	/// coin fewer than would fit. Example with 1250: one 500 coin leaves 750, six 100 coins leave
	/// 150, then fifteen 10 coins, and 1250 is returned. A remainder below _CoinValue, such as the
	/// 5 in 1255, makes no coin.
	/// </summary>
	public float CreateCoins( Vector3 vPos, Vector3 splineDir, float fValue )
	{
		int numBigCoins = 0;
		
		if( fValue >= 2*_CoinMaxValue2 )
		{
			numBigCoins = (int)(fValue/_CoinMaxValue2);
			numBigCoins = numBigCoins - 1;
			
			for( int i = 0; i < numBigCoins; i++ )
			{
				GameObject goCoin  = CreateCoin( vPos );
				
				Coin pkCoin = goCoin.GetComponent<Coin>();
			
				pkCoin.SetMoney( _CoinMaxValue2 );
				pkCoin.SetSplineDir(splineDir);
			}
			
			fValue -= numBigCoins*_CoinMaxValue2;
		}
		
		// Kept here because numBigCoins is reused for the middle tier.
		int numMax2Coins = numBigCoins;
		numBigCoins = 0;
		if( fValue >= 2*_CoinMaxValue )
		{
			numBigCoins = (int)(fValue/_CoinMaxValue);
			numBigCoins = numBigCoins - 1;
			
			for( int i = 0; i < numBigCoins; i++ )
			{
				GameObject goCoin  = CreateCoin( vPos );
				
				Coin pkCoin = goCoin.GetComponent<Coin>();
			
				pkCoin.SetMoney( _CoinMaxValue );
				pkCoin.SetSplineDir(splineDir);
			}
			
			fValue -= numBigCoins*_CoinMaxValue;
		}
		
		int numCoins = (int)(fValue/_CoinValue);
		for( int i = 0; i < numCoins; i++ )
		{
			GameObject goCoin  = CreateCoin( vPos );
			
			Coin pkCoin = goCoin.GetComponent<Coin>();
			
			pkCoin.SetMoney( _CoinValue );
			pkCoin.SetSplineDir(splineDir);
		}
		
		// The total returned is the value of every coin made.
		return numCoins*_CoinValue + numBigCoins*_CoinMaxValue + numMax2Coins*_CoinMaxValue2;
	}
	
	public GameObject CreateCoin( Vector3 vPosition )
	{
		// The coin spawns with the prefab's local rotation and is parented and announced before
		// the caller sets its money.
		GameObject go = Instantiate(_LevelCoin, vPosition, _LevelCoin.transform.localRotation ) as GameObject;
		
		AddCoin( go );
		
		EvCreateCoin( go );
		
		return go;
	}
	
	public void EvCreateCoin( GameObject goCoin )
	{
		if( EventCoinCreated != null )
		{
			EventCoinCreated( goCoin );
		}
	}
	
	public GameObject CreateCoin( )
	{
		return CreateCoin( Vector3.zero );
	}
	
	public void DeactivateAllCoins()
	{

		for(int i = 0; i < _CoinsParent.transform.childCount;++i)
					_CoinsParent.transform.GetChild(i).GetComponent<Coin>().SetActiveTime(0.0f);

	}
	
	public void SaveGame()
	{
		// Writes the coin count and one key per coin, SaveCoin0 upward, which Load reads back.
		PlayerPrefsWrapper.SetIntSecure("SaveNumCoins", _CoinsParent.transform.childCount );
		
		for(int i = 0; i < _CoinsParent.transform.childCount;++i)
		{
			
			_CoinsParent.transform.GetChild(i).gameObject.GetComponent<Coin>().Save("SaveCoin"+i);
		}
	}
	
	public void Load()
	{
		int saveCoinsNum = PlayerPrefsWrapper.GetIntSecure("SaveNumCoins", 0 );
		// The count key is deleted once read, so a second Load with no SaveGame in between creates
		// no coins.
		PlayerPrefsWrapper.DeleteKeySecure("SaveNumCoins");
		
		GameObject go;
		for ( int i = 0; i < saveCoinsNum; ++i )
		{
			go = CreateCoin();
			// Each coin spawns at the origin, then SendMessage passes its save key to LoadCoin
			// methods on that object.
			go.SendMessage("LoadCoin", "SaveCoin"+i );
			
		}
	}
}
