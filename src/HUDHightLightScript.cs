/*
 * Draws on-screen markers for colliders near the main camera. SlowUpdate runs an overlap sphere
 * around the camera transform that OnGUI caches. For each hit it stores an owner name and a
 * non-negative health percent, or -1 when there is none, in arrays parallel to the collider cache.
 * OnGUI filters those colliders by tag, skipping children of objects tagged Player.
 * highlightTarget projects each collider in front of the camera to screen space, kept 25 pixels
 * inside the edges. DrawHighlight then draws either a texture with an optional distance label or a
 * name-and-health label. The static isActive and radarRadiusFactor are shared by every instance.
 */
using UnityEngine;

public class HUDHightLightScript : MonoBehaviour
{
	public static bool isActive = false;
	public static float radarRadiusFactor = 1f;
	public LayerMask layerMask ;
	public float radarRadius = 100000;				//レーダー半径
	public Color markColor = Color.blue;			//マークの色
	public float minRadius;							//下限距離
	public 	Collider[] cacheTargetColliders;		//検索で見つかった候補
	public string distanceUnit = "nm";				//表示する単位
	public float distanceConvertionFactor = 0.000539957f; //単位変換の係数
	public float updateTime = 2.0f;					//検索を行う周期、大きいほど重くない
	public Texture2D texture;						//照準で使用する画像
	public string objectTag;						//表示対象のタグ
	public bool calcDistance;						//距離計算機能
	public bool isDot;

	public bool HUD_active = true;
	
	private Transform t;							//重心transform
	
	
	//表示に必要な変数
	private GUIStyle guiStyle;						//表示用フォントスタイルw
	private Camera cam;								//カメラ
	
	
	private GameObject uiLoadingPanel;
	
	
	//データを格納しておくことで重い検索処理に負荷をかけない
	private SimDamagablePart simDamage;
	private OwnerInfo info;
	
	private string[] target_names;
	private float[] target_damages;
	
	private Vector3 heading;
	private float front_behind;
	private Vector3 screenPos;
	private float tx, ty;
	private string healthFormat;
	private string rangeFormat;
	private float dist;

	
	
	
	void Start()
	{
		HUDHightLightScript.isActive = true;
		
		if (!GlobalNetwork.isNoHUD && isDot) { // If this script is for dot and the HUD is not disabled...
			// Destroy takes effect after the current frame, so the rest of Start still runs once.
			Destroy(gameObject);	// There is no need, so destroy itself.
		}
		
		//システムフォントを取得
		Font font = (Font)Resources.GetBuiltinResource (typeof(Font), "Arial.ttf");
		
		//スタイルを作成
		guiStyle = new GUIStyle();
		
		//スタイルを設定
		guiStyle.font = font;			// のフォントを
		guiStyle.fontSize = 16;			// フォントのサイズを16にする
		
		//データの格納
		//この間隔を長くすればするほどカクツキは少なくなる
		InvokeRepeating ("SlowUpdate" , 5.0f , updateTime);
	
		uiLoadingPanel = GameObject.Find("ui Loading Panel");
	}

	//Targetを探す関数
	void SlowUpdate()
	{
		// t is set only in OnGUI, so no search happens until OnGUI has run at least once.
		if(t)
		{
			cacheTargetColliders = Physics.OverlapSphere(t.position, radarRadius*radarRadiusFactor, layerMask.value);
			
			// Both arrays are rebuilt together with the collider cache, so the index passed down
			// from OnGUI lines up with all three.
			target_names = new string[cacheTargetColliders.Length];
			target_damages = new float[cacheTargetColliders.Length];
			
			
			//共通データを予め割り出しておくことで負荷を押さえる
			for(int i=0; i<cacheTargetColliders.Length; i++)
			{
				
				info = cacheTargetColliders[i].gameObject.GetComponent<OwnerInfo>();
				simDamage = cacheTargetColliders[i].gameObject.GetComponent<SimDamagablePart>();
				
				if(info)
				{
					// An OwnerInfo with no name shows as "Guest", while a collider without
					// OwnerInfo gets an empty name.
					if(info.ownerName == string.Empty || info.ownerName == null)
					{
						target_names[i] = "Guest";
					}
					else
					{
						target_names[i] = info.ownerName;
					}
				}
				else
				{
					 target_names[i] = string.Empty;
				}
				
				
				if(simDamage)
				{
					target_damages[i] = Mathf.Max(simDamage.health_percent, 0.0f);
				}
				else
				{
					// -1 marks "no damage data" and makes DrawHighlight print the name in angle
					// brackets instead of a percentage.
					target_damages[i] = -1.0f;
				}
			}
		}
	}
	void DisableHUDs() {
		HUD_active = false;
	}
	void EnableHUDs() {
		HUD_active = true;
	}
	void OnGUI () {
		if(uiLoadingPanel && uiLoadingPanel.activeSelf) { return; }
		
		if(!isActive) { return; }
		
		cam = Camera.main;
		// The camera is cached before the pause and HUD checks, so searches keep following the
		// camera while nothing is drawn.
		t=cam.transform;
		
		if(AudioListener.pause) { return; }
		
		if(!HUD_active) { return; }
		
		if(!BlackOutRedOutController.showHUD) { return; }
		
		
		
		//All detected objects in range of watching & marked highlighting...
		for(int i = 0; i < cacheTargetColliders.Length; i++)
		{
			Collider collider = cacheTargetColliders[i];
			if(collider != null)
			{
				GameObject go = collider.gameObject;
				if(go != null)
				{
					if(go.transform.parent != null && go.transform.parent.tag == "Player") { continue; } //ignore all children of player, not only mine, but allies. Illegal action: players own allies...
					if(objectTag == null || objectTag == string.Empty || objectTag == "ShowAll")
					{
						// With no tag, only untagged objects are shown; "ShowAll" shows every tag.
						if(go.tag == "Untagged" || objectTag == "ShowAll")
						{
							highlightTarget(go, i);
						}
					}
					else
					{
						if(go.tag == objectTag)
						{
							highlightTarget(go,i);
						}
					}
				}
			}
		}
	}
	
	void highlightTarget(GameObject go, int j)
	{
		
		if(go == null) { return; }
		
		if(cam == null) { return; }
		
		
		
		heading = go.transform.position - cam.transform.position;
		// A positive dot product means the target is in front of the camera. Targets behind it are
		// skipped, because their projected screen positions would come out mirrored.
		front_behind = Vector3.Dot(cam.transform.forward, heading);
		//3次元から2次元へキャスト
		screenPos = cam.WorldToScreenPoint(go.transform.position);
		
		//デフォルト位置の微調整(枠の左上から一定値を指定)
		tx = screenPos.x;
		//縦位置の基準点修正
		ty = Screen.height - screenPos.y;
		
		//で物体がプレイヤーのカメラよりも手前にあることを判断
		if(front_behind > 0)
		{
			//横位置マークの位置の微調整
			if(tx > Screen. width-25)
			{
				// Keeps the mark on screen; on a 1920-wide screen, tx 1950 is pulled back to 1895.
				tx = Screen.width-25;
			}
			
			if(tx < 25)
			{
				tx = 25;
			}
			
			//縦位置
			if(ty < 25)
			{
				ty = 25;
			}
			
			if(ty > Screen.height -25)
			{
				ty = Screen.height -25;
			}

			//ターゲットサイトの表示
			DrawHighlight(tx,ty, go, j);
		}
	}
	
	void DrawHighlight(float tx, float ty,GameObject go,int k)
	{
		healthFormat = "{0:0}%";
		rangeFormat = " ({0:0.00}"+distanceUnit+")";
		
		guiStyle.normal.textColor = markColor;
		
		if(texture)
		{
			//テクスチャを使った表示
			
			if(calcDistance)
			{
				//距離を割り出す(単位はメートル）
				dist= Mathf.Round(Vector3.Distance(t.position,go.transform.position));
				
				//ある距離以下になっても表示しない
				if(dist < minRadius)
				{
					return;
				}
				else
				{
					//画面に距離を文字で表示
					if(!isDot)
					{
						// For example, 10000 m times 0.000539957 gives " (5.40nm)" with the
						// default unit.
						GUI.Label(new Rect(tx,ty+10 ,100,100), string.Format(rangeFormat,dist*distanceConvertionFactor),guiStyle);
					}
				}
			}

			//ターゲット表示マークをスクリーン上に描画
			GUI.DrawTexture(new Rect(tx - (texture.width / 2f),ty - texture.height,texture.width , texture.height),texture);
		}
		else
		{//距離が出ない場合は表示しない
			
			if(distanceConvertionFactor == 0.0f) { return; }
			
			//テクスチャを使わない表示
			//機体名とダメージゲージ
			if(target_damages[k] != -1.0f )
			{
				// healthFormat rounds to a whole number, so "Guest" at 73.6 reads "Guest74%".
				GUI.Label(new Rect(tx,ty+10 ,100,100), target_names[k] + string.Format(healthFormat,target_damages[k]),guiStyle);
			}
			else
			{
				GUI.Label(new Rect(tx,ty+10 ,100,100), "<< " + target_names[k] + " >>",guiStyle);
			}
		}
	}
}
