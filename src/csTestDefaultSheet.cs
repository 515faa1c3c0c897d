/*
 * Date and JSON experiments. Start2 logs the current time in several formats and sorts "yyyy-M-d
 * HH:mm:ss" strings chronologically by parsing each one with ConvertStringToTime. Start3 builds
 * and logs a JSON object holding TEST_0 to TEST_4.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class csTestDefaultSheet : MonoBehaviour {
	// Use this for initialization
	void Start () {
		

	}

	void Start3() {
		WWWForm form = new WWWForm ();

		Valvivel.JSON.JSONObject jo = new Valvivel.JSON.JSONObject ();
		for (int i = 0; i < 5; i++) {
			jo.Add("TEST_"+i.ToString());

		}
		Debug.Log ("MAIL:" + jo.ToString());
	}

	void Start2() {
		DateTime date = DateTime.Now;
		Debug.Log ("TEST:" + date.ToShortDateString ());
		Debug.Log ("TEST:" + date.ToLongDateString ());
		Debug.Log ("TEST:" + date.ToString ());
		Debug.Log ("TEST:" + string.Format ("{0:u}", date));
		Debug.Log ("TEST1:" + string.Format ("{0:yyyy-M-d HH:mm:ss}", date));
		string test1="2018-1-24 16:16:25";
		string test2="2018-6-25 16:16:23";
		string test3="2018-5-25 16:16:23";
		string test4="2018-1-25 16:16:23";
		string test5="2018-1-24 16:16:23";
		string test6="1999-1-22 12:23:23";
		string test7="2018-1-23 16:16:23";

		List<string> list = new List<string> ();
		list.Add (test6);
		list.Add (test7);
		list.Add (test5);
		list.Add (test1);
		list.Add (test4);
		list.Add (test3);
		list.Add (test2);

		// Parsing matters here, because as plain text 2018-10-1 would sort before 2018-5-25. Once
		// parsed, the list runs from 1999-1-22 up to 2018-6-25, with 16:16:23 before 16:16:25 on
		// 2018-1-24.
		list.Sort((_value1,_value2)=>{
			var time_1 = ConvertStringToTime(_value1);
			var time_2 = ConvertStringToTime (_value2);
			return time_1.CompareTo(time_2);
		});

		for(int i=0;i<list.Count;i++) {
			Debug.Log("SORTED: "+list[i]);
		}

	}

	public DateTime ConvertStringToTime(string _timeString) {
		// Expects exactly one space and numeric parts: a missing time part throws
		// IndexOutOfRangeException, non-numbers make int.Parse throw, and impossible dates make
		// the DateTime constructor throw.
		string[] spliteAll = _timeString.Split (' ');
		string timeDate = spliteAll [0];
		string timeTime = spliteAll [1];

		string[] splitDate = timeDate.Split ('-');
		string[] splitTime = timeTime.Split (':');

		DateTime endDate = new DateTime(int.Parse(splitDate[0]),int.Parse(splitDate[1]),int.Parse(splitDate[2]),
			int.Parse(splitTime[0]),int.Parse(splitTime[1]),int.Parse(splitTime[2]));
		return endDate;
	}



}
