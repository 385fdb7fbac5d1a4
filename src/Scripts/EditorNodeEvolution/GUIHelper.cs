/*
 * Immediate-mode GUILayout helpers for editor panels. Each call draws one control and returns the
 * edited value, or fires the given callback when a button or selection changes. The enable flag
 * drives GUI.enabled around the control, and field widths are fractions of Screen.width. The load
 * and save buttons share one static file-name field.
 */
using UnityEngine;
using System;

public class GUIHelper  {
	
	public delegate void OnButtomPressed(string btnName , object attr);
	public delegate void OnButtomFilePressed(string btnName , string path);
	public delegate void OnRadioButtomPressed(string btnName , int index , object attr);
	public delegate void GridContent();

	/// <summary>
	/// gridContent draws inside a boxed vertical group under the title and may be null.
	/// </summary>
	public static void CreateGUILayaut(string title, GridContent gridContent) {
		
		GUILayout.BeginVertical("Box");
		GUILayout.Label(title);
		
		if(gridContent != null){
			gridContent();
		}
		
		GUILayout.EndVertical();
	}

	public static string LabelTextFieldHLayout(string a_value,string label,float size, bool enable)
	{
		GUILayout.BeginHorizontal();
		string value = LabelTextField(a_value, label, size, enable);
		GUI.enabled = true;
		GUILayout.EndHorizontal();

		return value;

	}

	public static void LabelLayaut(string label)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(label); 
		GUILayout.EndHorizontal();
	}

	public static int LabelTextFieldHLayout(int a_value,string label,float size, bool enable)
	{
		GUILayout.BeginHorizontal();
		int value = LabelIntegerField(a_value, label, size, enable);
		GUILayout.EndHorizontal();

		return value;
	}

	public static float LabelTextFieldHLayoutF(float a_value,string label,float size, bool enable)
	{
		GUILayout.BeginHorizontal();
		float value = LabelFloatField(a_value, label, size, enable);
		GUILayout.EndHorizontal();

		return value;
	}

	public static int LabelIntegerField(int a_value,string label,float size, bool enable)
	{
		try {			
			
			// size is a fraction of the screen width: 0.1f on an 800-pixel screen gives 80 pixels
			// to the label and 80 to the field.
			GUILayout.Label(label,GUILayout.Width(Screen.width * size));		
			GUIStyle area = new GUIStyle(GUI.skin.textField);
			area.alignment = TextAnchor.UpperRight;
			
			GUI.enabled = enable;
			string value = GUILayout.TextField(string.Empty+a_value,area,GUILayout.Width(Screen.width * size));	
			GUI.enabled = true;	
			// Text that does not parse, such as "" or "12a", throws; the catch returns a_value, so
			// the field reverts to the previous number on the next frame.
			int result = Int32.Parse(value);
			
			return result;
		} catch {
			return a_value;
		}
	}

	public static float LabelFloatField(float a_value,string label,float size, bool enable)
	{
		try {			
			
			GUILayout.Label(label,GUILayout.Width(Screen.width * size));		
			GUIStyle area = new GUIStyle(GUI.skin.textField);
			area.alignment = TextAnchor.UpperRight;
			
			GUI.enabled = enable;
			string  value	= GUILayout.TextField(string.Empty+a_value,area,GUILayout.Width(Screen.width * size));
			// The same rule applies as for integers: unparsable text leaves a_value in place.
			float	result	= float.Parse(value);	
			
			GUI.enabled = true;	
			return result;
		} catch {
			return a_value;
		}
	}

	public static string LabelTextField(string a_value,string label,float size, bool enable)
	{
		GUILayout.Label(label,GUILayout.Width(Screen.width * size));		
		GUIStyle area = new GUIStyle(GUI.skin.textField);
		area.alignment = TextAnchor.UpperRight;
		
		GUI.enabled = enable;
		string value = GUILayout.TextField(a_value,area,GUILayout.Width(Screen.width * size));	

		GUI.enabled = true;		

		return value;
	}

	public static float Slider(float a_value,float minValue, float maxValue,string label,bool enable)
	{
		GUILayout.Label(label);		
		GUI.enabled = enable;
		float value = GUILayout.HorizontalSlider(a_value,minValue,maxValue);
		GUI.enabled = true;
		
		return value;
	}

	/// <summary>
	/// The slider moves in floats and the result is rounded, so 2.6 returns 3; the label beside it
	/// shows the current value.
	/// </summary>
	public static int Slider(int a_value,int minValue, int maxValue,string label,bool enable)
	{
		GUILayout.BeginHorizontal ();
		GUILayout.Label(label);
		GUILayout.Label(string.Empty+a_value);
		GUILayout.EndHorizontal ();
		GUI.enabled = enable;

		float value = GUILayout.HorizontalSlider(a_value,minValue,maxValue);

		GUI.enabled = true;
		return (int)Mathf.Round(value);
	}

	public static void Btn(string label, OnButtomPressed OnPressed , bool enable , object attr) {
		GUI.enabled = enable;
		if(GUILayout.Button(label)){
			if(OnPressed != null){			
				OnPressed(label,attr);
			}
		}
		GUI.enabled = true;
	}
	
	/// <summary>
	/// Static, so one file name persists across frames and is shared by every load and save row.
	/// </summary>
	static string _file = string.Empty;

	// A map's file: its name in a field, and the button, which calls back with its path under the game's maps
	// (to Load, string.Empty when the field names no map, as a file dialog closed without a choice).
	public static void LoadBtn(string name , string filter , string localPath , OnButtomFilePressed btnPressed, bool enable){
		FileBtn(name, filter, localPath, btnPressed, enable, true);
	}
	
	public static void SaveBtn(string name , string filter , string localPath , string defaultName , OnButtomFilePressed btnPressed , bool enable){
		// The default only fills an empty field, so clearing the field refills it on the next
		// frame.
		if(_file == string.Empty) _file = defaultName;
		FileBtn(name, filter, localPath, btnPressed, enable, false);
	}

	static void FileBtn(string name , string filter , string localPath , OnButtomFilePressed btnPressed, bool enable, bool load){
		GUILayout.BeginHorizontal();
		_file = LabelTextField(_file, "File", 0.1f, enable);
		GUI.enabled = enable;
		if(GUILayout.Button(name) && btnPressed != null){
			// With localPath "Data", _file "level1" and filter "xml", this gives dataPath +
			// "/Data/Maps/level1.xml"; the save button passes it whether or not the file exists.
			string path = Application.dataPath + "/" + localPath + "/Maps/" + _file + "." + filter;
			btnPressed(name, load && !System.IO.File.Exists(path) ? string.Empty : path);
		}
		GUI.enabled = true;
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// onButton fires only when the selection changes, with the new name and index, so it must not
	/// be null whenever a selection can change.
	/// </summary>
	public static int  BTNRadio(int indexSelected,string[] listBtnName , int groupBy , OnRadioButtomPressed onButton , object attr) {
		
		GUILayout.BeginVertical("Box");
		int newIndex = GUILayout.SelectionGrid(indexSelected,listBtnName,groupBy);		
		if(newIndex != indexSelected){
			onButton(listBtnName[newIndex],newIndex,attr);
		}
		GUILayout.EndVertical();
		

		return newIndex;
	}

}
