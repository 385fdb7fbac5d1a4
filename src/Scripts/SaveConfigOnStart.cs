using UnityEngine;
/// <summary>
/// Component which checks the locked achievements and saves the persistent data on start
/// </summary>
public class SaveConfigOnStart : MonoBehaviour {

   void Start () {
	   // The check's callback ignores each achievement. The config is saved after the check, and
	   // the component then disables itself.
	   AchivementServer.SINGLETON.CheckLockedAchievements(achievement => { });

      ConfigServer.SINGLETON.Save();

      enabled = false;
   }
}
