/*
 * Shows a GUI marker only while the first player's avatar has a pet. Start sets the P8Component
 * timed update to once per second. Each tick checks the player, and once the pet is gone it plays
 * a white smoke effect at the marker's position and deactivates the marker's game object.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8Sound;

public class IntactusShowing : P8Core.P8Component
{

    public IntactusShowing () { }

    protected override void Start ()
    {
        base.Start();
        TimeToUpdate = 1f;
    }
	
    protected override void UpdateByTime (float timePassed)
    {
        base.UpdateByTime(timePassed);

        // Checked once per second; the smoke plays before deactivation so it appears where the
        // marker stood.
        if (HasPlayerPet() == false) {
            ParticlesServer.SINGLETON.PlayAndReleaseParticle("WHITE_SMOKE_GUI", this.transform.position);
            this.gameObject.SetActive(false);
        }
    }

    void CheckIntactus (bool paused)
    {
        int intactusLost = 0;
        ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.ROBBED_PET_TIMES, ref intactusLost);
        if (intactusLost > 0) {
            this.gameObject.SetActive(false);
            if (!paused) {
                ParticlesServer.SINGLETON.PlayAndReleaseParticle("WHITE_SMOKE_GUI", this.transform.position);          
                TimeToUpdate = int.MaxValue;
            }
        }
    }

    bool HasPlayerPet()
    {
        return AvatarManager.SINGLETON.Player0.NoPet == false;
    }
}
