/*
 * Keeps money saved under MainMoney and mirrors it in a static field and two labels. Start must
 * run before MoneyAddRemove is used in scene 0, because that method writes to the labels Start
 * stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneySystem : MonoBehaviour {

	public static int MainMoney;

	public Text MainMoneyT1;
	public Text MainMoneyT2;

	public static Text MainMoneyTS1;
	public static Text MainMoneyTS2;

	void Start () {
		MainMoney = PlayerPrefs.GetInt ("MainMoney");
		MainMoneyT1.text="$" + MainMoney.ToString();
		MainMoneyTS1=MainMoneyT1;
		MainMoneyT2.text="$" + MainMoney.ToString();
		MainMoneyTS2=MainMoneyT2;
	}


	public static void MoneyAddRemove(int Amount){
		
		// Reloads the saved value before adding, so 100 plus Amount -30 saves 70.
		MainMoney = PlayerPrefs.GetInt ("MainMoney");
		MainMoney+=Amount;
		PlayerPrefs.SetInt ("MainMoney", MainMoney);
		if (Application.loadedLevel == 0) {
			MainMoneyTS1.text="$" + MainMoney.ToString();
			MainMoneyTS2.text="$" + MainMoney.ToString();
		}
	}


}
