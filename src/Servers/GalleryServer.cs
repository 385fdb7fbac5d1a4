using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pictures of the gallery. A picture unlocks when the player has its stars; it is new until seen in the gallery
/// (the seen ones are saved in PersistentBoard VIEWED_GALLERY_PICS as a comma-separated list of picture IDs), and a
/// new picture is announced once.
/// </summary>
public class GalleryServer : P8Core.P8Component
{
	static GalleryServer _instance = null;

	public static GalleryServer SINGLETON {
		get { return _instance; }
	}

	public Pic[] Pics = new Pic[0];

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>The picture with this ID, null if there is none.</summary>
	public Pic GetPicFromString(string picID)
	{
		foreach (Pic pic in Pics)
			if (pic.PicID == picID)
				return pic;
		return null;
	}

	/// <summary>Marks as new the pictures that these stars unlock and that were not seen yet.</summary>
	public void UnlockWithThisStars(int stars)
	{
		List<string> viewed = ViewedPics();
		foreach (Pic pic in Pics)
			pic.IsNew = pic.StarsToUnlock <= stars && !viewed.Contains(pic.PicID);
	}

	public bool AnyNewPic()
	{
		foreach (Pic pic in Pics)
			if (pic.IsNew)
				return true;
		return false;
	}

	/// <summary>The new picture, unlocked by these stars, to announce (the one of most stars); null if none.</summary>
	public Pic ShowPicAlert(int stars)
	{
		Pic toShow = null;
		foreach (Pic pic in Pics)
			if (pic.IsNew && pic.ShowAlert && pic.StarsToUnlock <= stars && (toShow == null || pic.StarsToUnlock > toShow.StarsToUnlock))
				toShow = pic;
		return toShow;
	}

	/// <summary>The picture is being announced (the alert shows it as the picture selected): it is not announced again.</summary>
	public void ShowPicAlert(Pic pic)
	{
		pic.ShowAlert = false;
		ConfigServer.SINGLETON.LightBoard[GLOBALS.SELECTED_GALLERY_PIC] = pic.PicID;
	}

	/// <summary>The picture has been seen in the gallery: it is no longer new.</summary>
	public void ViewNewPic(Pic pic)
	{
		pic.IsNew = false;
		List<string> viewed = ViewedPics();
		if (!viewed.Contains(pic.PicID)) {
			viewed.Add(pic.PicID);
			ConfigServer.SINGLETON.PersistentBoard[GLOBALS.VIEWED_GALLERY_PICS] = string.Join(",", viewed.ToArray());
		}
	}

	List<string> ViewedPics()
	{
		string saved = ConfigServer.SINGLETON.PersistentBoard[GLOBALS.VIEWED_GALLERY_PICS];
		if (string.IsNullOrEmpty(saved))
			return new List<string>();
		return new List<string>(saved.Split(','));
	}
}
