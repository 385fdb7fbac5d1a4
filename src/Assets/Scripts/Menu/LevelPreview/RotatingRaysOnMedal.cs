using UnityEngine;
using P8Core;
using P8Core.K8 ;
using P8Core.P8Log;
using P8Core.P8Time;

/// <summary>
/// This component works with the rotating rays on the medal, the activation and the type of the rays.
/// </summary>
public class RotatingRaysOnMedal : P8Component {

   // The parent that contain the rays
   public GameObject RotatingRays;
   // The colors of the rays
   public Material Gold;
   public Material Silver;
   public Material Bronze;
   //time
   IAlarmData _alarm;
   // Use this for initialization
   /// <summary>
   /// Start this instance.
   /// </summary>
   protected override void Start () {
      // The rays stay hidden until the alarm scheduled by SetRays fires.
      RotatingRays.SetActive(false);
   }

   /// <summary>
   /// medal must be exactly "Gold", "Silver" or "Bronze" to change the material. Any other value
   /// keeps the current material, but the rays are still scheduled to appear after timeToShow
   /// seconds.
   /// </summary>
   public void SetRays(string medal, float timeToShow) {

      switch(medal)
      {
         case "Gold":
            RotatingRays.GetComponent<Renderer>().material = Gold;
            break;
         case "Silver":
            RotatingRays.GetComponent<Renderer>().material = Silver;
            break;
         case "Bronze":
            RotatingRays.GetComponent<Renderer>().material = Bronze;
            break;
         default:
            break;
      }
      // IN seconds
      _alarm = TimeServer.SINGLETON.addAlarm (this, timeToShow, false, OnAlarm);
   }

   void OnAlarm(IAlarmData data)
      {
         RotatingRays.SetActive(true);
      }

   protected override void OnDestroy ()
      {
         // Switch off a pending alarm so its callback does not reach this destroyed component.
         if (_alarm != null) {
            _alarm.active = false;
         }
         
         base.OnDestroy();
      }
}
