using UnityEngine;
using P8Core;
using P8Core.P8Sound;
using P8Core.P8Time;
using P8Core.P8Log;
using P8Core.P8State;

/// <summary>
/// Component which works playing sounds along time and it can be set to play only once.
/// </summary>
public class SoundPerTime : P8Component {

   public bool playOnce;
   /// <summary>
   /// The sound to play.
   /// </summary>
   public string SoundToPlay = string.Empty;

   /// <summary>
   /// The time to play sound, in seconds.
   /// </summary>
   public float TimeToPlaySound = 1.0f;

   private void OnEnable() {
      // The interval is read on enable, so a later change to TimeToPlaySound applies only at the
      // next enable.
      TimeToUpdate = TimeToPlaySound;
   }

   protected override void UpdateByTime(float timePassed) {
      base.UpdateByTime(timePassed);

      SoundServer.SINGLETON.PlaySound(SoundToPlay);

      // With playOnce, the component disables itself right after the first play.
      if(playOnce) {
         enabled = false;
      }
   }
} // /SoundPerTime
