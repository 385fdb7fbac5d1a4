/*
 * Drives a gallery button that shows a picture as locked or unlocked depending on the player's
 * saved star total. Awake decides the state once, switches sprites, component sets and capsules,
 * and fills in either the star cost or the name, new badge and type icon. UpdateByTime keeps the
 * new badge in step with the picture's IsNew flag. mButtonUp stores the picture key in the light
 * board.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;

public class LockUnlockButtonGallery : P8Component, IButton
{
    public string Pic;
    public TextMesh StarsText;
    public TextMesh NameText;
    public string On;
    public string Off;
    public GameObject LockCapsule;
    public GameObject UnlockCapsule;
    public GameObject NewText;
    public GameObject Icon;

    public Component[] lockComponents;
    public Component[] unlockComponents;

    private int _totalStars;
    private Pic _currentPic;

    void Awake()
    {
        ConfigServer.SINGLETON.PersistentBoard.GetInt(GLOBALS.TOTAL_STARS, ref _totalStars);
        _currentPic = GalleryServer.SINGLETON.GetPicFromString(Pic);

        // Locked only when more stars are needed than are owned: a cost of 10 with 9 stars locks,
        // and with 10 stars unlocks.
        bool lockPic = _currentPic.StarsToUnlock > _totalStars;

        GetComponent<SpriteComponent>().CurrentFrame = lockPic ? Off : On;
        // Each entry is cast to MonoBehaviour, so the arrays must hold only MonoBehaviours or the
        // loop throws.
        foreach (MonoBehaviour component in lockComponents)
        {
            component.enabled = lockPic;
        }
        foreach (MonoBehaviour component in unlockComponents)
        {
            component.enabled = !lockPic;
        }
        LockCapsule.SetActive(lockPic);
        UnlockCapsule.SetActive(!lockPic);

        if (LockCapsule.activeInHierarchy)
        {
            StarsText.text = "x " + _currentPic.StarsToUnlock;
        }
        else
        {
            NewText.SetActive(_currentPic.IsNew);
            string localized = LocalizationServer.SINGLETON[_currentPic.LocalizedKey];
            // Spaces become line breaks, so a two-word name shows on two lines.
            NameText.text = localized.Replace(" ", "\n");
            Icon.GetComponent<SpriteComponent>().CurrentFrame = IconByType(_currentPic.PicType);
        }

        TimeToUpdate = 2;
    }

    protected override void UpdateByTime(float timePassed)
    {
        base.UpdateByTime(timePassed);
        if (NewText.activeInHierarchy != _currentPic.IsNew)
        {
            NewText.SetActive(_currentPic.IsNew);
        }
    }

    private string IconByType(Pic.PicTypes type)
    {
        switch(type)
        {
            // global:: is needed because inside this class the name Pic in an expression refers to
            // the string field, not the type.
            case global::Pic.PicTypes.Ally:
                return "icon_gal_ally.png";
            case global::Pic.PicTypes.Ship:
                return "icon_gal_ship.png";
            default:
                return "icon_gal_enemy.png";
        }
    }

    #region IButton implementation

    public void mButtonDown(Press press)
    {
        if (!enabled)
            return;
		
	}

    public void mButtonUp(Press press)
    {
        if (!enabled)
            return;

        ConfigServer.SINGLETON.LightBoard[GLOBALS.SELECTED_GALLERY_PIC] = Pic;
    }

    public void mButtonRelease()
    {
        if (!enabled)
            return;

    }

    #endregion
}
