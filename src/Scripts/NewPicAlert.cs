/*
 * On Awake, hides the NEW marker and unlocks gallery pictures for the stored total star count. It
 * shows the marker only if any picture is new.
 */
using UnityEngine;
using P8Core;

public class NewPicAlert : P8Component {
   public GameObject ObjectNEW;

   void Awake() {
      int total_stars = 0;
      ObjectNEW.SetActive(false);

		// Update news pics based on current stars
      ConfigServer.SINGLETON.PersistentBoard.GetInt(GLOBALS.TOTAL_STARS, ref total_stars);
      GalleryServer.SINGLETON.UnlockWithThisStars(total_stars);


      if (GalleryServer.SINGLETON.AnyNewPic()) {
         ObjectNEW.SetActive(true);
      }
   }
}
