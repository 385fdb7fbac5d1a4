/*
 * Introduces the item named by the NEW_ITEM_ALERT config entry. Start instantiates
 * Prefab_AlertItem as a child at the local origin and fills its ItemAlertDescriptor. Button stays
 * hidden until a one-second alarm turns it on.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class AlertShowing : P8Component
{
	public GameObject Button;
	
	GameObject _currentAlertPrefab;
	IAlarmData _alarm;
	public GameObject Prefab_AlertItem;
	
	protected override void Start()
	{
		base.Start();
		_alarm = TimeServer.SINGLETON.addAlarm(this,1f,false,OnAlarm,false);
		Button.SetActive(false);

		Item nextItem = ItemShopServer.SINGLETON.GetItemFromString(ConfigServer.SINGLETON.LightBoard[GLOBALS.NEW_ITEM_ALERT]);

		if(_currentAlertPrefab != null)
		{
			DestroyImmediate(_currentAlertPrefab);
			_currentAlertPrefab = null;
		}
		
		_currentAlertPrefab = Instantiate(Prefab_AlertItem);
		_currentAlertPrefab.transform.parent = transform;
		_currentAlertPrefab.transform.localPosition = Vector3.zero;
		
		ItemAlertDescriptor alert = _currentAlertPrefab.GetComponent<ItemAlertDescriptor>();
		alert.SetItemInfo(nextItem);
			
	}
	
	protected override void OnDestroy()
	{
		// Deactivates the pending one-second alarm before the base teardown.
		AlarmData.DeactivateAlarm(ref _alarm);
		base.OnDestroy();
	}
	
	private void OnAlarm(IAlarmData data)
	{
		Button.SetActive(true);
	}
}
