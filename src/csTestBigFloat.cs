using UnityEngine;
using Valvivel;

public class csTestBigFloat : MonoBehaviour {

	/// <summary>
	/// 骨格: 단계 
	/// </summary>
	private int testCount=1;

	// Use this for initialization
	void Start () {

		Teste ();
	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.A)) {
			ButtonA ();
		}
	}

	public void ButtonA() {
		
		// Each press moves 20 levels ahead. In Mathf.Pow, 1.58 to a power above about 194
		// overflows float to Infinity, so from about level 190 the log shows Infinity.
		for (int i = 0; i < 20; i++) {
			testCount++;
			Teste();;
		}

	}

	public void Teste() {
		var result = GoldUpgradePrice (testCount, 1.58f, 1.5f);
	}



	/// <summary>
	/// Golds the upgrade price.
	/// </summary>
	/// <returns>The upgrade price.</returns>
	/// <param name="_level">Level.</param>
	private BigInteger GoldUpgradePrice(int _level,float _value_1,float _value_2) {
		BigInteger temp_goldUpgradePrice = 0;
		// At level 1 this is (1.58^5 - 1.5^3) * 30 - 69, which is about (9.85 - 3.38) * 30 - 69,
		// roughly 125.
		float temp_gold = (Mathf.Pow (_value_1, _level + 4) - Mathf.Pow (_value_2, _level + 2)) * 30.0f - 69f;
		string aaaaa = temp_gold.ToString ();
		Debug.Log ("WHAT ==>"+ testCount+"    : "+temp_gold.ToString ());

		float a = Mathf.Pow (_value_1, _level + 4);
		return temp_goldUpgradePrice;
	}

}
