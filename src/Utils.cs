/*
 * Static helpers for input shaping, opening web pages, wiring tagged touch buttons, signed angles,
 * outlined IMGUI text, detaching broken parts as physics bodies, kinetic energy, and binary
 * serialization of structs. Most helpers stand alone. ContAngle depends on AngleDir for its sign,
 * and Deserialize depends on the nested RestrictedBinder to limit which types a payload may name.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class Utils
{
	
	/*
	//	===============================
	//  PROPERTIES
	//  ===============================
	*/
	public static string keyBanFromRoomName = "keyBanFromRoomName";
	/// <summary>
	/// Pixel offset applied by DrawOutline to each of the four outline copies.
	/// </summary>
	private static float outLineFactor = 1f;
	
	
	/*
	//	===============================
	//  DEFINING FUNCTIONS
	//  ===============================
	*/
    public static float expo_function(float inp, float factor)
    {
        // Blends a cubic and a linear curve. Factor 1 returns inp and factor 0 returns inp cubed;
        // for example, inp 0.5 with factor 0.5 gives 0.5·0.125 + 0.5·0.5 = 0.3125. Small inputs
        // are softened, while inputs of 1 and −1 always map to 1 and −1.
        return ((1-factor) * Mathf.Pow(inp,3) + factor * inp);
    }

    public static void OpenCustomerSupport()
    {
        Application.OpenURL(GlobalDist.CustomerSupportURL); 
    }
    public static void OpenWebSite()
    {
        Application.OpenURL(GlobalDist.WebsiteURL); 
    }
    
    public static void OpenFacebookPage()
    {
        Application.OpenURL(GlobalDist.FaceBookPageURL); 
    }
	public static void OpenAppStoreURL_FULL()
    {
        Application.OpenURL(GlobalDist.AppStore_FULL_URL); 
    }
    public static void OpenAppStoreURL()
    {
        Application.OpenURL(GlobalDist.AppStore_URL); 
    } 
    //	---------------------------------
	/// <summary>
	/// Assigns the GUI interface.
	/// </summary>
	/// <param name="buttonTag">Button tag.</param>
	/// <param name="eventTarget">Event target.</param>
	public static void AssignGUIbutton(string buttonTag, GameObject eventTarget)
    {
        // Expects a tagged object carrying a TouchReceiver and a Renderer; touches are routed to
        // eventTarget and the button is made visible.
        TouchReceiver butt = GameObject.FindGameObjectWithTag(buttonTag).GetComponent<TouchReceiver>();
        butt.touchEventTarget = eventTarget;
        butt.GetComponent<Renderer>().enabled = true;
    } 
    //	---------------------------------
	/// <summary>
	/// Releases the GUI interface.
	/// </summary>
	/// <param name="buttonTag">Button tag.</param>
    public static void ReleaseGUIbutton(string buttonTag)
    {
        GameObject button = GameObject.FindGameObjectWithTag(buttonTag);
        // A missing button is skipped, so releasing a tag whose object no longer exists does
        // nothing.
        if(button)
        {
            TouchReceiver butt = button.GetComponent<TouchReceiver>();
            butt.touchEventTarget = null;
            butt.GetComponent<Renderer>().enabled = false;
        } 
    }
    
	//	---------------------------------
	/// <summary>
	/// Counts the difference angle (as same as GetAxis Mouse X)
	/// </summary>
	/// <returns>The angle.</returns>
	/// <param name="fwd">Fwd.</param>
	/// <param name="targetDir">Target dir.</param>
	/// <param name="upDir">Up dir.</param>
    public static float ContAngle(Vector3 fwd, Vector3 targetDir, Vector3 upDir)
    {
        // Vector3.Angle returns 0 to 180 degrees and AngleDir supplies the sign. With up as the up
        // vector and forward as fwd, a target to the right gives +90 and a target to the left
        // gives −90.
        float angle = Vector3.Angle(fwd,targetDir);

        if (AngleDir(fwd, targetDir, upDir) == -1)
        {
            return -angle;
        }

        return angle;
    }
    //	---------------------------------
	private static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // The cross product's component along up shows which side targetDir is on; parallel or
        // opposite vectors give 0, which ContAngle treats as positive.
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0f)
        {
            return 1f;
        }
        else
            if (dir < 0f)
            {
                return -1f; 
            }
            else
            {
                return 0f;
            }
    }
	//	---------------------------------
	public static void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, Color inColor)
    { 
        // Draws the text four times in outColor, shifted by outLineFactor left, right, up and
        // down, then once in inColor at the original position on top.
        GUIStyle backupStyle = style;
        style.normal.textColor = outColor;
        position.x -= 1f*outLineFactor;
        GUI.Label(position, text, style);
        position.x += 2f*outLineFactor;
        GUI.Label(position, text, style);
        position.x -= 1f*outLineFactor;
        position.y -= 1f*outLineFactor;
        GUI.Label(position, text, style);
        position.y += 2f*outLineFactor;
        GUI.Label(position, text, style);
        position.y -= 1f*outLineFactor;
        style.normal.textColor = inColor;
        GUI.Label(position, text, style);
        style = backupStyle;  
    } 
    //	---------------------------------
    public static void PartBreakOff(GameObject part, float mass, Vector3 velocity)
    {
        // Only a non-null part without a Rigidbody is detached, so calling this again on an
        // already freed part does nothing.
        if(part != null && part.GetComponent<Rigidbody>() == null)
        { 
            part.name = part.name + "_free"; 
            part.AddComponent<TimedDestroy>().ApplyTime(10); 
            
            Rigidbody rigidB = part.AddComponent<Rigidbody>(); 
            rigidB.velocity = velocity;
            // Each spin component is random between 0 and 500, so detached parts always spin in
            // the positive direction on every axis.
            rigidB.angularVelocity = new Vector3( Random.Range(0f,500f), Random.Range(0f,500f), Random.Range(0f,500f));   
            rigidB.mass = mass;
            rigidB.drag = 0.1f;
            rigidB.angularDrag = 0;
            // Unparenting last lets the freed part move on its own in world space, independent of
            // the object it came from.
            part.transform.parent = null;
        } 

    } 
    //	---------------------------------
    public static float KineticEnergy(Rigidbody rb)
    {
        // Computes one half of mass times speed squared; for example, mass 2 at speed 3 gives 9.
        return 0.5f * rb.mass * (Mathf.Pow(rb.velocity.magnitude,2)); 
    }
    //	---------------------------------
    public static byte[] Serialize<T>(T data) where T : struct
    {
        // The output records type names, which Deserialize's binder checks when reading the bytes
        // back.
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, data);

        return ms.ToArray();
    }
    //	---------------------------------
    public static T Deserialize<T>(byte[] array) where T : struct
    {
        MemoryStream ms = new MemoryStream(array);
        BinaryFormatter bf = new BinaryFormatter();
        // The binder has to be set before deserializing. A payload naming a disallowed type raises
        // SerializationException, and a root of a different type fails at the cast.
        bf.Binder = new RestrictedBinder(typeof(T));

        return (T)bf.Deserialize(ms);
    }
    //	---------------------------------
    private sealed class RestrictedBinder : SerializationBinder
    {
        private readonly System.Type rootType;

        public RestrictedBinder(System.Type rootType)
        {
            this.rootType = rootType;
        }

        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // Builds the assembly-qualified name; names that cannot be resolved are rejected the
            // same way as disallowed types.
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return type;
        }

        private bool IsAllowed(System.Type type)
        {
            // Arrays are judged by their innermost element type, so int[][] is allowed just like
            // int.
            while (type.IsArray)
            {
                type = type.GetElementType();
            }
            if (type == rootType || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                return true;
            }
            // Any other type passes only if it is in T's assembly and is not a delegate; for
            // example, a type from another assembly, such as a Unity struct when T is not defined
            // there, is refused.
            return type.Assembly == rootType.Assembly && !typeof(System.Delegate).IsAssignableFrom(type);
        }
    }
}
