/*
 * Static helpers for parsing a color from text, trimming file extensions, grid distance tests,
 * random item picks, coroutines that move, scale or rotate a transform over time, and formatting
 * time and money. The coroutines advance by TimeServer.DeltaTime instead of Unity's own frame
 * time, interpolate linearly, and snap to the target value when they end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using P8Core.P8Time;
using System.Globalization;

public static class UTILS
{
	//Retorna un Color desde un conjunto de parametros especificados en un string separado por comas Given the a string, returns a Color.
	public static Color ColorFromString(string args)
	{
		// The fields are alpha, red, green and blue, each on a 0–255 scale. A missing field keeps
		// 255, but a field that is present and fails to parse becomes 0, because TryParse writes 0
		// on failure, and parsing follows the current culture. For example, "128,255,0,0" gives
		// red at an alpha of about 0.5.
		string[] a = (args).Split(',');	
		
		float t=255;
		float r=255;
		float g=255;
		float b=255;
	
		if (a.Length>0)		float.TryParse(a[0].Trim(),out t);
		if (a.Length>1)		float.TryParse(a[1].Trim(),out r);
		if (a.Length>2)		float.TryParse(a[2].Trim(),out g);
		if (a.Length>3)		float.TryParse(a[3].Trim(),out b);
		
		return new Color(r/255f,g/255f,b/255f,t/255f);
	}

	public static string ResourceName(string file)
	{
		// Cuts at the last dot anywhere in the path, so "fx/boom.wav" becomes "fx/boom".
		int i = file.LastIndexOf(".");
		if (i>=0)
			return file.Substring(0,i);
		return file;
	}

	public static int ManhattanDistance(Vector2 a, Vector2 b)
	{
		// The sum is truncated to an int, so positions 0.9 apart count as distance 0.
		return (int)(Mathf.Abs(a.x-b.x) + Mathf.Abs(a.y-b.y));
	}
	/// <summary>
	/// This form uses x and z and ignores y.
	/// </summary>
	public static int ManhattanDistance(Vector3 a, Vector3 b)
	{
		return (int)(Mathf.Abs(a.x-b.x) + Mathf.Abs(a.z-b.z));
	}
	public static bool SamePosition(Vector2 a, Vector2 b)
	{
		return ManhattanDistance(a,b)==0;
	}
	public static bool SamePosition(Vector3 a, Vector3 b)
	{
		return ManhattanDistance(a,b)==0;
	}
	/// <summary>
	/// A diagonal offset of (0.6, 0.6) sums to 1.2, which truncates to 1, so it also counts as
	/// beside.
	/// </summary>
	public static bool IsBeside(Vector2 a, Vector2 b)
	{
		return ManhattanDistance(a,b)==1;
	}
	public static bool SameRow(Vector2 a, Vector2 b)
	{
		return Mathf.Abs(a.y-b.y) < .01f;
	}
	public static bool SameCol(Vector2 a, Vector2 b)
	{
		return Mathf.Abs(a.x-b.x) < .01f;
	}
	/// <summary>
	/// Only whole even values leave no remainder: 4 passes, while 3 and 4.5 do not.
	/// </summary>
	public static bool IsEven(float num)
	{
		return (num % 2) == 0;
	}

	/////////// LIST ARRAY UTILS IMP //////////////////
	public static T GetRandomItem<T>(List<T> list, int lenght = int.MaxValue)
	{
		// Empty input returns default(T). The int Random.Range excludes its upper bound, so lenght
		// limits the pick to the first lenght items.
		if (list.Count==0)
			return default(T);
		return list[Random.Range(0,Mathf.Min(lenght,list.Count))];
	}
	public static T GetRandomItem<T>(ref T[] array, int lenght = int.MaxValue)
	{
		if (array.Length==0)
			return default(T);
		return array[Random.Range(0,Mathf.Min(lenght,array.Length))];
	}
	////////////// COROUTINE UTILS ////////////////////
	/* Scales an object to @endScale in @seconds seconds. Optionally invokes a callback with parameter @parameters on GameObject @invoker after scaling*/
	public static IEnumerator CoScale(Transform t, Vector3 startScale, Vector3 endScale, float seconds, GameObject invoker = null, string messageCallback = null, object messageParameters = null)
	{
		Vector3 vDelta =  endScale - startScale;
		float accumTime = 0;
		// Each frame applies the elapsed fraction before adding DeltaTime. The loop stops if the
		// transform is destroyed and is skipped when seconds is 0 or less.
		t.localScale = startScale;

		while(t!=null && accumTime < seconds)
		{
			float percent = accumTime / seconds;
			t.localScale = startScale + (vDelta * percent);
			accumTime += TimeServer.DeltaTime;
			yield return null;
		}
		// The last fraction inside the loop stays below 1, so the exact end scale is set here.
		if(t!=null) t.localScale = endScale;

		// DontRequireReceiver avoids an error when invoker has no such method.
		if(invoker && !string.IsNullOrEmpty(messageCallback))
			invoker.SendMessage(messageCallback,messageParameters, SendMessageOptions.DontRequireReceiver);
	}

	public static void ScaleTransform(Transform t, Vector3 startScale, Vector3 endScale, float percent)
	{
		t.localScale = startScale + ((endScale - startScale)*percent);
	}

	/* Moves an object to @endPosition in @seconds seconds. Optionally invokes a callback on GameObject 'invoker' after move*/
	public static IEnumerator CoPosition(Transform t, Vector3 startPosition, Vector3 endPosition, float seconds, GameObject invoker = null, string callBack = null)
	{
		Vector3 vDelta =  endPosition - startPosition;
		float accumTime = 0;
		t.localPosition = startPosition;
		
		while(accumTime < seconds)
		{
			float percent = accumTime / seconds;
			t.localPosition = startPosition + (vDelta * percent);
			accumTime += TimeServer.DeltaTime;
			yield return null;
		}
		t.localPosition = endPosition;

		if(invoker && !string.IsNullOrEmpty(callBack))
			invoker.SendMessage(callBack, SendMessageOptions.DontRequireReceiver);	
	}
	/* Moves an object to @endPosition in @seconds seconds. Optionally invokes a callback on GameObject 'invoker' after move*/
	public static IEnumerator CoPosition_WS(Transform t, Vector3 startPosition, Vector3 endPosition, float seconds, GameObject invoker = null, string callBack = null)
	{
		Vector3 vDelta =  endPosition - startPosition;
		float accumTime = 0;
		// World-space form of CoPosition.
		t.position = startPosition;
		
		while(accumTime < seconds)
		{
			float percent = accumTime / seconds;
			t.position = startPosition + (vDelta * percent);
			accumTime += TimeServer.DeltaTime;
			yield return null;
		}
		t.position = endPosition;

		if(invoker && !string.IsNullOrEmpty(callBack))
			invoker.SendMessage(callBack, SendMessageOptions.DontRequireReceiver);	
	}		

	public static IEnumerator CoRotation(Transform t, Vector3 startRotation, Vector3 endRotation, float seconds)
	{
		// Each Euler component is interpolated on its own, so going from 350 to 10 degrees turns
		// through -340 rather than +20.
		Vector3 vDelta =  endRotation - startRotation;
		float accumTime = 0;
		t.localEulerAngles = startRotation;
		
		while(accumTime < seconds)
		{
			float percent = accumTime / seconds;
			t.localEulerAngles = startRotation + (vDelta * percent);
			accumTime += TimeServer.DeltaTime;
			yield return null;
		}
		
		t.localEulerAngles = endRotation;
	}

  ///////// UTIL FORMAT FUNCTIONS /////////////////
	public static string FormatSeconds(int seconds)
	{ int i,j;
	  return FormatSeconds(seconds, out i, out j);
	}
	public static string FormatSeconds(int seconds, out int minutes, out int secondsLeft)
	{
		// Negative input becomes 0. For example, 125 gives 2 and 5, padded to "02:05"; minutes
		// have no cap, so 6000 gives "100:00".
		seconds = seconds < 0 ? 0: seconds;

		string value;
		int mins = (seconds/60);
		seconds %=60;
		if (seconds > 9)
		{	value = mins + ":" + seconds;
		}
		else
		{
			value = mins + ":" + "0" + seconds;
		}
		if (mins <= 9) 
		{
		   value = "0" + value;
		}
		minutes = mins;
		secondsLeft = seconds;
		return value;
	}

	public static string FormatMoney(int money)
	{
		// The group separator follows the current UI culture, for example "1,234,567" under
		// English.
		return money.ToString( "#,##0", CultureInfo.CurrentUICulture );
	}
}
