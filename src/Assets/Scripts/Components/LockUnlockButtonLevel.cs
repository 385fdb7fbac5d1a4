/*
 * Shows whether a level button's map is locked. Awake takes the map name from the LoadPreviewMap
 * on the same object, asks LevelServer for its lock state and draws it. The Locked setter writes a
 * changed state back to LevelServer and redraws. A locked button gets the lock sprite frame and
 * has its P8Button disabled. If the stored gold medal total is below the map's requirement, Info
 * is hidden and a medal badge shows the count needed.
 */
using UnityEngine;

public class LockUnlockButtonLevel : MonoBehaviour
{
    public GameObject Info;

    public string Unlock = "Button_Square_Blue.png";
    public string Lock = "Button_Square_Lock.png";
    public GameObject MedalLock;
    public TextMesh MedalLockText;

    public string _mapName;
    private TextMesh _textNumber;
    public SpriteComponent _sprite;
    private P8Core.P8GUI.P8Button _button;

    public string MapName
    {
        get
        {
            return _mapName;
        }
    }

    public TextMesh TextNumber
    {
        get
        {
            // Cached on first use: the first TextMesh found under Info, or null if there is none.
            if (_textNumber == null)
            {
                var textArray = Info.GetComponentsInChildren<TextMesh>();
                _textNumber = textArray.Length > 0 ? textArray[0] : null;
            }
            return _textNumber;
        }
    }

    public P8Core.P8GUI.P8Button Button
    {
        get
        {
            if (_button == null)
            {                
                _button = GetComponent<P8Core.P8GUI.P8Button>();
            }
            return _button;
        }
    }
    
    private bool _locked = true;

	void Awake()
    {
        _mapName = GetComponent<LoadPreviewMap>().MapToLoad;

        _sprite = GetComponent<SpriteComponent>();
        _locked = LevelServer.SINGLETON.IsLocked(_mapName);
        MedalLock.SetActive(false);
        UpdateStatus();
    }

    public bool Locked
    {
        get
        {
            return _locked;
        }
        set
        {
            // Only a change reaches LevelServer, so setting the same value twice does nothing.
            if (_locked != value)
            {

                _locked = value;
                if (_locked)
                {
                    LevelServer.SINGLETON.LockMap(_mapName);
                }
                else
                {
                    LevelServer.SINGLETON.UnlockMap(_mapName);
                }
                UpdateStatus();
            }
        }
    }

    private void UpdateStatus()
    {
        if(Button != null)
            Button.enabled = !Locked;

        _sprite.CurrentFrame = SetIcon(Locked);

        if (Locked)
        {
            TextNumber.color = new Color(0.33f, 0.99f, 0.99f);
            int medals = 0;
            ConfigServer.SINGLETON.PersistentBoard.GetInt(GLOBALS.TOTAL_GOLD_MEDALS, ref medals);
            

            if(medals < LevelServer.SINGLETON.MedalsNeeded(_mapName))
            {
                MedalLock.SetActive(true);
                // A map that needs 12 medals shows x12.
                MedalLockText.text = "x" + LevelServer.SINGLETON.MedalsNeeded(_mapName);
                Info.SetActive(false);
            }
        }
    }

    private string SetIcon(bool locked)
    {
        return locked ? Lock : Unlock;
    }
}
