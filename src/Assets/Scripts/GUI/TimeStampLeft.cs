using UnityEngine;

/// <summary>
/// This component takes the timestamp text an set it on the TimeStampServer
/// </summary>
public class TimeStampLeft : MonoBehaviour {

   bool _assign;
   void OnEnable() {
      TimeStampServer.SINGLETON.TimeLeftText = GetComponent<TextMesh>();
      // Remember whether a TextMesh was found, so OnDisable clears the server's reference only in
      // that case.
      _assign = TimeStampServer.SINGLETON.TimeLeftText != null;

   }

   void OnDisable() {
      if(_assign) {
         TimeStampServer.SINGLETON.TimeLeftText = null;   
      }
   }
} // / TimeStampLeft
