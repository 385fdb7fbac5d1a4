/*
 * On Start, instantiates the prefab for the gallery picture selected in the config, or the default
 * prefab if that picture has none. It places the instance at the parent's origin and marks the
 * picture as viewed in the gallery server.
 */
using UnityEngine;
using P8Core;

public class SetPicInfo : P8Component{
	public Transform Parent;
	GameObject _currentPicPrefab;
	
	protected override void Start(){
		base.Start();
		
		var pic = GalleryServer.SINGLETON.GetPicFromString( ConfigServer.SINGLETON.LightBoard[GLOBALS.SELECTED_GALLERY_PIC] );
		
		// Any earlier instance is destroyed immediately before the new one is created.
		if(_currentPicPrefab != null){
			GameObject.DestroyImmediate(_currentPicPrefab);
			_currentPicPrefab = null;
		}
		
		var picPrefab = PicPrefabServer.SINGLETON[pic.PicID];
		if(picPrefab == null){
			picPrefab = PicPrefabServer.SINGLETON[ PicPrefabServer.DefaultPic ];
		}
		
		_currentPicPrefab = GameObject.Instantiate( picPrefab );
		_currentPicPrefab.transform.parent = Parent;
		_currentPicPrefab.transform.localPosition = Vector3.zero;
		
		GalleryServer.SINGLETON.ViewNewPic(pic);
	}
}
