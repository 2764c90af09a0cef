// Stand-in for the game's four Unity scene files (the editor's scenes are not available here):
// each builder places the root objects that the game's code finds by name or that carry its
// scene-placed scripts, with the fields the inspector would have set. Art is blank. The build
// indexes are those of SceneManager.sceneMap.
using UnityEngine;
using static Startup.SceneKit;

namespace Startup
{
    internal static class Scenes
    {
        internal static void Register()
        {
            Engine.RegisterScene(0, "LoginScene", LoginScene);
            Engine.RegisterScene(1, "CreateRoleScene", CreateRoleScene);
            Engine.RegisterScene(2, "MainScene", MainScene);
            Engine.RegisterScene(3, "RunScene", RunScene);
        }

        // ---- 0: the launch scene ----

        internal static void LoginScene()
        {
            // The hot update's manager, placed with isAseetBundleMode ticked when GAME_BUNDLE_MODE
            // is 1: the game then checks, unpacks and downloads its bundles and loads from them.
            if (System.Environment.GetEnvironmentVariable("GAME_BUNDLE_MODE") == "1")
                Set(Get(Obj("ResourceManager", (Transform)null, "ResourceManagerEx"), "ResourceManagerEx"), "isAseetBundleMode", true);

            // The phone SDKs call back to these two objects by name (UnitySendMessage).
            Obj("JavaInterface", (Transform)null, "JavaInterface");
            Obj("SDKLinkUI", (Transform)null, "SDKLinkUI");

            // Starts the game once Login switches it on; ShareSDK also answers to this name.
            GameObject gameManager = new GameObject("GameManager");
            gameManager.SetActive(false);
            Add(gameManager, "Starts");
            Add(gameManager, "SceneManager");
            Add(gameManager, "ShareBridge");

            GameObject uiRoot = Obj("UI Root", (Transform)null, "UIRoot", "UIPanel");
            uiRoot.layer = LayerMask.NameToLayer("UI");
            GameObject camera = Obj("Camera", uiRoot, "Camera", "UICamera");
            ((Camera)camera.GetComponent(typeof(Camera))).orthographic = true;
            GameObject anchor = Obj("Anchor", uiRoot, "UIAnchor");

            GameObject platformBtn = Obj("PlatformBtn", anchor, "PlatformLogin");
            Component platformLogin = Get(platformBtn, "PlatformLogin");
            Set(platformLogin, "QQBtn", Button("QQBtn", platformBtn.transform, "OnLoginQQ"));
            Set(platformLogin, "WXBtn", Button("WXBtn", platformBtn.transform, "OnLoginWeiXin"));
            Set(platformLogin, "SYHDBtn", Button("SYHDBtn", platformBtn.transform, "OnLoginSYHD"));
            Button("VisitorBtn", platformBtn.transform, "OnVistor");

            GameObject login = Obj("Login", anchor, "Login");
            Component loginScript = Get(login, "Login");
            GameObject bar = Obj("ProgressBar", login, "UIProgressBar");
            GameObject fill = Obj("Foreground", bar, "UISprite");
            ((UIProgressBar)bar.GetComponent(typeof(UIProgressBar))).foregroundWidget = (UIWidget)fill.GetComponent(typeof(UISprite));
            Set(loginScript, "progressBar", bar);
            Set(loginScript, "progressInfo", Obj("ProgressInfo", login, "UILabel"));
            Set(loginScript, "PlatformBtn", platformBtn);
            Set(loginScript, "GameManager", gameManager);

            // The splash animation shown until the main menu is on its way.
            GameObject beginning = Obj("BeginningContent", anchor, "Beginning");
            Component beginningScript = Get(beginning, "Beginning");
            foreach (string sprite in new[] { "waitingAnimSprite", "cabbageAnimSprite", "PantsAnimSprite", "RadishAnimSprite",
                "RippleAnimSprite", "VaporAnim01Sprite", "VaporAnim02Sprite" })
                Set(beginningScript, sprite, Obj(sprite, beginning, "UISprite"));
        }

        // ---- 1: role creation (nothing in it is looked up) ----

        internal static void CreateRoleScene()
        {
            MainCamera();
        }

        // ---- 2: the main menu's 3D background ----

        internal static void MainScene()
        {
            MainCamera();

            GameObject sky = Obj("MainMenuSky", (Transform)null);
            foreach (string layer in new[] { "SuperNearest", "Nearest", "Near", "Middle", "Far" })
                Rendered(layer, sky.transform);
            Obj("Effect", sky);
            Component skyScript = Add(sky, "MainMenuSkyController");
            foreach (string layer in new[] { "SuperNearest", "Nearest", "Near", "Middle", "Far" })
                Set(skyScript, layer, sky.transform.Find(layer));
            Set(skyScript, "effectTrans", sky.transform.Find("Effect"));

            // The globe the player turns by dragging; it rolls about z between Min and Max_Rotate.
            GameObject tellurion = Obj("Tellurion", (Transform)null);
            Rendered("Globe", tellurion.transform);
            Component tellurionScript = Add(tellurion, "Tellurion");
            Set(tellurionScript, "rotateAxis", System.Enum.Parse(TypeOf("Tellurion+RotateAxis"), "Z"));

            GameObject zone = Obj("Zone", (Transform)null);
            Rendered("ZoneModel", zone.transform);
            Add(zone, "ZoneController");
        }

        // ---- 3: a run ----

        internal static void RunScene()
        {
            // The object pools (SpawnPool registers itself under its object's name without "Pool").
            foreach (string pool in new[] { "TrackBlock", "FullScreenEffect", "ItemBlock", "Item", "Animal",
                "AnimalShadow", "FlyCurrency", "Missile" })
                Obj(pool + "Pool", (Transform)null, "SpawnPool");

            Obj("TrackRoot", (Transform)null);
            // Where the runner, landed on the root block (at x -26), is ready: passing it starts
            // the run (GamePlayer.OnTriggerEnter answers layer 16, which the code never names).
            GameObject ready = Obj("ReadyTrigger", (Transform)null);
            ready.layer = 16;
            ready.transform.position = new Vector3(-22f, 9.5f, 0f);
            BoxCollider readyBox = ready.AddComponent<BoxCollider>();
            readyBox.isTrigger = true;
            readyBox.size = new Vector3(0.5f, 20f, 10f);

            // The runner.
            GameObject player = new GameObject("Player");
            player.layer = LayerMask.NameToLayer("Player");
            player.AddComponent<CapsuleCollider>();
            Rigidbody body = player.AddComponent<Rigidbody>();
            body.isKinematic = true;
            Obj("CheckGroundStart", player);
            Obj("CheckGroundEnd", player);
            GameObject mesh = Obj("PlayerMesh", player);
            GameObject shadow = Obj("PlayerShadow", player, "Renderer");
            Component gamePlayer = Add(player, "GamePlayer");
            Set(gamePlayer, "playerMesh", mesh.transform);
            Set(gamePlayer, "playerShadow", shadow.transform);
            Set(gamePlayer, "slideWallLayerMask", 1 << LayerMask.NameToLayer("ObstacleTop"));
            // The fall into the scene; its events start the run.
            Animator enterScene = player.AddComponent<Animator>();
            enterScene.enabled = false;
            Set(enterScene, "states", "PlayerEnterScene:1:OnPlayFallInSceneStart@0,OnPlayerEnterScene@1");
            Set(gamePlayer, "playerEnterSceneAnimator", enterScene);
            // The dust puff cloned where the runner lands.
            Set(gamePlayer, "jumpPre", Obj("EffectJump", (Transform)null, "ParticleSystem"));

            GameObject goldFish = Obj("GoldFish", (Transform)null);
            Obj("FishModel", goldFish, "Animation");
            Add(goldFish, "GoldFish");
            Set(gamePlayer, "goldFish", goldFish);

            // The camera that follows the runner.
            GameObject camera = MainCamera();
            camera.AddComponent<Animation>();
            // The camera's move out from the runner at the start; its events hand over to following.
            Animator moveOut = camera.AddComponent<Animator>();
            moveOut.enabled = false;
            Set(moveOut, "states", "CameraBegin:1.5:OnCameraMoveSmooth@1,OnCameraMoveOutEnd@1.5");
            GameObject focus = Obj("FocusTarget", (Transform)null);
            GameObject foreground = Obj("CameraForeground", camera, "Camera");
            GameObject background = Obj("CameraBackground", camera, "Camera");
            GameObject fullScreen = Obj("FullScreenEffectContent", camera);
            Component cameraController = Add(camera, "GameCameraController");
            Set(cameraController, "cameraMain", camera);
            Set(cameraController, "cameraForeground", foreground);
            Set(cameraController, "cameraBackground", background);
            Set(cameraController, "FullScreenEffectContent", fullScreen);
            Set(cameraController, "player", gamePlayer);
            Set(cameraController, "focusTarget", focus.transform);
            Set(cameraController, "cameraMoveOutAnimator", moveOut);

            // The sky behind the track and the foreground before it.
            GameObject skyRoot = Obj("Sky", (Transform)null);
            GameObject sky = Obj("SkyLayers", skyRoot);
            foreach (string layer in new[] { "SuperNearest", "Nearest", "Near", "Middle", "Far", "Mask" })
                Rendered(layer, sky.transform);
            Component skyScript = Add(sky, "Sky");
            foreach (string layer in new[] { "SuperNearest", "Nearest", "Near", "Middle", "Far", "Mask" })
                Set(skyScript, layer, sky.transform.Find(layer));
            GameObject skyForeground = Obj("SkyForeground", skyRoot);
            Rendered("Foreground", skyForeground.transform);
            Component foregroundScript = Add(skyForeground, "SkyForeground");
            Set(foregroundScript, "Foreground", skyForeground.transform.Find("Foreground"));
            Component skyController = Add(skyRoot, "SkyController");
            Set(skyController, "sky", skyScript);
            Set(skyController, "skyForeground", foregroundScript);

            GameObject builder = Obj("TrackBlockBuilder", (Transform)null);
            Component trackBuilder = Add(builder, "TrackBlockBuilder");
            Set(trackBuilder, "player", gamePlayer);

            Obj("AnimalManager", (Transform)null, "AnimalManager");
            GameObject missiles = Obj("MissileManager", (Transform)null);
            Component missileManager = Add(missiles, "MissileManager");
            Set(missileManager, "missilePrefab", Resources.Load<GameObject>("Prefab/Environment/Obstacle/Missile"));
            // MissileManager reads its prefab when it wakes, so it is set before.
            Obj("FlyCurrencyManager", (Transform)null, "FlyCurrencyManager");

            GameObject controller = Obj("GameController", (Transform)null, "GameInputPC", "GameInputTouch");
            Component gameController = Add(controller, "GameController");
            Set(gameController, "inputPC", Get(controller, "GameInputPC"));
            Set(gameController, "inputTouch", Get(controller, "GameInputTouch"));
            Set(gameController, "_main", cameraController);
            Set(gameController, "player", gamePlayer);
            Set(gameController, "trackBuilder", trackBuilder);
            // The tread puff the controller clones where the runner treads on something.
            Set(gameController, "effectTread", Obj("EffectTread", (Transform)null, "ParticleSystem"));
            Set(gameController, "TrackBlockAlphaMaterial", new Material { name = "TrackBlockAlpha" });
            Set(gameController, "TrackBlockOpaqueMaterial", new Material { name = "TrackBlockOpaque" });
        }

        static GameObject MainCamera()
        {
            GameObject camera = Obj("Main Camera", (Transform)null, "Camera");
            camera.tag = "MainCamera";
            return camera;
        }
    }
}
