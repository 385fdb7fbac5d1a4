//-- Classes
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps named values twice, as objects in _blackboard and as text in _blackboardSerialized; every
/// write through SetParameter or DeleteParameter updates both maps under the same key.
/// </summary>
public class BlackBoard {
	
	//-- Attributes	
	protected					Dictionary<string,object> _blackboard = new Dictionary<string,object>();
	protected					Dictionary<string,string> _blackboardSerialized = new Dictionary<string,string>();

	public BlackBoard(){
	}

	/// <summary>
	/// Each value's text is rebuilt with Serialized rather than copied from the source's serialized
	/// map.
	/// </summary>
	public BlackBoard(BlackBoard b){

		_blackboard.Clear();
		_blackboardSerialized.Clear();

		foreach(KeyValuePair<string,object> value in b._blackboard){
			_blackboard.Add(value.Key,value.Value);
			_blackboardSerialized.Add(value.Key,BlackBoard.Serialized(value.Value));
		}
	}

	public bool ExistParameter(string name){
		return _blackboard.ContainsKey(name);
	}

	/// <summary>
	/// Tries int, then float, then bool, then a quoted string, then 2, 3 or 4 space-separated
	/// numbers for Vector2, Vector3 or Quaternion. For example "3" gives int 3, "3.0" gives float
	/// 3, "\"12\"" gives string "12", and "1 2 3" gives Vector3(1,2,3). Anything else logs an error
	/// and returns null.
	/// </summary>
	public static object Deserialized(string str) {
		object value = null;
		
		str = str.Trim();

		int result ;
		if(Int32.TryParse(str, out result) ){
			value = result;
		}

		float resultFloat;
		if( value == null && float.TryParse(str, out resultFloat) ){
			value = resultFloat;
		}
		
		bool resultBool;
		if( value == null && bool.TryParse(str, out resultBool) ){
			value = resultBool;
		}

		if(value == null){
			if(str.StartsWith("\"") && str.EndsWith("\"")){
				string newStr = str.Substring(1);
				// Keeps the text between the first character and the last quote.
				newStr = newStr.Substring(0,newStr.LastIndexOf("\""));
				value = newStr;
			}else{
				string[] points = str.Split(' ');
				
				// A single token that is not a number, bool or quoted string ends here as a format
				// error.
				if( points.Length > 1 ) {
					if( points.Length == 2 ) {
						float x = (float)System.Convert.ToDecimal(points[0].Trim());
						float y = (float)System.Convert.ToDecimal(points[1].Trim());
						value = new Vector2(x,y);
					}
					else if( points.Length == 3 ) {
						float x = (float)System.Convert.ToDecimal(points[0].Trim());
						float y = (float)System.Convert.ToDecimal(points[1].Trim());
						float z = (float)System.Convert.ToDecimal(points[2].Trim());
						value = new Vector3(x,y,z);
					}
					else if( points.Length == 4 ) {
						float x = (float)System.Convert.ToDecimal(points[0].Trim());
						float y = (float)System.Convert.ToDecimal(points[1].Trim());
						float z = (float)System.Convert.ToDecimal(points[2].Trim());
						float w = (float)System.Convert.ToDecimal(points[3].Trim());
						value = new Quaternion(x,y,z,w);
					}
					else{
						Debug.LogError("Parameter "+str+" format error");
					}
				}else{
					Debug.LogError("Parameter "+str+" format error");
				}
			}
		}
		
		if(value == null){
			Debug.LogWarning("Parameter is NULL ");
		}
		return value;
	}

	/// <summary>
	/// Dispatches on the exact runtime type. A value of any other type gives string.Empty, which
	/// Deserialized turns back into null with a logged error.
	/// </summary>
	public static string Serialized(object a) {
		string result = string.Empty;
		if(a.GetType() == typeof(int)){
			result = _Serialized((int)a);
		}else if(a.GetType() == typeof(bool)){
			result = _Serialized((bool)a);
		}else if(a.GetType() == typeof(float)){
			result = _Serialized((float)a);
		}else if(a.GetType() == typeof(string)){
			result = _Serialized((string)a);
		}else if(a.GetType() == typeof(Vector2)){
			result = _Serialized((Vector2)a);
		}else if(a.GetType() == typeof(Vector3)){
			result = _Serialized((Vector3)a);
		}else if(a.GetType() == typeof(Quaternion)){
			result = _Serialized((Quaternion)a);
		}
		

		return result;
	}

	protected static string _Serialized(int a){
		return string.Empty+a;
	}

	/// <summary>
	/// Whole floats get ".0" so they read back as float, not int: 3f becomes "3.0", and 2.5f stays
	/// "2.5".
	/// </summary>
	protected static string _Serialized(float a){
		return a % 1 == 0 ? a.ToString("0.0") : string.Empty+a;
	}

	/// <summary>
	/// Quotes keep text such as "12" from reading back as an int.
	/// </summary>
	protected static string _Serialized(string a){
		return "\""+a+"\"";
	}

	protected static string _Serialized(Vector2 a){
		return "" + a.x +" "+ a.y;
	}

	protected static string _Serialized(Vector3 a){
		return "" + a.x +" "+ a.y + " "+ a.z;
	}

	protected static string _Serialized(Quaternion a){
		return "" + a.x +" "+ a.y+" "+ a.z+" "+ a.w;
	}

	public static string _Serialized(bool a){
		return string.Empty+a;
	}

	public void SetParameter(string name,object a_value){
		if(_blackboard.ContainsKey(name)){
			_blackboard[name]		 = a_value;
			_blackboardSerialized[name] = BlackBoard.Serialized(a_value);
		}else{
			_blackboard.Add(name,a_value);
			_blackboardSerialized.Add(name,BlackBoard.Serialized(a_value));
		}
	}

	public void DeleteParameter(string name){
		if(_blackboard.ContainsKey(name)){
			_blackboard.Remove(name);
			_blackboardSerialized.Remove(name);
		}
	}
	
	/// <summary>
	/// The stored object is cast straight to T, so a boxed int read as float throws
	/// InvalidCastException.
	/// </summary>
	public T GetParameter<T>(string name){
		
		T  result;
		result = default(T);
		
		if(_blackboard.ContainsKey(name) == false){
			Debug.LogError("Parameter "+name+" not found!!!");
		}
		
		result = (T)_blackboard[name];
		
		return result;
	}

	/// <summary>
	/// Returns the live map; edits through it bypass the serialized map.
	/// </summary>
	public Dictionary<string,object> GetDictionary(){
		return _blackboard;
	}

	public Dictionary<string,string> GetSerializedDictionary(){
		return _blackboardSerialized;
	}

	/// <summary>
	/// Turns edits made through GetSerializedDictionary back into typed values. Keys present only
	/// in _blackboard are left untouched.
	/// </summary>
	public void UpdateDictionaryToSerialized(){
		foreach(KeyValuePair<string,string> value in _blackboardSerialized){
			_blackboard[value.Key] = BlackBoard.Deserialized(value.Value);
		}
	}
}
