/*
 * Rolls random carve data for a hero and stores it. SetHeroCarve always builds three gem entries
 * in a JSON array and gives the first one to three of them a rolled grade and the rest an empty
 * grade. It then saves the array through csPlayerSecure under "CarveInfo_" followed by the hero
 * key.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using System;

using Valvivel;
using Valvivel.JSON;

public class csPopupCharacterInfo_Carve : MonoBehaviour 
{
	public Text mNameText = null;

	public List<csPopupCharacterInfo_CarveSlot> mSlotList = new List<csPopupCharacterInfo_CarveSlot>();

	private string mHeroKey = string.Empty;




	private void SetHeroCarve( bool isPrimium )
	{
		JSONObject _carveJObject = new JSONObject();

		//보석 개수 레어도 정하기
		int _carveCount = 0;
		// The integer overload of Random.Range gives 0 to 99, so the count is 1 with 50%, 2 with
		// 30% and 3 with 20%; e.g. a roll of 65 gives 2.
		float _rand = UnityEngine.Random.Range (0, 100);
		if (_rand < 50)
		{
			_carveCount = 1;
		}
		else if (_rand < 80)
		{
			_carveCount = 2;
		}
		else
		{
			_carveCount = 3;
		}

		for (int ii = 0; ii < 3; ++ii)
		{
			JSONObject _gemObject = new JSONObject ();
			JSONObject _gemInofObject = new JSONObject (JSONObject.Type.ARRAY);

			if (ii < _carveCount)
			{
				//보석 개수가 상관 없으면 보석 정하기
				string _gemGradeString = string.Empty;
				// Premium rolls give E for 0–59, U for 60–89 and L for 90–99; normal rolls give C
				// 60%, R 20%, E 10%, U 7% and L 3%.
				int _gradeRand = UnityEngine.Random.Range (0, 100);
				if (isPrimium) 
				{ 
					//프리미엄이면 영웅 SS 제외!!
					if (_gradeRand < 60)
					{
						_gemGradeString = "E";
					}
					else if (_gradeRand < 90)
					{
						_gemGradeString = "U";
					}
					else
					{
						_gemGradeString = "L";
					}
				}
				else
				{
					if (_gradeRand < 60)
					{
						_gemGradeString = "C";
					}
					else if (_gradeRand < 80)
					{
						_gemGradeString = "R";
					}
					else if (_gradeRand < 90)
					{
						_gemGradeString = "E";
					}
					else if (_gradeRand < 97)
					{
						_gemGradeString = "U";
					}
					else
					{
						_gemGradeString = "L";
					}
				}

				//보석 레어도가 상관 없으면 보석 슬롯(2) 정하
				_gemObject.SetField ("Grade", _gemGradeString);
				int _infoCountRand = 0;
				if (UnityEngine.Random.Range (0, 100) < 70) 
				{
					_infoCountRand = 1;//70%확률로 슬롯은 하나
				} 
				else 
				{
					_infoCountRand = 2;//30%확률로 슬롯 두개
				}
				for (int jj = 0; jj < 2; ++jj)
				{
					//슬롯의 갯수만큼 돌아가며 정하
					JSONObject _infoObject = new JSONObject();
					_infoObject.SetField("Key", "");
					_infoObject.SetField ("Value", 0);
					_gemInofObject.Add(_infoObject);
				}
			}
			else 
			{
				//보석 개수가 맞지 않으면 Null
				_gemObject.SetField ("Grade", string.Empty);

				for (int jj = 0; jj < 2; ++jj)
				{
					//슬롯의 갯수만큼 돌아가며 정하
					JSONObject _infoObject = new JSONObject();
					_infoObject.SetField("Key", "");
					_infoObject.SetField ("Value", 0);
					_gemInofObject.Add(_infoObject);
				}
			}
			_gemObject.SetField ("Info", new JSONObject (JSONObject.Type.ARRAY));
			_carveJObject.Add (_gemObject);
		}

		csPlayerSecure.GetInstance ().SetJsonObject ("CarveInfo_" + mHeroKey, _carveJObject);
	}
}
