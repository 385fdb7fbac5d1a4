using UnityEngine;
using P8Core;
using P8Core.P8Sound;
using P8Core.P8Time;
using P8Core.P8Event;
using P8Core.P8Log;

/// <summary>
/// This component checks, from the total stars, which is the pic to show, and
/// manages the message delivery to show the window on the corresponding event.
/// </summary>
public class ShowPicAlert : MonoBehaviour {

	public string AlertScene;   // The Scene with the information, will be drwan on all the screen
   public float TimeForAlert = 2; // The Alarming timeout

	// Let's control the alarm event
	IAlarmData _alarm = null;

   void Awake() {
   }

   void OnEnable() {
      EventServer.Insert(0, EventServer_EventLaunchedWithMessage);
   }

   void EventServer_EventLaunchedWithMessage(object sender, P8EventArgs eventArgs) {

      // Only an unclaimed ON_START_NOTIFICATIONS is handled. MANAGED becomes true only when a
      // picture alert was scheduled, so a later handler can still claim the event otherwise.
      if(eventArgs.EventName == "ON_START_NOTIFICATIONS") {
         bool managed = false;
         if(eventArgs["MANAGED"] != null) {
            managed = (bool)eventArgs["MANAGED"];
         }
         if(!managed) {
            eventArgs["MANAGED"] = TryToShowPic ();
         }
      } 
   }

	void OnDisable() {
      // Let's unsubscribe from the events
      if(!EventServer.Remove(EventServer_EventLaunchedWithMessage)) {
         if(LogServer.Enable)
            LogServer.SINGLETON.Log("SHOW_PIC_ALERT", "ERROR ON REMOVE EVENT");
      }
	}

	bool TryToShowPic() {

      // let's calculate total stars
      // Sum of points.
      int totalStars = 0;
      ConfigServer.SINGLETON.PersistentBoard.GetInt(GLOBALS.TOTAL_STARS, ref totalStars);
      // Unlock for the saved star total first so AnyNewPic reflects it.
      GalleryServer.SINGLETON.UnlockWithThisStars(totalStars);

		bool continue_this_scene = false;
		if (GalleryServer.SINGLETON.AnyNewPic()) {
			Pic pic = GalleryServer.SINGLETON.ShowPicAlert(totalStars);
			// If no pic comes back, nothing is shown and the method returns false even though a
			// new pic exists.
			if(pic) {
				// Show Window
				GalleryServer.SINGLETON.ShowPicAlert(pic);
				// Notify the Gallery Picture Server
            ConfigServer.SINGLETON.LightBoard[GLOBALS.NEW_PIC_ALERT] = pic.PicID;
				// Continue with the scene
				continue_this_scene = true;

				// Set alarm to show the alert scene
				_alarm = TimeServer.SINGLETON.addAlarm (this, TimeForAlert, false, OnAlarm, false);
			}
		}

		return continue_this_scene;
	}

	void OnDestroy() {
		// Verify if alarm is active to kill it.
		if (_alarm != null) {
			_alarm.active = false;
		}
	}


	void OnAlarm(IAlarmData data) {

		// Let's play sound
		SoundServer.SINGLETON.PlaySound("AlertWindow");

		Core.SINGLETON.AddSubScene(AlertScene);
	}
	
} // /ShowPicAlert
