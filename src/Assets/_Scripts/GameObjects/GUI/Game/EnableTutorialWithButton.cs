/*
 * Shows a tutorial capsule once, driven by ItemBoxManager events, when the flag under KEY_TO_CHECK
 * was set; Awake clears the flag so it fires only once. Without WaitForFirstTutorial, the capsule
 * appears and the sound plays on the first inventory open. With it, _step follows inventory open,
 * then inventory close, then shop open. Shop open arms an alarm of 2 whose callback plays the
 * sound and shows the capsule. Each handler unsubscribes itself after doing its part.
 */
using P8Core;
using P8Core.P8Input;
using P8Core.P8Time;
using UnityEngine;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class EnableTutorialWithButton : MonoBehaviour
{
    public string KEY_TO_CHECK = "ITEM_TUTORIAL";
    public GameObject Capsule;
    public bool WaitForFirstTutorial;

    private bool _enableTutorial;
    private IAlarmData _alarm;

    /// <summary>
    /// 0 means waiting for the inventory to open, 1 means opened, and 2 means closed after opening.
    /// ShopEnable acts only at 2.
    /// </summary>
    private int _step = 0;

    void OnDestroy()
    {
        // Removing a handler that was never added leaves a C# event unchanged, so this holds
        // whichever subscriptions Start made.
        ItemBoxManager.SINGLETON.OnInventoryEnable -= InventoryEnable;
        ItemBoxManager.SINGLETON.OnInventoryDisable -= InventoryDisable;
        ItemBoxManager.SINGLETON.OnShopEnable -= ShopEnable;
    }

    void Awake()
    {
        ConfigServer.SINGLETON.LightBoard.GetBool(KEY_TO_CHECK, ref _enableTutorial);
        ConfigServer.SINGLETON.LightBoard.SetBool(KEY_TO_CHECK, false);
        Capsule.SetActive(false);
    }

    private void Start()
    {
        if (_enableTutorial)
        {
            ItemBoxManager.SINGLETON.OnInventoryEnable += InventoryEnable;
            if (WaitForFirstTutorial)
            {
                ItemBoxManager.SINGLETON.OnInventoryDisable += InventoryDisable;
                ItemBoxManager.SINGLETON.OnShopEnable += ShopEnable;
            }
        }
    }

    private void InventoryEnable()
    {
        _step = 1;
        if (!WaitForFirstTutorial)
        {
            P8Core.P8Sound.SoundServer.SINGLETON.PlaySound("Tutorial");
            Capsule.SetActive(_enableTutorial);
        }
        ItemBoxManager.SINGLETON.OnInventoryEnable -= InventoryEnable;
    }

    private void InventoryDisable()
    {
        if (_step == 1)
        {
            _step++;
            ItemBoxManager.SINGLETON.OnInventoryDisable -= InventoryDisable;
        }
    }

    private void ShopEnable()
    {
        if (_step == 2)
        {
            // The null check keeps a second alarm from being armed.
            if (_alarm == null)
                _alarm = TimeServer.SINGLETON.addAlarm(this, 2, false, OnAlarm, true);
            ItemBoxManager.SINGLETON.OnShopEnable -= ShopEnable;
        }
    }

    private void OnAlarm(IAlarmData data)
    {
        P8Core.P8Sound.SoundServer.SINGLETON.PlaySound("Tutorial");
        Capsule.SetActive(true);
        Capsule = null;
        // The alarm is one-shot here; the callback deactivates it through the same reference that
        // OnDisable uses.
        AlarmData.DeactivateAlarm(ref _alarm);
    }

    void OnDisable()
    {
        AlarmData.DeactivateAlarm(ref _alarm);
    }
}
