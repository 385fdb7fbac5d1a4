using System;
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8Event;
using P8Core.P8Log;

/// <summary>
/// This component manages the message delivery to show the form for the game rating.
/// Send a message EVENT for showinf the scene thast show de dialog if conditions are accomplished.
/// </summary>
public class RatingServer : MonoBehaviour {

   public int SECONDS_TO_SHOW_FORM = 5;  // Security to Game  for the first time.
   public string RATING_SCENE = string.Empty; // The Scene with the form, will be drwan on all
   public string ENABLE_ON_COMING_FROM_SCENE = string.Empty; // The scene where the application is coming from

   // Let's control the alarm event
   IAlarmData _alarm = null;

   public bool GameRated {
      get {
         bool val = false;
         ConfigServer.SINGLETON.PersistentBoard.GetBool("RATED", ref val);
         return val;
      }
      set {
         ConfigServer.SINGLETON.PersistentBoard.SetBool("RATED", value);
      }
   }
   
   public DateTime LastTimeFormShown {
      get {
         string strTimeStamp = ConfigServer.SINGLETON.PersistentBoard["RATED_FORM_TIMESTAMP"];
         // With no stored timestamp, a date far in the past makes the time check pass on the first
         // try.
         if(string.IsNullOrEmpty(strTimeStamp)) {
            // No time was written. First time, we give time to know
            return new DateTime(1999, 1, 1);
         } else {
            return TimeServer.StringToDateTime(strTimeStamp);
         }
      }
      set {
         ConfigServer.SINGLETON.PersistentBoard["RATED_FORM_TIMESTAMP"]
               = TimeServer.DateTimeToString(value);
      }
   }

   void OnEnable() {
      EventServer.Insert(0, EventServer_EventLaunchedWithMessage);
   }

   void EventServer_EventLaunchedWithMessage(object sender, P8EventArgs eventArgs) {
      if(eventArgs.EventName == "ON_START_NOTIFICATIONS") {
         bool managed = false;
         // A missing MANAGED entry counts as not managed.
         if(eventArgs["MANAGED"] != null) {
            managed = (bool)eventArgs["MANAGED"];
         }
         // The event is skipped if another handler already claimed it. Otherwise, when every
         // condition holds, this handler claims it by setting MANAGED.
         if(!managed && IsCommingFromScene && HasFinishTier && !GameRated && !LevelServer.SINGLETON.IsTutorial
               && HasPassedEnoughtTime( SECONDS_TO_SHOW_FORM)) {
            eventArgs["MANAGED"] = true;
            ShowRateScene ();
         }
      } 
   }

   void OnDisable() {
      // Let's deactivate the alarm
      AlarmData.DeactivateAlarm(ref _alarm);
		
      // Let's unsubscribe from the events
      if(!EventServer.Remove(EventServer_EventLaunchedWithMessage)) {
         if(LogServer.Enable)
            LogServer.SINGLETON.Log("RATING SERVER", "ERROR ON REMOVE EVENT");
      }
   }

   void ShowRateScene() {
      // We're using an Alarm just to be sure all event has been erased
      AlarmData.DeactivateAlarm (ref _alarm);
      _alarm = TimeServer.SINGLETON.addAlarm(this, 1.0f, false, OnAlarm, false);
   }
	
   void OnAlarm(IAlarmData data) {
      // Stamping the time when the form actually appears restarts the SECONDS_TO_SHOW_FORM wait.
      LastTimeFormShown = DateTime.Now;
      Core .SINGLETON.AddSubScene(RATING_SCENE);
      // Let's deactivate the alarm
      AlarmData.DeactivateAlarm(ref _alarm);
   }

   public bool HasFinishTier {
      get {
         return LevelServer.SINGLETON.IsEndOfTierMap(LevelServer.SINGLETON.CurrentMapName);
      }
   }

   public bool HasPassedEnoughtTime(int seconds) {
      int secondsPassed = TimeServer.SecondsFromDateTime(LastTimeFormShown, DateTime.Now);
      if(LogServer.Enable)
         LogServer.SINGLETON.Log("RATING SERVER ", "Seconds " + secondsPassed);
      // Strictly greater: with seconds = 5, exactly 5 elapsed seconds still returns false.
      return secondsPassed > seconds;  
   }

   public bool IsCommingFromScene {
      get {
         // An empty setting turns the scene check off.
         if(string.IsNullOrEmpty(ENABLE_ON_COMING_FROM_SCENE)) {
            return true; // Nothing , or everything.
         }
         string[] scenes = Core.SINGLETON.TraceScenesQueue.ToArray();
         if(scenes.Length < 2)
            return false;

         // Compares the second-to-last traced scene. For a trace A, B, C that is B. Fewer than two
         // entries give false.
         return scenes[scenes.Length - 2] == ENABLE_ON_COMING_FROM_SCENE;
      }
   }
} // /RatingServer
