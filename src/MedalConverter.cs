/*
 * Converts gold (G) to experience (XP) in three message-box steps. ConvertMedal asks for an
 * amount, MsgBoxOKInputButton_clicked validates it and asks for confirmation, and
 * MsgBoxYesButton_clicked applies and saves the exchange. The amount and result are kept in fields
 * between these callbacks, so the Yes step depends on the OK step before it.
 */
using UnityEngine;

public class MedalConverter : MonoBehaviour {

	public static string confirmMedalMessage;
	/// <summary>
	/// Built once when the class is first used, so it shows the ratio value at that moment.
	/// </summary>
	public static string conversionMessage =
			"Enter amount of G you want to convert to XP" + "\r\n" +
				" (1G = " + GlobalPilotProfile.gold_silver_ratio + "XP)";
	private int amountToConvert;
	private int convertedSilver;

	public void ConvertMedal()
	{
			GlobalPilotProfile._LoadSettings();
			
			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, conversionMessage);
			SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 5);
			SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, UnityEngine.UI.InputField.ContentType.IntegerNumber);
			SendMessageUpwards(MessageBoxCaller.MessageBoxInput, this.gameObject);
	}

	public void MsgBoxOKInputButton_clicked(string goldAmount)
	{
		// An empty string counts as whitespace because the loop never runs; only spaces are
		// checked, not other blank characters.
		if(!ConsistsOfWhiteSpace(goldAmount))
		{
		// Mathf.Abs drops a leading minus. Example: with a ratio of 100, input -12 gives 12 G and
		// 1200 XP.
		amountToConvert = Mathf.Abs(int.Parse(goldAmount));
		convertedSilver = amountToConvert * GlobalPilotProfile.gold_silver_ratio;

		
		if(GlobalPilotProfile.player_goldMedal_amount >= amountToConvert)
		{
			confirmMedalMessage = "Are you sure you want to convert " + amountToConvert.ToString() + " GOLD(G) to " + convertedSilver.ToString() + " EXPERIENCE (XP)?";

			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, confirmMedalMessage);
			SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);
		}
		else
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You do not have that much GOLD(G)! Please enter lower amount.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);
		}
		}else
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please enter the amount of GOLD(G) you want to convert");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);
		}
		
	}

	public bool ConsistsOfWhiteSpace(string s)
	{
		foreach (char c in s)
		{
			if (c != ' ')
			{
				return false;
			}
		}
		return true;
	}

	public void MsgBoxYesButton_clicked() {

		// The XP cap is checked only here; the gold balance was checked when the amount was
		// entered.
		if(convertedSilver + GlobalPilotProfile.player_silverMedal_amount > GlobalPilotProfile.player_silverMedal_amount_limit) {

			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards(
				MessageBoxCaller.MessageBox_Text,
				"Sorry! You cannot own more than " + GlobalPilotProfile.player_silverMedal_amount_limit.ToString() + " XP");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);

		}
		else
		{
			// Both balances are updated and saved before the transaction note is sent to the cloud
			// component.
			GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount + convertedSilver);
			GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount - amountToConvert);
			GlobalPilotProfile.SaveSettings();

			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You got " + convertedSilver + "XP!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);
			SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData, "Converted " + amountToConvert.ToString() + "G To:"
			                          + convertedSilver.ToString() + "XP");
		}

	}
}
