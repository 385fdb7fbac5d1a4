/*
 * Holds PlayerNumber; AvatarManager reuses unowned avatars that carry this component.
 */
using UnityEngine;
using P8Core.P8Input;
using P8Core.P8GUI;

public class PlayerDescriptor : MonoBehaviour 
{	
	public int PlayerNumber;	
}
