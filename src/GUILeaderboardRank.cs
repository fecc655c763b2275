/*
 * Shows the local player's leaderboard rank in a TextMesh, prefixed by _InitText. SetRank(string)
 * first writes an empty or fallback text, then subscribes to the wrapper's score event and
 * requests the player's score for that leaderboard. The handler ignores results for other
 * categories and unsubscribes after the matching one. The other setters write a rank or score
 * directly and fall back to the localized "ID_M_5" text when none is given.
 */
using UnityEngine;
	
public class GUILeaderboardRank : MonoBehaviour
{
	public TextMesh		_TextMesh;
	public string		_InitText;
	/// <summary>
	/// When true, nothing is shown until a real rank arrives; when false, the "ID_M_5" fallback is
	/// shown meanwhile.
	/// </summary>
	public bool			_ShowOnlyIfAvailable = true;
	
	/// <summary>
	/// Category of the pending request; results for any other leaderboard are dropped.
	/// </summary>
	string				m_strSelectedLeaderboard = string.Empty;
	
	void Awake()
	{
	}
	
	void OnDestroy()
	{
		IDGameCenterWrapper.EventLocalPlayerScoreRetrievedSuccess -= EvRetrieveRankCompleted;
	}
	
	public void SetRank(string strLeaderboardID)
	{
		if(_ShowOnlyIfAvailable)
			_TextMesh.text = string.Empty;
		else
			_TextMesh.text = _InitText + TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");//my-rank
		
		m_strSelectedLeaderboard = strLeaderboardID;
		
		// Removing before adding keeps repeated SetRank calls from subscribing the handler twice.
		IDGameCenterWrapper.EventLocalPlayerScoreRetrievedSuccess -= EvRetrieveRankCompleted;
		IDGameCenterWrapper.EventLocalPlayerScoreRetrievedSuccess += EvRetrieveRankCompleted;
		TSingleton<IDGameCenterWrapper>.singleton.RetrieveLocalPlayerScore(strLeaderboardID, false);
	}
	
	public void SetRank(int nRank)
	{
		// A rank of zero or below is treated as no rank and shows the fallback text.
		if(nRank>0)
			_TextMesh.text = _InitText + nRank.ToString();
		else
			_TextMesh.text = _InitText + TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");
	}

	public void SetGameCenterScore(IDGameCenterWrapper.GCFriend score)
	{
		// A null score leaves the current text as is when _ShowOnlyIfAvailable is set.
		if(score!=null)
			_TextMesh.text = _InitText + score._Rank.ToString();
		else if(!_ShowOnlyIfAvailable)
			_TextMesh.text = _InitText +TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");
	}

	
	public void SetGameCenterScore(string strScore)
	{
		if(!string.IsNullOrEmpty(strScore))
			_TextMesh.text = _InitText + strScore;
		else if(!_ShowOnlyIfAvailable)
			_TextMesh.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");
	}
	
	void EvRetrieveRankCompleted(IDGameCenterWrapper.GCFriend gcFriend)
	{
		// Only the reply for the last requested leaderboard counts; the handler stays subscribed
		// until that reply arrives.
		if(gcFriend._Category == m_strSelectedLeaderboard)
		{
			SetRank(gcFriend._Rank);
			IDGameCenterWrapper.EventLocalPlayerScoreRetrievedSuccess -= EvRetrieveRankCompleted;
		}
	}
}
