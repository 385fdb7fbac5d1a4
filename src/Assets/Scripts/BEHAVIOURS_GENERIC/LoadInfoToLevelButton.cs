/*
 * On enable, reads the persistent-board entry whose key is this GameObject's name and shows the
 * level's medal and seal from it.
 */
using UnityEngine;
using P8Core;
using System;

public class LoadInfoToLevelButton : MonoBehaviour
{
	public GameObject MedalDisplay;
	public GameObject SealDisplay;	
	public Material Gold;
	public Material Silver;
	public Material Bronze;
	
	void OnEnable()
	{		
		string mapInfo = ConfigServer.SINGLETON.PersistentBoard [gameObject.name];
		if(mapInfo != String.Empty) {
			// The entry is split on ", ". The first part picks the medal material and the third
			// part is compared with "True" for the seal, so "MEDAL_GOLD, x, True" shows a gold
			// medal and the seal. An unknown medal token leaves MedalDisplay as it was.
			string[] parts = mapInfo.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries );
			switch(parts[0]) {
			case "MEDAL_GOLD":
				MedalDisplay.GetComponent<Renderer>().material=Gold;
				MedalDisplay.SetActive(true);
				break;
			case "MEDAL_SILVER":				
				MedalDisplay.GetComponent<Renderer>().material=Silver;
				MedalDisplay.SetActive(true);
				break;
			case "MEDAL_BRONZE":
				MedalDisplay.GetComponent<Renderer>().material=Bronze;
				MedalDisplay.SetActive(true);
				break;
			case "MEDAL_NONE":
				MedalDisplay.SetActive(false);
				break;
			}
			SealDisplay.SetActive(parts[2] == "True" ? true : false);
		}
		else {
			MedalDisplay.SetActive(false);
			SealDisplay.SetActive(false);
		}
	}
}
