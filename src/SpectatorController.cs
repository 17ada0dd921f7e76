/*
 * Spectator camera that cycles through objects carrying OwnerInfo. One second after start, it
 * destroys objects tagged CamPivot1–3 whose names differ from its own, and registers itself with
 * the touch control manager. From then on, every 3 s it rebuilds playerList from OwnerInfo objects
 * not on layer 17. Tap messages step forward or back through that list. Each switch mutes audio,
 * retargets the follow camera and zoom limits, and then fades the volume back up.
 */
using static GlobalDist;
using UnityEngine;

public class SpectatorController : MonoBehaviour
{
    public GameDistribution gameDist;

    public SmoothFollowCS smoothFollow;
    public CameraMountZoomPan mountZoomPan;
    public int index;

    public System.Collections.ArrayList playerList = new System.Collections.ArrayList();

    private float ASL;
    private float originalVolume;

    private CameraMountScript camMount;

    public float convFactor = 1F; // 1.852F to change speed from knot to kmh
    public string unitALT = "m";

    private void Awake()
    {
        originalVolume = AudioListener.volume;
    }

    // Use this for initialization
    private void Start()
    {
        Invoke("SlowStart", 1);
    }

    private void SlowStart()
    {
        Global.tailCamMountDelayMode(true);
        GameObject[] gos1 = GameObject.FindGameObjectsWithTag("CamPivot1");
        foreach (GameObject go in gos1)
        {
            if (go.name != gameObject.name)
            {
                Destroy(go);
            }
        }
        gos1 = GameObject.FindGameObjectsWithTag("CamPivot2");
        foreach (GameObject go in gos1)
        {
            if (go.name != gameObject.name)
            {
                Destroy(go);
            }
        }
        gos1 = GameObject.FindGameObjectsWithTag("CamPivot3");
        foreach (GameObject go in gos1)
        {
            if (go.name != gameObject.name)
            {
                Destroy(go);
            }
        }

        FindObjectOfType<BasicTouchControlManager>().goSpectator = this.gameObject;

        InvokeRepeating("SlowUpdate", 0f, 3f);
    }

    /// <summary>
    /// On the first rebuild viewGO steps forward from index 0, so with two or more entries the
    /// first view is index 1.
    /// </summary>
    private bool first = true; // 一进入就显示

    private void SlowUpdate()
    {
        OwnerInfo[] viewObjects = FindObjectsOfType(typeof(OwnerInfo)) as OwnerInfo[];
        playerList.Clear();
        foreach (OwnerInfo viewObject in viewObjects)
        {
            if (viewObject.gameObject.layer != 17)
            {
                playerList.Add(viewObject.gameObject);
            }
        }

        if (first)
        {
            first = false;
            viewGO(playerList, true);
        }
    }

    private void TouchTap(string source)
    {
        if (source == "tapViewNextPlayer")
        {
            viewGO(playerList, true);
        }
        if (source == "tapViewPrevPlayer")
        {
            viewGO(playerList, false);
        }
    }

    private void viewGO(System.Collections.ArrayList goList, bool isForward)
    {
        if (goList.Count > 0)
        {
            if (isForward)
            {
                index++;
            }
            else
            {
                index--;
            }

            // The index wraps: with 3 entries, stepping back from 0 gives 2 and stepping forward
            // from 2 gives 0. The list is rebuilt every 3 s, so the same index can point at a
            // different object afterwards.
            if (index < 0)
            {
                index = goList.Count - 1;
            }
            if (index >= goList.Count)
            {
                index = 0;
            }

            GameObject go = (GameObject)goList[index];
            // The Unity bool check skips an entry destroyed since the last rebuild without
            // switching.
            if (go)
            {
                // Cancelling a running fade keeps it from raising the volume during the new mute.
                if (IsInvoking("ReEnableAudio"))
                {
                    CancelInvoke("ReEnableAudio");
                }
                AudioListener.volume = 0;
                smoothFollow.targetTag = go.tag;
                smoothFollow.target = go.transform;
                mountZoomPan.ref_for_spect_mode = smoothFollow.target;

                ZoomInfo zoomInfo = go.GetComponent<ZoomInfo>();

                if (zoomInfo)
                {
                    mountZoomPan.defaultScale = zoomInfo.defaultZoom;
                    mountZoomPan.maxScale = zoomInfo.maxZoomOut;
                    mountZoomPan.minScale = zoomInfo.maxZoomIn;
                    BroadcastMessage("ResetZoomPan");
                }
                else
                {
                    // These defaults apply when the target has no ZoomInfo; unlike the branch
                    // above, no ResetZoomPan is sent.
                    mountZoomPan.defaultScale = 5f;
                    mountZoomPan.maxScale = 60;
                    mountZoomPan.minScale = 2.5f;
                }

                InvokeRepeating("ReEnableAudio", 0, 0.1f);
            }
        }
    }

    private void ReEnableAudio()
    {
        // The volume rises 0.1 every 0.1 s, so with originalVolume 1 the fade takes about 1 s.
        AudioListener.volume += 0.1f;

        if (AudioListener.volume >= originalVolume)
        {
            CancelInvoke("ReEnableAudio");
        }
    }

    private void OnDestroy()
    {
        Global.tailCamMountDelayMode(true);
        Utils.ReleaseGUIbutton("uiControlViewAircraft");
        Utils.ReleaseGUIbutton("uiControlViewGround");
    }
}
