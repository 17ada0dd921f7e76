/*
 * Waits appearTime seconds, then broadcasts a yes/no message box request and logs "Yes" or "No"
 * from the answer passed to On_MessageBox_Return.
 */
using UnityEngine;


public class testMessageBox : MonoBehaviour {


    //test scrip for message box
    public int appearTime;

	void Start () {
        Invoke("SlowStart",appearTime);
	}

    void SlowStart()
    {

        BroadcastMessage(MessageBoxCaller.MessageBoxYESNO, "hello world");
       
    }
    void On_MessageBox_Return(bool result)
    {
        if (result)
        {
            Debug.Log("Yes");
        }
        else
        {
            Debug.Log("No");
        }
    }
}
