using UnityEngine;

/// <summary>
/// Component which works showing statistics on leaderbord. We print the right medals and stars
/// </summary>
public class ShowingStatistics : MonoBehaviour {

   public TextMesh StarsText;
   public TextMesh MedalsText;

   private int _totalStars;
   private int _totalMedals;

   /// <summary>
   /// The totals are read once here. Later changes show only when Start runs again.
   /// </summary>
   void Start () {
      ConfigServer.SINGLETON.PersistentBoard.GetInt(GLOBALS.TOTAL_GOLD_MEDALS, ref _totalMedals);
      ConfigServer.SINGLETON.PersistentBoard.GetInt(GLOBALS.TOTAL_STARS, ref _totalStars);

      MedalsText.text = _totalMedals.ToString();
      StarsText.text = _totalStars.ToString();

      // No more work :)
      enabled = false;
   }
}
