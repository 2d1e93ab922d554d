/*
 * Debug button: on click, the chosen debugdb mode moves the next stamp time, resets the stamp
 * card, grants 10000 vendor points, or resets the tutorial progress flags.
 */
using UnityEngine;

public class dailyBonusDebug : MonoBehaviour 
{
	public DailyBonusController dbc;
	public GameController gameController;
	
	public debugdb ddb;
	
	public enum debugdb
	{
		addDay, 
		resetDay, 
		addCoin, 
		tutorRest
	}

	void OnClick()
	{
		if (ddb == debugdb.addDay)
		{
			// A negative offset dates the next stamp in the past, so the check fires the bonus
			// event.
			PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(-88640).ToString();
			dbc.d_checkGetStamp();
		}	
		else if (ddb == debugdb.resetDay)
		{
	        PlayerData.numCollectedStamp = 0;
			PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(88640).ToString();
		}
		else if (ddb == debugdb.addCoin)
		{
			GameController.d_OnVenderPointsReceived(10000);
		}
		else if (ddb == debugdb.tutorRest)
		{
			PlayerData.isFirstTimeInCharStore = true;
			PlayerData.currentRoadTutorialProgress = -1;
			RoadTutorialController.LatestTutorialTriggered = -1;
		}
	}
}
