/*
 * Exercises many small audio, visual and scene helper components. Each test builds its objects
 * inactive with Obj, wires their fields, activates them, and then steps or runs the host to check
 * the result. Tests that change global settings (fog, ambient light, GlobalGraphics, GlobalDist,
 * GlobalNetwork, difficulty mode) save the old value first and restore it in finally, so later
 * tests see it unchanged. The Near overloads compare with a tolerance because many values come
 * from frame timing. WorldMoreLoadMission counts the LoadMission messages that the collider test
 * expects exactly once.
 */
using UnityEngine;
using Xunit;

public class VisualMoreTests
{
	// Built inactive (as a scene holds it) unless it has a parent.
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		GameObject go = new GameObject(name);
		// A child keeps its local values (worldPositionStays false). A root object is left
		// inactive so its components wake only when the test activates it.
		if (parent) go.transform.SetParent(parent.transform, false);
		else go.SetActive(false);
		// Set after parenting, so x, y and z are local to the parent.
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		// Inactive only when there is no parent. Under a parent, the component's object follows
		// the parent's active state.
		return Obj(name, parent).AddComponent<T>();
	}

	static Camera MainCam(float x = 0, float y = 0, float z = 0, string name = "cameraMain")
	{
		// Tagged MainCamera and activated at once so it is the main camera. Some tests pass or
		// change the name because components react to it.
		GameObject go = Obj(name, null, x, y, z, "MainCamera");
		Camera c = go.AddComponent<Camera>();
		go.SetActive(true);
		return c;
	}

	static void Near(float want, float got, float tol = 0.01f)
	{
		// The difference must be strictly below tol; the message shows both values when it fails.
		Assert.True(Mathf.Abs(want - got) < tol, "want " + want + " got " + got);
	}

	static void Near(Vector3 want, Vector3 got, float tol = 0.01f)
	{
		Assert.True(Vector3.Distance(want, got) < tol, "want " + want + " got " + got);
	}

	/// <summary>
	/// A material with no shader, used only to hold colours, floats and textures.
	/// </summary>
	static Material Mat() { return new Material((Shader)null); }

	[Fact]
	public void SoundsFollowTheEngineSourceBySpeedAndUnmuteAfterTheirDelays()
	{
		Host.Reset();
		GameObject plane = Obj("Plane");
		Rigidbody rb = plane.AddComponent<Rigidbody>();
		rb.useGravity = false;
		// With no drag and no gravity, the 50 m/s velocity set below stays constant.
		rb.drag = 0;
		AudioSource engine = Obj("Engine", plane).AddComponent<AudioSource>();
		AudioSourceChildController child = engine.gameObject.AddComponent<AudioSourceChildController>();
		child.audChild = Add<AudioSource>("EngineEcho", plane);
		GameObject wind = Obj("Wind", plane);
		AudioSource windSrc = wind.AddComponent<AudioSource>();
		AudioSourceExtControl ext = wind.AddComponent<AudioSourceExtControl>();
		ext.rig_platform = rb;
		ext.controllerAudioSource = engine;
		// Pitch factor 2 with the engine's 1.5 pitch leads to the expected wind pitch of 3.
		ext.pitchFactor = 2;
		GameObject copy = Obj("Copy", plane);
		AudioSource copySrc = copy.AddComponent<AudioSource>();
		copy.AddComponent<AudioSourceCopy>().original = engine;
		GameObject late = Obj("Late", plane);
		AudioSource lateSrc = late.AddComponent<AudioSource>();
		// The late source must stay muted for its first second.
		late.AddComponent<AudioSourceDelayStart>().delayMuteTime = 1;
		// Velocity, volume and pitch are set after activation because the helpers read them every
		// frame.
		plane.SetActive(true);
		rb.velocity = new Vector3(0, 0, 50);
		engine.volume = 0.4f;
		engine.pitch = 1.5f;

		Host.Run(0.5f);
		Assert.True(windSrc.mute);
		Assert.True(lateSrc.mute);
		Near(0.8f, windSrc.volume);   // 50 m/s over 25 doubles the engine's volume
		Near(3f, windSrc.pitch);
		// The copy and the echo child both mirror the engine's volume and pitch.
		Near(0.4f, copySrc.volume);
		Near(1.5f, copySrc.pitch);
		Near(0.4f, child.audChild.volume);
		Near(1.5f, child.audChild.pitch);

		engine.enabled = false;
		Host.Run(1f);
		// Disabling the engine source disables its echo child as well.
		Assert.False(child.audChild.enabled);
		// At 1.5 s the late source is past its 1 s delay, while the wind source is still muted.
		// The wind is unmuted by 3.5 s, so its delay falls between those times.
		Assert.False(lateSrc.mute);
		Assert.True(windSrc.mute);
		Host.Run(2f);
		Assert.False(windSrc.mute);
	}

	[Fact]
	public void EngineSmokeFollowsEngineOrSpeedAndStopsUnderAfterburner()
	{
		Host.Reset();
		GameObject go = Obj("Smoke");
		ParticleEmitter pe = go.AddComponent<ParticleEmitter>();
		EngineSmokeTrailController smoke = go.AddComponent<EngineSmokeTrailController>();
		smoke.particle_Emitter = pe;
		smoke.obsRig = go.AddComponent<Rigidbody>();
		smoke.obsRig.useGravity = false;
		// The afterburner child starts active, so no smoke is emitted at first even at speed.
		smoke.afterBurner = Obj("AB", go);
		go.SetActive(true);
		smoke.obsRig.velocity = new Vector3(0, 0, 50);

		Host.Step();
		Assert.False(pe.emit);
		Near(50f, pe.minEmission);
		Near(50f, pe.maxEmission);
		// At 50 m/s the emission rate is 50 and the particles move at -10 on local z.
		Near(new Vector3(0, 0, -10), pe.localVelocity);
		smoke.obsRig.velocity = new Vector3(0, 0, 300);
		// At 300 m/s with the afterburner off, emission starts and the rate is 100.
		smoke.afterBurner.SetActive(false);
		Host.Step();
		Assert.True(pe.emit);
		Near(100f, pe.minEmission);

		// with an engine: 100 x percent + min density x RPM / min RPM
		SimTurbineEngine engine = go.AddComponent<SimTurbineEngine>();
		// Disabled so its own update cannot change the percent and RPM set here. With RPM at its
		// minimum, the RPM ratio is 1.
		engine.enabled = false;
		engine.enginePercent = 0.5f;
		engine.engineRPM = engine.engineMinRPM;
		smoke.turbineEngine = engine;
		smoke.smokeDensityFactor = 2;
		Host.Step();
		Near(120f, pe.minEmission);
		Near(120f, pe.maxEmission);
	}

	[Fact]
	public void VisibilitySwapsTheFarViewLodAndTheTarget()
	{
		Host.Reset();
		GameObject go = Obj("Ship");
		MeshRenderer ren = go.AddComponent<MeshRenderer>();
		GameObject target = Obj("Details", go);
		GameObject far = Obj("FarLod", go);
		// The far LOD starts hidden and the details start shown, so both swaps can be seen.
		far.SetActive(false);
		go.AddComponent<EnableWhenVisible>().target = target;
		go.AddComponent<FarViewLODController>().LOD_GameObjects = new[] { far };
		go.SetActive(true);

		// No Step is needed: a change in visibility flips both objects immediately.
		ren.isVisible = false;
		Assert.False(target.activeSelf);
		Assert.True(far.activeSelf);
		ren.isVisible = true;
		Assert.True(target.activeSelf);
		Assert.False(far.activeSelf);
	}

	[Fact]
	public void FastAnimationStepsRunFramesAndShowsTheSitPose()
	{
		Host.Reset();
		GameObject go = Obj("Crew");
		FastAnimation a = go.AddComponent<FastAnimation>();
		a.stand = Obj("Stand", go);
		a.sit = Obj("Sit", go);
		// Three run frames; Run mode is chosen before activation.
		a.runnings = new[] { Obj("R0", go), Obj("R1", go), Obj("R2", go) };
		a.aniMode = FastAnimation.AniMode.Run;
		go.SetActive(true);

		Host.Step();   // first step shows frame 0 and hides the last one
		Assert.True(a.runnings[0].activeSelf);
		Assert.False(a.runnings[2].activeSelf);
		Assert.False(a.stand.activeSelf);
		// After 0.17 s frame 1 is showing and frame 0 is hidden.
		Host.Run(0.17f);
		Assert.False(a.runnings[0].activeSelf);
		Assert.True(a.runnings[1].activeSelf);
		Host.Run(0.34f);   // wraps: frame 0 again, frame 2 hidden
		Assert.True(a.runnings[0].activeSelf);
		Assert.False(a.runnings[2].activeSelf);

		// Switching to Sit shows the sit pose and hides both the stand pose and the run frames.
		a.aniMode = FastAnimation.AniMode.Sit;
		Host.Run(0.17f);
		Assert.True(a.sit.activeSelf);
		Assert.False(a.stand.activeSelf);
		Assert.False(a.runnings[0].activeSelf);
	}

	[Fact]
	public void MeshAnimationShowsEachObjectInTurnAndKeepsTheLast()
	{
		Host.Reset();
		GameObject go = Obj("Anim");
		MeshAnimation m = go.AddComponent<MeshAnimation>();
		m.gameObjects = new[] { Obj("A", go), Obj("B", go) };
		// All frames start hidden, so a shown frame proves the animation turned it on.
		foreach (GameObject g in m.gameObjects) g.SetActive(false);
		go.SetActive(true);

		// The first object appears by 2.1 s and the second replaces it 2 s later. After 4 more
		// seconds the last is still shown, so the sequence does not wrap.
		Host.Run(2.1f);
		Assert.True(m.gameObjects[0].activeSelf);
		Host.Run(2f);
		Assert.False(m.gameObjects[0].activeSelf);
		Assert.True(m.gameObjects[1].activeSelf);
		Host.Run(4f);
		Assert.True(m.gameObjects[1].activeSelf);
	}

	[Fact]
	public void DayNightColourReachesSunFlareGlassAndSharedMaterial()
	{
		Host.Reset();
		bool fog = RenderSettings.fog;
		try
		{
			GameObject env = Obj("Env");
			GenericDayNightColorController cc = env.AddComponent<GenericDayNightColorController>();
			// Disabled so the colour set below is not changed during the test.
			cc.enabled = false;
			cc.color = new Color(1, 0.8f, 0.6f, 0.3f);
			SunColorController sun = Add<SunColorController>("SunColor", env);
			sun.colorController = cc;
			sun.sunLight = Add<Light>("Sun", env);
			sun.sunGlowMaterial = Mat();
			FlareRenderOnFog flare = Add<FlareRenderOnFog>("Flare", env);
			flare.lensFlare = flare.gameObject.AddComponent<LensFlare>();
			GlassColorController glass = Add<GlassColorController>("Glass", env);
			glass.insideColorController = glass.outsideColorController = cc;
			glass.glassInsideMaterial = Mat();
			glass.glassOutsideMaterial = Mat();
			glass.glassOutsideMaterial_Advanced = Mat();
			GenericDayNightColorApply apply = Add<GenericDayNightColorApply>("Label", env);
			apply.colorController = cc;
			apply.ren = apply.gameObject.AddComponent<MeshRenderer>();
			// The check reads the shared material itself, so the colour is applied to it rather
			// than to a per-renderer copy.
			Material shared = apply.ren.sharedMaterial = Mat();
			env.SetActive(true);

			// With fog on, the lens flare is enabled; turning fog off disables it on the next
			// step.
			RenderSettings.fog = true;
			Host.Step();
			Assert.Equal(cc.color, sun.sunLight.color);
			Assert.Equal(cc.color, sun.sunGlowMaterial.GetColor("_TintColor"));
			Assert.True(flare.lensFlare.enabled);
			Assert.Equal(cc.color, glass.glassInsideMaterial.GetColor("_Color"));
			// The outside glass gets a grey whose channels equal the colour's alpha of 0.3.
			Assert.Equal(new Color(0.3f, 0.3f, 0.3f), glass.glassOutsideMaterial.GetColor("_ReflColor"));
			Assert.Equal(new Color(0.3f, 0.3f, 0.3f), glass.glassOutsideMaterial.GetColor("_RimColor"));
			Near(0.3f, glass.glassOutsideMaterial_Advanced.GetFloat("_Reflection"));
			Assert.Equal(cc.color, shared.GetColor("_Color"));
			RenderSettings.fog = false;
			Host.Step();
			Assert.False(flare.lensFlare.enabled);
		}
		finally { RenderSettings.fog = fog; }
	}

	[Fact]
	public void SunClockSetsLightAndAmbientAndWrapsAtMidnight()
	{
		Host.Reset();
		Color ambient = RenderSettings.ambientLight;
		try
		{
			GameObject go = Obj("SunCtl");
			SunController s = go.AddComponent<SunController>();
			s.sunLight = Add<Light>("Sun", go);
			s.hour = 15;
			// A time scale of 0 freezes the clock at 15:00 while the sun angle eases toward its
			// target.
			s.timeScale = 0;
			go.SetActive(true);

			Host.Run(10f);   // eases to 135 degrees: half strength
			Near(135f, s.sunAngle, 0.1f);
			Near(0.5f, s.sunLight.intensity);
			Near(0.5f, RenderSettings.ambientLight.r);
			s.hour = 23;
			s.minute = 50;
			s.timeScale = 15;
			Host.Run(1f);
			// Starting at 23:50 with a time scale of 15, the clock rolls over to hour 0 and minute
			// 0 within one second instead of reaching 24.
			Assert.Equal(0f, s.hour);
			Assert.Equal(0f, s.minute);
		}
		finally { RenderSettings.ambientLight = ambient; }
	}

	[Fact]
	public void SunShadowsFollowTheGraphicsSetting()
	{
		Host.Reset();
		int shadow = GlobalGraphics.realtimeShadow;
		try
		{
			// With shadows off in the settings, the sun's Soft shadows become None after one step.
			GlobalGraphics.realtimeShadow = 0;
			SunLightManager m = Add<SunLightManager>("SunLight");
			m.sunLight = Add<Light>("Sun", m.gameObject);
			m.sunLight.shadows = LightShadows.Soft;
			m.gameObject.SetActive(true);
			Host.Step();
			Assert.Equal(LightShadows.None, m.sunLight.shadows);
			GlobalGraphics.realtimeShadow = 1;
			// The test allows 2.1 s for the new setting of 1 to show up as Hard shadows.
			Host.Run(2.1f);
			Assert.Equal(LightShadows.Hard, m.sunLight.shadows);
		}
		finally { GlobalGraphics.realtimeShadow = shadow; }
	}

	[Fact]
	public void EditionPicksMusicAndTexture()
	{
		Host.Reset();
		GlobalDist.GameDistribution dist = GlobalDist.gameDist;
		try
		{
			// Both music players and both texture managers share one scene. Only those whose
			// edition matches WW2 act.
			GlobalDist.gameDist = GlobalDist.GameDistribution.WW2;
			GameObject go = Obj("Dist");
			GameDistMusic ww2 = Add<GameDistMusic>("WW2Music", go), usn = Add<GameDistMusic>("UsnMusic", go);
			ww2.gameDist = GlobalDist.GameDistribution.WW2;
			usn.gameDist = GlobalDist.GameDistribution.USN;
			ww2.player = Add<AudioSource>("P1", go);
			usn.player = Add<AudioSource>("P2", go);
			ww2.musicClip = usn.musicClip = new AudioClip();
			TextureDistManager tex = Add<TextureDistManager>("Tex", go), other = Add<TextureDistManager>("Other", go);
			tex.gameDistribution = GlobalDist.GameDistribution.WW2;
			other.gameDistribution = GlobalDist.GameDistribution.USAF;
			// Both managers share one material, so the final texture shows that the USAF manager
			// left it alone.
			tex.targetMaterial = other.targetMaterial = Mat();
			tex.applyTexture = new Texture2D();
			other.applyTexture = new Texture2D();
			go.SetActive(true);
			Host.Step();

			Assert.True(ww2.player.isPlaying);
			Assert.True(ww2.player.loop);
			Assert.False(usn.player.isPlaying);
			Assert.Same(tex.applyTexture, tex.targetMaterial.GetTexture("_MainTex"));
		}
		finally { GlobalDist.gameDist = dist; }
	}

	[Fact]
	public void TerrainTileLoadsItsTextureByCameraDistanceAndHidesBeyondLod3()
	{
		Host.Reset();
		float lod2 = GlobalGraphics.TerrainLOD2MaxDistance, lod3 = GlobalGraphics.TerrainLOD3MaxDistance;
		try
		{
			GlobalGraphics.TerrainLOD2MaxDistance = 15000;   // taken after 1 s; 20000 until then
			GlobalGraphics.TerrainLOD3MaxDistance = 30000;
			Texture t2 = new Texture2D(), t3 = new Texture2D();
			// Texture paths join the path field and the tile's object name, so "LOD2/" plus
			// "Tile7".
			Host.RegisterPrefab("LOD2/Tile7", t2);
			Host.RegisterPrefab("LOD3/Tile7", t3);
			// The camera is 18000 away: inside the 20000 LOD2 limit at first, so LOD2 is used.
			// Once the 15000 limit applies after 1 s, it switches to LOD3.
			Camera cam = MainCam(0, 0, 18000);
			GameObject tile = Obj("Tile7");
			MeshRenderer ren = tile.AddComponent<MeshRenderer>();
			GameObject trees = Obj("Trees", tile);
			LODTerrain lod = tile.AddComponent<LODTerrain>();
			lod.LOD2_texture_path = "LOD2/";
			lod.LOD3_texture_path = "LOD3/";
			tile.SetActive(true);

			Host.Step();
			Assert.Same(t2, ren.material.GetTexture("_MainTex"));
			Host.Run(1.5f);
			Assert.Same(t3, ren.material.GetTexture("_MainTex"));
			// At 40000, beyond the 30000 LOD3 limit, the renderer is disabled and the trees child
			// is hidden.
			cam.transform.position = new Vector3(0, 0, 40000);
			Host.Run(0.5f);
			Assert.False(ren.enabled);
			Assert.False(trees.activeSelf);
			// At 5000 the tile is shown again and goes back to the LOD2 texture.
			cam.transform.position = new Vector3(0, 0, 5000);
			Host.Run(0.5f);
			Assert.True(ren.enabled);
			Assert.True(trees.activeSelf);
			Assert.Same(t2, ren.material.GetTexture("_MainTex"));
		}
		finally
		{
			GlobalGraphics.TerrainLOD2MaxDistance = lod2;
			GlobalGraphics.TerrainLOD3MaxDistance = lod3;
		}
	}

	[Fact]
	public void TransformHelpersFollowAimSpinAndPlaceAPrefab()
	{
		Host.Reset();
		GameObject root = Obj("Root");
		Transform target = Obj("Target", root, 10, 0, 0).transform;
		LerpToPosition lerp = Add<LerpToPosition>("Lerp", root);
		lerp.tTarget = target;
		LocalEulerAngleCopy copy = Add<LocalEulerAngleCopy>("Copy", root);
		copy.tSource = target;
		copy.tDest = Obj("Dest", root).transform;
		// Spins at 45 degrees per second about y.
		ParticleFX01.Rotating spin = Add<ParticleFX01.Rotating>("Spin", root);
		spin.rotationSpeed = new Vector3(0, 45, 0);
		GameObject look = Obj("Look", root);
		look.transform.localPosition = Vector3.zero;
		look.AddComponent<LookAtTargetOnStart>().tTarget = target;
		GameObject prefab = Obj("Pod");
		LoadPrefabOnStart load = Add<LoadPrefabOnStart>("Pylon", root);
		load.prefab = prefab;
		// The rotation copier is checked against this 30 degree yaw.
		target.localEulerAngles = new Vector3(0, 30, 0);
		root.SetActive(true);

		Host.Step();
		Near(new Vector3(0.4f, 0, 0), lerp.transform.localPosition);   // 2 x 0.02 of the gap
		Near(30f, copy.tDest.localEulerAngles.y);
		// The target sits at x 10, so the look object faces +x.
		Near(new Vector3(1, 0, 0), look.transform.forward);
		Transform pod = load.transform.GetChild(0);
		// The loaded prefab is placed as a child of the pylon at local zero with a scale of 1.2.
		Near(new Vector3(1.2f, 1.2f, 1.2f), pod.localScale);
		Near(Vector3.zero, pod.localPosition);

		target.localPosition = new Vector3(0, 0, 10);
		Host.Run(1f);
		// Moving the target to +z is followed within a second, so re-aiming continues for a while
		// after start.
		Near(new Vector3(0, 0, 1), look.transform.forward);
		Near(46f, spin.transform.eulerAngles.y, 0.5f);   // 51 frames at 45 deg/s
		Host.Run(4.5f);
		// After 5.5 s the lerp has reached the target's new position.
		Near(new Vector3(0, 0, 10), lerp.transform.localPosition);
		target.localPosition = new Vector3(-10, 0, 0);
		Host.Run(0.5f);   // re-aiming stopped after 5 s
		Near(new Vector3(0, 0, 1), look.transform.forward);
	}

	[Fact]
	public void MaterialHelpersSetQueueCycleTexturesAndScrollMaps()
	{
		Host.Reset();
		// A SeaLevel-tagged object marks the sea height at y -10.
		GameObject sea = Obj("Sea", null, 0, -10, 0, "SeaLevel");
		sea.SetActive(true);
		GameObject go = Obj("Fx");
		MeshRenderer ren = go.AddComponent<MeshRenderer>();
		Material a = Mat(), b = Mat();
		ren.sharedMaterials = new[] { a, b };
		go.AddComponent<SetRenderQueue>();
		TextureSwitching sw = go.AddComponent<TextureSwitching>();
		sw.textures = new[] { new Texture2D(), new Texture2D() };
		go.SetActive(true);
		// Only the first material's instance gets queue 3000. The second stays at 2000, and the
		// shared material a is left at 2000.
		Assert.Equal(3000, ren.materials[0].renderQueue);
		Assert.Equal(2000, ren.materials[1].renderQueue);
		Assert.Equal(2000, a.renderQueue);
		Host.Step();
		// Each step moves to the next texture, wrapping from the last back to the first.
		Assert.Same(sw.textures[0], ren.material.GetTexture("_MainTex"));
		Host.Step();
		Assert.Same(sw.textures[1], ren.material.GetTexture("_MainTex"));
		Host.Step();
		Assert.Same(sw.textures[0], ren.material.GetTexture("_MainTex"));

		GameObject map = Obj("Map", null, 50000, 0, -20000);
		MeshRenderer mapRen = map.AddComponent<MeshRenderer>();
		TextureMapScroller scroll = map.AddComponent<TextureMapScroller>();
		scroll.aircraft = Obj("Plane").transform;
		// A 90 degree yaw on the aircraft shows up as a 90 degree z rotation on the map.
		scroll.aircraft.eulerAngles = new Vector3(0, 90, 0);
		map.SetActive(true);
		Host.Run(0.6f);
		Near(new Vector2(0.25f, -0.1f), mapRen.material.GetTextureOffset("_MainTex"));
		Near(90f, map.transform.localEulerAngles.z);
	}

	/// <summary>
	/// Compares 2D offsets through the Vector3 overload with z set to 0.
	/// </summary>
	static void Near(Vector2 want, Vector2 got) { Near((Vector3)want, (Vector3)got); }

	[Fact]
	public void WaterScrollsWhileVisibleAndFollowsTheCameraAtSeaLevel()
	{
		Host.Reset();
		GameObject sea = Obj("Sea", null, 0, -10, 0, "SeaLevel");
		sea.SetActive(true);
		// The water should follow this camera's x and z.
		Camera cam = MainCam(1000, 50, 2000);
		GameObject water = Obj("Water");
		MeshRenderer ren = water.AddComponent<MeshRenderer>();
		Material m = ren.sharedMaterial = Mat();
		WaterAnimate2CSharp anim = water.AddComponent<WaterAnimate2CSharp>();
		anim.water1Speed = new Vector2(1, 0);
		anim.water2Speed = new Vector2(0, 2);
		// The water is kept 2 above the sea level of -10: y = -8.
		water.AddComponent<WaterFollowPlayer>().fixedAltitude = 2;
		water.SetActive(true);

		Host.Step();
		float t = Time.time;
		// Offsets scroll with time: the first texture at speed (1, 0), the second bump map at the
		// negated speed, -2 per second on y.
		Near(new Vector2(t, 0), m.GetTextureOffset("_WaterTex1"));
		Near(new Vector2(0, -2 * t), m.GetTextureOffset("_WaterBump2"));
		Near(new Vector3(1000, -8, 2000), water.transform.position);
		cam.transform.position = new Vector3(1100, 50, 2000);   // within 200 m: stays
		// Hidden water stops scrolling, and a camera move of 100 m leaves its position unchanged.
		ren.isVisible = false;
		Host.Step();
		Near(new Vector3(1000, -8, 2000), water.transform.position);
		Near(new Vector2(t, 0), m.GetTextureOffset("_WaterTex1"));
	}

	[Fact]
	public void CollidersAreAddedWhereMissingThenTheMissionLoads()
	{
		Host.Reset();
		GameObject counter = Obj("Counter", null, 0, 0, 0, "CounterText");
		TextMesh text = counter.AddComponent<TextMesh>();
		counter.SetActive(true);
		GameObject mission = Obj("Mission");
		WorldMoreLoadMission loader = mission.AddComponent<WorldMoreLoadMission>();
		// B0 has a renderer but no collider, B1 already has a box collider, and B2 has neither.
		GameObject parent = Obj("Buildings", mission);
		Obj("B0", parent).AddComponent<MeshRenderer>();
		BoxCollider box = Obj("B1", parent).AddComponent<BoxCollider>();
		Obj("B2", parent);
		Add<AutoAddMeshCollider>("Adder", mission).parentTransform = parent.transform;
		GameObject terrain = Obj("Terrain", mission);
		TerrainDynamicMeshCollider tdc = terrain.AddComponent<TerrainDynamicMeshCollider>();
		// An empty list makes the terrain get a MeshCollider on itself. Rock lists itself and
		// instead has its disabled box collider turned back on.
		tdc.colliderGameObjects = new GameObject[0];
		GameObject rock = Obj("Rock", mission);
		BoxCollider rockBox = rock.AddComponent<BoxCollider>();
		rockBox.enabled = false;
		TerrainDynamicMeshCollider tdc2 = rock.AddComponent<TerrainDynamicMeshCollider>();
		tdc2.colliderGameObjects = new[] { rock };
		mission.SetActive(true);

		Host.Step();
		Assert.Equal("0%", text.text);
		Assert.NotNull(terrain.GetComponent<MeshCollider>());
		Assert.True(rockBox.enabled);
		Assert.Null(rock.GetComponent<MeshCollider>());
		Host.Run(0.06f);
		// After 0.06 s the counter reads 33%, one of the three buildings.
		Assert.Equal("33%", text.text);
		Host.Run(0.1f);
		Transform b = parent.transform;
		// B0 and B2 get mesh colliders and B0 stops casting shadows, while B1 with its box
		// collider is skipped.
		Assert.NotNull(b.GetChild(0).GetComponent<MeshCollider>());
		Assert.False(b.GetChild(0).GetComponent<Renderer>().castShadows);
		Assert.Null(b.GetChild(1).GetComponent<MeshCollider>());
		Assert.NotNull(b.GetChild(2).GetComponent<MeshCollider>());
		// When done, the counter is hidden and LoadMission is sent once. It is still 1 after
		// further time.
		Assert.False(counter.activeSelf);
		Assert.Equal(1, loader.loads);
		Host.Run(0.2f);
		Assert.Equal(1, loader.loads);
	}

	/// <summary>
	/// Receives the LoadMission message on the mission object and counts the calls.
	/// </summary>
	public class WorldMoreLoadMission : MonoBehaviour
	{
		public int loads;
		void LoadMission() { loads++; }
	}

	[Fact]
	public void OutsideScreenShowsOnlyUnderTheTailViewAndRestoresItsCamera()
	{
		Host.Reset();
		// The screen is shown only while the main camera is named "cameraTail".
		Camera main = MainCam(0, 0, 0, "cameraTail");
		// Found by its name, displayRWR.
		GameObject display = Obj("displayRWR");
		MeshRenderer ren = display.AddComponent<MeshRenderer>();
		display.SetActive(true);
		GameObject go = Obj("OutsideCam");
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<OUTSIDE_SCR_control>();
		go.SetActive(true);

		Host.Run(0.6f);
		Assert.True(ren.enabled);
		// Once shown, the camera clears to solid black.
		Assert.Equal(Color.black, cam.backgroundColor);
		Assert.Equal(CameraClearFlags.Color, cam.clearFlags);
		// DisableCameras hides the screen, and EnableCameras turns the camera on again with no
		// step.
		go.SendMessage("DisableCameras");
		Host.Run(0.5f);
		Assert.False(ren.enabled);
		go.SendMessage("EnableCameras");
		Assert.True(cam.enabled);
		// Renaming the main camera to the cockpit view hides the screen; renaming it back shows it
		// again.
		main.name = "cameraCockpit";
		Host.Run(0.5f);
		Assert.False(ren.enabled);
		main.name = "cameraTail";
		Host.Run(0.5f);
		Assert.True(ren.enabled);
		// After PilotEjected the screen is hidden on the next step.
		go.SendMessage("PilotEjected");
		Host.Step();
		Assert.False(ren.enabled);
	}

	[Fact]
	public void InstrumentsHideTheGMeterAndShowCockpitGaugesOnlyInCockpitView()
	{
		Host.Reset();
		bool noBlackOut = GlobalNetwork.isNoBlackOut;
		GlobalGamePlayInterface.GameDiffMode mode = GlobalGamePlayInterface.gameDiffMode;
		try
		{
			// With no blackout in Realistic mode, the G meter is hidden during activation, before
			// any step.
			GlobalNetwork.isNoBlackOut = true;
			GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
			Camera main = MainCam();
			// Layer 10 on the main camera counts as cockpit view; layer 0 does not.
			main.gameObject.layer = 10;
			GameObject panel = Obj("Instruments");
			InstrumentManager im = panel.AddComponent<InstrumentManager>();
			im.enableInCockpitOnly = Obj("CockpitOnly", panel);
			im.GMeter = Obj("GMeter", panel);
			im.ASI = Obj("ASI", panel);
			im.ALT = Obj("ALT", panel);
			panel.SetActive(true);

			Assert.False(im.GMeter.activeSelf);
			// On activation, the ASI and ALT gauges are moved under the cockpit-only group.
			Assert.Same(im.enableInCockpitOnly.transform, im.ASI.transform.parent);
			Assert.Same(im.enableInCockpitOnly.transform, im.ALT.transform.parent);
			Host.Step();
			Assert.True(im.enableInCockpitOnly.activeSelf);
			main.gameObject.layer = 0;
			Host.Step();
			Assert.False(im.enableInCockpitOnly.activeSelf);
		}
		finally
		{
			GlobalNetwork.isNoBlackOut = noBlackOut;
			GlobalGamePlayInterface.gameDiffMode = mode;
		}
	}

	[Fact]
	public void SmallHelpersSizePlaceDisableAndDestroy()
	{
		Host.Reset();
		GameObject parentUi = Obj("Frame");
		RectTransform frame = parentUi.AddComponent<RectTransform>();
		GameObject inner = Obj("Inner", parentUi);
		inner.AddComponent<RectTransform>().sizeDelta = new Vector2(320, 48);
		// On activation, the inner size of 320 by 48 is copied to the parent frame.
		inner.AddComponent<AutoAdjustWH>();
		parentUi.SetActive(true);
		Assert.Equal(new Vector2(320, 48), frame.sizeDelta);

		GameObject spot = Obj("Spot", null, 5, 6, 7);
		spot.transform.eulerAngles = new Vector3(0, 90, 0);
		GameObject carrier = Obj("Carrier");
		carrier.SetActive(true);
		AutoObjectPositioning pos = spot.AddComponent<AutoObjectPositioning>();
		// The object named "Carrier" is moved to the spot's position and yaw after one step.
		pos.objName = "Carrier";
		pos.tRef = spot.transform;
		GameObject[] targets = { Obj("T1", spot) };
		DisableOnEnable doe = spot.AddComponent<DisableOnEnable>();
		doe.targets = targets;
		// The targets are hidden when the component is enabled and shown again when it is
		// disabled.
		doe.isReEnableWhenDisable = true;
		Obj("Hint", spot).AddComponent<DisableOnStart>();
		// useAwake hides the object on activation. Without it, Hint is hidden only after the first
		// step.
		Obj("Early", spot).AddComponent<DisableOnStart>().useAwake = true;
		Obj("PcOnly", spot).AddComponent<DisplayOnStandAlone>();
		// Still present after the first step, and destroyed within the following 0.12 s.
		Obj("Blip", spot).AddComponent<AutoDestroySharp>().time = 0.1f;
		spot.SetActive(true);

		Transform s = spot.transform;
		Assert.False(targets[0].activeSelf);
		Assert.False(s.Find("Early").gameObject.activeSelf);
		Assert.True(s.Find("Hint").gameObject.activeSelf);
		Host.Step();
		Near(new Vector3(5, 6, 7), carrier.transform.position);
		Near(90f, carrier.transform.eulerAngles.y);
		Assert.False(s.Find("Hint").gameObject.activeSelf);
		Assert.False(s.Find("PcOnly").gameObject.activeSelf);
		Assert.NotNull(s.Find("Blip"));
		Host.Run(0.12f);
		Assert.Null(s.Find("Blip"));
		doe.enabled = false;
		Assert.True(targets[0].activeSelf);
	}
}
