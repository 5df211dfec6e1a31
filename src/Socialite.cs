/*
 * Keeps local achievement progress in step with a Steam-backed SocialiteImpl. Init creates and
 * initialises the impl once. It then polls every half second for up to 10 seconds until the impl
 * is ready, downloads the server achievements and reconciles them with the saved progress.
 * ReportAchievement skips progress already saved locally; it reports at once when connected and
 * otherwise retries for up to 10 seconds. Update ticks the impl every frame.
 */
using System.Collections.Generic;
using System.Collections;

using Steamworks;

using UnityEngine;

public class Socialite : MonoBehaviour 
{
	/// <summary>
	/// Makes Init run once, whether Start reaches it first or an early ReportAchievement does.
	/// </summary>
	public bool loaded = false;

	public SocialiteImpl impl;
	
	/// <summary>
	/// Set only after the download and reconcile both finish.
	/// </summary>
	public bool connected = false;
	
	public Dictionary<string,SoleAchievement> CurrentAchievements;
	
	void Start()
	{
		if(!loaded)
		{
			Init();
		}
	}
	
	void Update()
	{
		impl.DoTick();
	}
	
	void Init()
	{
		if(loaded)
			return;
			
		loaded = true;
		
		impl = new SocialiteSteam();
		
		impl.Initialise();
		
		StartCoroutine(WaitForConnection());

	}
	IEnumerator WaitForConnection()
	{
		// Allows 20 checks, half a second apart. If none succeeds, connected stays false.
		float timeSpent = 0;
		
		while(timeSpent < 10.0f)
		{
			yield return new WaitForSeconds(0.5f);
			timeSpent += 0.5f;
			
			if(impl.IsReady())
			{
				CurrentAchievements = impl.DownloadAchievements();
				ReconcileAcheivements();
				connected = true;
				
				yield break;
			}			
		}
	}
	
	void ReconcileAcheivements()
	{
		Dictionary<string,int> acheivementProgress = SerialisationHelper.GetAcheivementProgresses();
		
		foreach( KeyValuePair<string,SoleAchievement> kvp in CurrentAchievements)
		{
			
			//try, failing which, 0
			int clientHas = acheivementProgress.ContainsKey(kvp.Key) ? acheivementProgress[kvp.Key] : 0;
			int serverHas = kvp.Value.PercentProgress;
			
			// The higher value wins. If the server is ahead, the local save is updated; if the
			// client is ahead, its value is sent to the server. Equal values do nothing.
			if(serverHas > clientHas)
			{
				Debug.Log("Server setting beats client for " + kvp.Key + "setting to " + serverHas);
				SerialisationHelper.SetAchievementProgress(kvp.Key,serverHas);
			}
			if(clientHas > serverHas)
			{
				impl.DoReportAchievement(kvp.Key,clientHas);
			}
		}
	}
	
	
	public bool ReportAchievement(string achivementName, int progress)
	{
		if(!loaded)
		{
			Init();
		}
		
		if(SerialisationHelper.GetAcheivementProgress(achivementName) >= progress)
		{
			{//hang to avoid double counts
				return true;	
			}
		}
		
		if(connected)
		{
			DoReportAchievement(achivementName,progress);
		}
		else
		{
			// A separate 10-second retry window; if it ends before connecting, the report is
			// dropped.
			StartCoroutine(OneLastShot(achivementName,progress));
		}
		
		return true;
	}
	
	IEnumerator OneLastShot(string achivementName, int progress)
	{
		float timeSpent = 0;
		
		while(timeSpent < 10.0f)
		{
			yield return new WaitForSeconds(0.5f);
			timeSpent += 0.5f;
			
			if(connected)
			{
				Debug.Log("Second Chance Report");
				DoReportAchievement(achivementName,progress);
				yield break;
			}			
		}
		Debug.Log("Report Timed Out");
	}
	
	
	/// <summary>
	/// The name must be one of the downloaded achievements, because the dictionary indexer throws
	/// otherwise. Only progress beyond the downloaded server value is sent, and it is then saved
	/// locally.
	/// </summary>
	bool DoReportAchievement(string achivementName, int progress)
	{
		int currentlyOnServer = CurrentAchievements[achivementName].PercentProgress;
		
		if(currentlyOnServer >= progress)
		{
			return true;
		}
		
		impl.DoReportAchievement(achivementName,progress);
		
		SerialisationHelper.SetAchievementProgress(achivementName,progress);
		
		return true;
	}

	internal void ResetAcheivements ()
	{
		(impl as SocialiteSteam).ResetCheevos();
	}

	void OnApplicationQuit()
	{
		(impl as SocialiteSteam).OnApplicationQuit();
	}
	
	
}
