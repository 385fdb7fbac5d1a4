/*
 * Keeps the list of free-credit offers, places one clone per offer not yet used, and saves used
 * non-reusable offers to the persistent board. Awake drops offers whose platform components are
 * all off. Start seeds the not-used list, removes the IDs loaded from storage and builds the
 * layout. UsedItem moves an offer to the used list, saves the list and rebuilds the clones.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

using SoomlaCode;

public class FreeItem : MonoBehaviour
{
	/// <summary>
	/// Reusable items are never marked used, so they stay listed after being claimed.
	/// </summary>
	public bool IsReusable;
	
	public string ItemID = string.Empty;
	public string Draw = ".png";
	public string Url = "http://";
	public int Credits = 0;
        
    public TextMesh CreditsTextMesh;
	
	void OnEnable()
	{
		if(CreditsTextMesh != null)
		{
			CreditsTextMesh.text = "+"+Credits;
		}

	}
}

public class FreeItemsManager : MonoBehaviour
{
	private static FreeItemsManager _instance = null;
    public static FreeItemsManager SINGLETON
    {
		get
		{
			return _instance;
		}
	}
	
	public FreeItem[] AllFreeItems;
	private List<string> _usedFreeItems = new List<string>();
	private List<string> _notUsedFreeItems = new List<string>();
	
	
	public GameObject Slider;
	public GameObject NoItemsText;
	public MapCameraMovement CameraMovement;
	private float _sliderScaleX;
	
	void Awake()
	{
        // The first instance stays as SINGLETON; later instances still filter their own list but
        // do not replace it.
        if (_instance != null)
        {
		}
		else
		{
			_instance = this;
		}
		
		// filter
		{
			List<FreeItem> l_list = new List<FreeItem>();
			for(int i = 0; i < AllFreeItems.Length; ++i)
			{
				IEnableByPlatform[] l_arr = P8Utils.GetInterfaces<IEnableByPlatform>(AllFreeItems[i]);
				if(isEnable(ref l_arr))
				{
					l_list.Add(AllFreeItems[i]);
				}
			}
			AllFreeItems = l_list.ToArray();
			
		}
	}

	private bool isEnable(ref IEnableByPlatform[] isEnableList)
	{
		// An item with no IEnableByPlatform components is kept. Otherwise it is kept if any
		// non-null component reports enabled.
		if(isEnableList == null || isEnableList.Length == 0)
		{
			return true;
		}
		bool cmp = false;
		for(int i = 0; i < isEnableList.Length; ++i)
		{
			cmp |= (isEnableList[i] == null? false : isEnableList[i].IsEnableByPlatform);
		}
		return cmp;
		
	}
	
	void Start() 
	{
		for(int i = 0; i < AllFreeItems.Length; ++i)
		{
			// Must run before DeserializeUsedFreeItems, which removes the loaded IDs from this
			// list.
			_notUsedFreeItems.Add(AllFreeItems[i].ItemID);
		}
		
		DeserializeUsedFreeItems();
		
		_sliderScaleX = Slider.transform.localScale.x;
		ResetProducts();
	}
	
	private List<GameObject> freeItemsGameObjects = new List<GameObject>();
	
	private void PlacingItems()
	{
		int i = 0;
		
		// how much space uses each FreeItem
		int spaceX = 120;
		int spaceY = 30;
		int posX = 0;
		
		// Items go in two rows, so len is the column count; for example, 5 items give len 3.
		float len = Mathf.CeilToInt( _notUsedFreeItems.Count / 2.0f );
		freeItemsGameObjects.Clear();
		
		// sets the slider circle to arc of a circle length
		Slider.transform.localScale = new Vector3( _sliderScaleX * len * 0.5f , Slider.transform.localScale.y, Slider.transform.localScale.z );
		
		// sets the slider center to make it embracing the items
		int l_mapsize = (int)(len*0.5f + spaceX);
		// With len 3, l_mapsize is (int)(1.5 + 120) = 121 and the slider is centered at 60.5. The
		// same size becomes the camera's map bounds.
		float l_distanceloc = (l_mapsize*0.5f);
		Slider.transform.localPosition = new Vector3( l_distanceloc , 	Slider.transform.localPosition.y, CameraMovement.GetComponent<Camera>().farClipPlane - 10.5f );
		
		// A part from that change the camera bounds
		CameraMovement.m_MapSize = new Vector2(l_mapsize,1);
		
		foreach(string ItemId in _notUsedFreeItems)
		{
			FreeItem prefabFreeItem = GetPrefabFreeItemFromItemId(ItemId);
			
			if(prefabFreeItem!=null)
			{
				// instatianting the item
				GameObject item = GameObject.Instantiate(prefabFreeItem.gameObject);
				item.transform.parent = transform;
				
				// posicionating it
				int sign = (( (i%2) == 0)? spaceY: -spaceY);
				// An even index starts a new column on the upper row at x = 120*(i/2) - 60, and an
				// odd index reuses that x on the lower row. Four items land at (-60,30),
				// (-60,-30), (60,30) and (60,-30).
				int n_posY = ( ( i%2) ==0)? ( (spaceX*(i/2))-60):posX;
				posX = n_posY;
				item.transform.localPosition = new Vector3( n_posY ,sign , CameraMovement.GetComponent<Camera>().farClipPlane - 10f );
				i++;
				
				freeItemsGameObjects.Add(item);
			}
		}
	}
	
	void ResetProducts()
	{
		// Destroys the clones of the previous layout first, so a rebuild does not duplicate items.
		while(freeItemsGameObjects.Count != 0)
		{
			GameObject obj = freeItemsGameObjects[0];
			Destroy(obj);
			freeItemsGameObjects.RemoveAt(0);
		}
		freeItemsGameObjects.Clear();
		
		if( _notUsedFreeItems.Count > 0 )
		{
			NoItemsText.SetActive(false);
			PlacingItems();
		}
		else
		{
			NoItemsText.SetActive(true);
		}
	}
	
	public void UsedItem( FreeItem item )
	{
		if(item.IsReusable == false)
		{
			// The check keeps the used list unique; saving and rebuilding still happen either way.
			if(_usedFreeItems.Contains(item.ItemID) == false)
			{
				_usedFreeItems.Add(item.ItemID);
				_notUsedFreeItems.Remove(item.ItemID);
			}
		
			SerializeUsedFreeItems(_usedFreeItems);
		
			ResetProducts();
		}
	}
	
	
	public FreeItem GetPrefabFreeItemFromItemId(string itemId)
	{
		if( string.IsNullOrEmpty(itemId) )
		{
			return null;
		}
		else
		{
			FreeItem retItem = null ;
			
			// Returns the first filtered item with a matching ID. A null or empty ID, or no match,
			// gives null, and items dropped in Awake are never found.
			for(int i = 0; retItem == null && i < AllFreeItems.Length; ++i)
			{
				if(itemId == AllFreeItems[i].ItemID)
				{
					retItem = AllFreeItems[i];
				}
			}
			
			return retItem;
		}
	}
	
		
	void OnDestroy()
	{
		_instance = null;
	}
	
	// used to Serialize FreeItems Used
	void SerializeUsedFreeItems(List<string> used_items)
	{
		StringBuilder sb = new StringBuilder();
		// Joins the IDs with commas and no trailing comma, so [a, b, c] becomes "a,b,c".
		for(int i = 0; i < (used_items.Count-1); ++i)
		{
			sb.Append(used_items[i]);
			sb.Append(",");
		}
		
		if(used_items.Count > 0)
		{
			sb.Append(used_items[used_items.Count-1]);	
		}
		
		ConfigServer.SINGLETON.PersistentBoard[GLOBALS.FREE_CREDITS_USED] = sb.ToString();	
	}
	
	void DeserializeUsedFreeItems()
	{
		string str = ConfigServer.SINGLETON.PersistentBoard[GLOBALS.FREE_CREDITS_USED];
				
		str = str.Trim();
		string[] l_split = str.Split(',');
		
		if(l_split.Length > 0)
		{
						
			// Each entry is trimmed before lookup. Entries that match no filtered item, or that
			// name a reusable item, are skipped, so only recognized IDs are kept and written back
			// on the next save.
			foreach(string value in l_split)
			{
				string l_value = value.Trim();
				FreeItem freeItem = GetPrefabFreeItemFromItemId( l_value );
				
				if(freeItem!= null && freeItem.IsReusable == false) 
				{
					_usedFreeItems.Add(freeItem.ItemID);
					_notUsedFreeItems.Remove(freeItem.ItemID);
				}
			}
		}
	}
}
