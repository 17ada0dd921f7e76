/*
 * Turns XP, read and written through player_silverMedal_amount, into gold in two message-box
 * steps. ConvertXPtoG reloads the profile and either refuses, when the conversion limit is zero or
 * below, or opens a five-character integer input box for this object. MsgBoxOKInputButton_clicked
 * checks the amount against the XP held and the remaining gold limit, then updates limit, gold and
 * XP, saves, and sends a transaction note upward.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConvertXPToG : MonoBehaviour {

	private string conversionMessage;
	
	public void ConvertXPtoG()
	{
		GlobalPilotProfile._LoadSettings ();
		
		if (GlobalPilotProfile.player_gold_conversion_limit <= 0) 
		{
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Your convert limit is 0. Purchase GOLD to increase your convert limit.");
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxOK, this.gameObject);
		} else {
			// The XP ceiling is limit times ratio; with a limit of 3 and a ratio of 100 the box
			// offers at most 300 XP.
			conversionMessage = "Enter amount of XP (max " + GlobalPilotProfile.player_gold_conversion_limit * GlobalPilotProfile.XP_G_ratio + ") for convert to G (GOLD).\r\n" +
				" ( Conversion ratio: " + GlobalPilotProfile.XP_G_ratio + " XP = 1 G)\n" +
				" Your G (GOLD) convert limit is " + GlobalPilotProfile.player_gold_conversion_limit + " G or maximum " +  GlobalPilotProfile.player_gold_conversion_limit * GlobalPilotProfile.XP_G_ratio + " XP.";
			
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.gray);
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, conversionMessage);
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 5);
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.IntegerNumber);
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxInput, this.gameObject);
		}
	}
	
	public void MsgBoxOKInputButton_clicked(string XPAmount)
	{
		// Abs turns an entry such as "-500" into 500; int.Parse throws on an empty entry.
		var XPInput = Mathf.Abs(int.Parse (XPAmount));
		var newGoldAmount = Mathf.RoundToInt (XPInput / GlobalPilotProfile.XP_G_ratio);
		// XP held is checked first and the gold limit second, so an amount above both reports
		// missing XP.
		if (XPInput <= GlobalPilotProfile.player_silverMedal_amount) 
		{
			if(newGoldAmount > GlobalPilotProfile.player_gold_conversion_limit)
			{
				
				this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
				this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Sorry! You cannot convert more than the limit. \n Your G (GOLD) convert limit is " + GlobalPilotProfile.player_gold_conversion_limit + " G or maximum " +  GlobalPilotProfile.player_gold_conversion_limit * GlobalPilotProfile.XP_G_ratio + " XP." + "\nPurchase GOLD to increase your convert limit.");
				this.SendMessageUpwards (MessageBoxCaller.MessageBoxOK, this.gameObject);
				
			}
			else
			{
				// Limit, gold and XP change before one SaveSettings call; the full XPInput is
				// removed even when it is not an exact multiple of the ratio.
				GlobalPilotProfile.SetConvLimit (GlobalPilotProfile.player_gold_conversion_limit - newGoldAmount);
				GlobalPilotProfile.SetGoldAmount (GlobalPilotProfile.player_goldMedal_amount + newGoldAmount);
				GlobalPilotProfile.SetSilverAmount (GlobalPilotProfile.player_silverMedal_amount - XPInput);
				GlobalPilotProfile.SaveSettings ();
				
				this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.gray);
				this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "You've got " + newGoldAmount + " G \nYour G convert limit is " + GlobalPilotProfile.player_gold_conversion_limit + " G or maximum " +  GlobalPilotProfile.player_gold_conversion_limit * GlobalPilotProfile.XP_G_ratio + " XP." + "\nPurchase GOLD to increase your convert limit.");
				this.SendMessageUpwards (MessageBoxCaller.MessageBoxOK, this.gameObject);
				// The record names both amounts, for example "Converted 500 XP to 5 G".
				this.SendMessageUpwards (VelnodexCloudAPIAccess.SaveTransactionData, "Converted " + XPInput.ToString () + " XP to " + newGoldAmount.ToString () + " G");
			}
		} 
		else 
		{
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "You do not have that much XP! Please enter lower amount.");
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxOK, this.gameObject);
		}
	}
}
