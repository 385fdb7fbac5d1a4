/*
 * Shows one item: its icon frame on Icon, and its name and description as the keys of the two
 * localized text meshes.
 */
using UnityEngine;

public class ItemAlertDescriptor : MonoBehaviour
{
	
	public SpriteComponent Icon;
	
	public LocalizedTextMesh DescriptorMesh;
	public LocalizedTextMesh NameMesh;
	
	internal void SetItemInfo(Item currentItem)
	{
		Icon.ChangeFrame(currentItem.IconFrame);
		
		NameMesh.KEY = currentItem.Name;
		DescriptorMesh.KEY = currentItem.Description;
	}
}
