/*
 * Offers the welcome tutorial once, two seconds after Start, unless the WelcomeTutorialFinished
 * key already exists in VelnodexCloud. It sends message text and a yes/no request up the hierarchy
 * through MessageBoxCaller names, passing its own GameObject, and the MsgBox*_clicked methods
 * react to the answers. Yes activates the WelcomeTutorial object. No shows a follow-up OK box, and
 * OK records the tutorial as finished.
 */
using UnityEngine;
using System.Net.Sockets; 
using System.Security; 
using System.Security.Cryptography; 
using System.Security.Cryptography.X509Certificates;

public class UserTutorialManager : MonoBehaviour  
{ 
    public GameObject WelcomeTutorial;
    public const string WelcomeStr  = "Welcome to WingsOfDuty World War II Combat Flight Simulator!\nWould you like to take a tutorial about the game user interface?";
    public const string GrantXP     = "\n\nComplete this and you will get 50 Golds and 100 XPs for upgrading weapons."; 
 
	
	// Use this for initialization 
	void Start ()  
	{ 
        Invoke("SlowStart", 2.0f); 
	} 
    void SlowStart()
    {
        if(VelnodexCloud.HasKey("WelcomeTutorialFinished")) 
        { 
            return; 
        }else{ 
            WelcomeTutorialStart();
        } 
    }
    void MsgBoxYesButton_clicked()
    {
        WelcomeTutorial.SetActive(true); 
    }
    void MsgBoxNoButton_clicked()
    {
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Alright! You could always access this tutorial again by tap the HELP button.\nEnjoy and Good Hunting!"); 
        SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);
    } 
    void MsgBoxOKButton_clicked()
    {  
        // Declining still stores the finished key, so the offer is not shown again.
        VelnodexCloud.SetInt("WelcomeTutorialFinished", 1); 
    }
    public void WelcomeTutorialStart()
    {
        string txt;
        txt = WelcomeStr; 
        // The reward line is added only when the player has zero gold and zero silver.
        if(GlobalPilotProfile.player_goldMedal_amount == 0 && GlobalPilotProfile.player_silverMedal_amount == 0)
        {
            txt += GrantXP; 
        }
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, txt); 
        SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject); 
    } 
    /// <summary>
    /// Marks the tutorial finished and grants 100 silver and 50 gold only while both balances are
    /// still zero, so a repeat run gives nothing once any medal is held.
    /// </summary>
    public void WelcomeTutorialFinished()
    {
        VelnodexCloud.SetInt("WelcomeTutorialFinished", 1); 
        if(GlobalPilotProfile.player_goldMedal_amount == 0 && GlobalPilotProfile.player_silverMedal_amount == 0)
        {
            GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount + 100); 
            GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount + 50); 
            GlobalPilotProfile.SaveSettings(); 
        }
 
    }
    
}
