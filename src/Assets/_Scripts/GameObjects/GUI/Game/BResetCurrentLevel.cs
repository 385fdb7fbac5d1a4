/*
 * Restarts the current level when the button is released: it pops the active scene, reloads
 * "SGame" with the sound fade time, and stops the music. Press and release do nothing.
 */
using P8Core;
using P8Core.P8Input;
using P8Core.P8GUI;
using P8Core.P8Sound;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class BResetCurrentLevel : P8Core.P8Component, IButton
{
    public void mButtonDown(Press press)
    {
    }

    public void mButtonRelease()
    {
    }

    public void mButtonUp(Press press)
    {
        Core.SINGLETON.PopScene();
        Core.SINGLETON.LoadScene("SGame", SoundServer.SINGLETON.FadeTime);
        SoundServer.SINGLETON.StopMusic(0);
    }
}
