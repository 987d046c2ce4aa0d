// The game's one scene: the login and register panels over the battlefield, the managers, the
// panels the jobs touch, and the prefabs of every unit and building a saved record can name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Game
{
    public static partial class Scene
    {
        /// <summary>
        /// Builds the Main scene in a fixed order, because the later helpers find objects the
        /// earlier ones made. BuildBase finds the "Info" panel from BuildHud. BuildTrain and
        /// BuildMech find "BuildingPanels" from BuildBase. BuildMech uses the skill button from
        /// BuildProgress. BuildPvp finds "Army" from BuildCombat, "Build" from BuildBase and
        /// "SelectBtnPanel" from BuildHud. Reordering these calls breaks those lookups.
        /// </summary>
        static void BuildMain()
        {
            // Camera over the battlefield, looking down at the ground.
            GameObject cam = Root("Main Camera", typeof(Camera), typeof(CameraPan));
            // The MainCamera tag is what Camera.main looks for, and the input device's tapon and
            // screen commands project through it.
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 1.2f, -1.2f);
            cam.transform.rotation = Quaternion.Euler(45, 0, 0);
            // PortalView is a child of the camera so it moves with it. BuildPvp later puts the
            // portal's particle effect under it.
            cam.GetComponent<CameraPan>().portalView = Child(cam, "PortalView").transform;

            // Ground is a 4 by 4 box, 0.01 thick. It is the solid surface taps land on, and its
            // OnMouseDownOnUnit is added in BuildBase.
            GameObject ground = Root("Ground", typeof(BoxCollider));
            ground.tag = "Ground";
            // Layer 8 separates the ground from the units. These are left on the default layer 0,
            // which Unit never changes.
            ground.layer = 8;
            ground.GetComponent<BoxCollider>().size = new Vector3(4, 0.01f, 4);
            // ParentOfAll holds PlayerUnit and, later, the Enemy container and the portal's
            // InitPoint. UnitInfo, MatchPlayerManage, WinOrLose, ChuanSongMen and AIAutoCreate all
            // read these objects.
            GameObject parentOfAll = Root("ParentOfAll");
            GameObject playerUnit = Child(parentOfAll, "PlayerUnit");
            Root("HitCubeParent");
            Root("NPC_Parent", typeof(NPC_List));
            // The navigation target is tagged MuBiao, the same tag as the creature lair's
            // waypoint. UnitInfo and UICreateBuilding both hold it.
            GameObject daoHang = Prefab("DaoHangMuBiao");
            daoHang.tag = "MuBiao";

            // Managers, in the order their Awake methods look each other up.
            GameObject managers = Root("Managers");
            // The pool manager comes first. Its pool children are only added later, once the
            // prefabs they copy exist: the AddBuildingParticle pool in BuildBase, the named pools
            // after BuildTrain, and the mech's pools in BuildMech.
            PoolManager pools = Child(managers, "PoolManager", typeof(PoolManager)).GetComponent<PoolManager>();
            GameObject players = Child(managers, "Players");
            // Two players: AA, the only one with isCanController set, and BBB. Wild creatures and
            // the adventure dragon are given to BBB, while the portal's army is set to AA.
            PlayerManager aa = Child(players, "AA", typeof(AudioSource), typeof(PlayerManager)).GetComponent<PlayerManager>();
            aa.playerName = "AA"; aa.isCanController = true;
            PlayerManager bbb = Child(players, "BBB", typeof(AudioSource), typeof(PlayerManager)).GetComponent<PlayerManager>();
            bbb.playerName = "BBB";
            GameManager gm = Child(managers, "GameManager", typeof(GameManager)).GetComponent<GameManager>();
            gm.setSelectedColor = Color.green;
            // All four army colours are white, so the armies differ only by their player names.
            gm.armyColorOfMyArmy = new[] { Color.white, Color.white, Color.white, Color.white };
            Child(managers, "UnitManager", typeof(UnitManager));
            UIManager uim = Child(managers, "UIManager", typeof(UIManager)).GetComponent<UIManager>();
            PlayersSave save = Child(managers, "PlayersSave", typeof(PlayersSave)).GetComponent<PlayersSave>();
            AsynClient chat = Child(managers, "AsynClient", typeof(AsynClient)).GetComponent<AsynClient>();
            chat.IP = "127.0.0.1";
            Child(managers, "ClientSocket", typeof(ClientSocket)).GetComponent<ClientSocket>().ipAddress = "127.0.0.1";
            Child(managers, "HTTP", typeof(HTTP)).GetComponent<HTTP>().url = "http://127.0.0.1/game/index.php/Home/Game/storage";
            // Each of these managers gets its own child named exactly after its type, with an
            // AudioSource. Later code finds them by that name, for example "ChangeLanguage",
            // "UICreateBuilding", "ChuanSongMen", "WinOrLose" and "HighTechWeaponManager", so a
            // renamed type breaks those lookups.
            foreach (Type t in new[] { typeof(ChangeLanguage), typeof(AutoAddResourcesManager), typeof(EnemyInvation), typeof(AdventureModeManager),
                typeof(ChallengeQuary), typeof(HighTechWeaponManager), typeof(MechAI), typeof(ChuanSongMen), typeof(WinOrLose), typeof(UICreateBuilding) })
                Child(managers, t.Name, typeof(AudioSource), t);

            // The UI: the login screen, and the game screen that StartGame turns to.
            GameObject canvas = Root("Canvas", typeof(RectTransform), typeof(Canvas));
            canvas.layer = 5;
            // LoginUI starts shown and GameUI hidden. StartGame receives both roots to switch
            // between them.
            GameObject loginUI = Child(canvas, "LoginUI", typeof(RectTransform));
            GameObject gameUI = Hidden(canvas, "GameUI", typeof(RectTransform));
            StartGame start = Child(managers, "StartGame", typeof(StartGame)).GetComponent<StartGame>();
            start.LoginUI = loginUI; start.GameUI = gameUI;

            GameObject login = Child(loginUI, "DengLuPanel", typeof(RectTransform), typeof(LoginPanel));
            LoginPanel lp = login.GetComponent<LoginPanel>();
            // The field names are used as the scripts spell them. Each Field call builds an input
            // field under the login panel.
            lp.username_filed = Field(login, "UserName");
            lp.password_filed = Field(login, "Password");
            lp.remenberName_tog = Child(login, "Remember", typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>();
            lp.Login = Btn(login, "Login");
            // The register panel starts hidden. The login panel's Register button shows it and
            // hides the login panel.
            GameObject register = Hidden(loginUI, "ZhuCePanel", typeof(RectTransform), typeof(RegisterPanel));
            Btn(login, "Register", () => { register.SetActive(true); login.SetActive(false); });
            RegisterPanel rp = register.GetComponent<RegisterPanel>();
            rp.username_input = Field(register, "UserName");
            rp.password_input = Field(register, "Password");
            rp.password_input_again = Field(register, "PasswordAgain");
            rp.register = Btn(register, "Register");
            // RegistrReturn is added to the Return button and holds both panels, the reverse pair
            // of the Register button above.
            RegistrReturn back = Btn(register, "Return").gameObject.AddComponent<RegistrReturn>();
            back.Node_ZhuCe = register; back.Node_DengLu = login;

            GroundManager grounds = Child(managers, "GroundManager", typeof(GroundManager)).GetComponent<GroundManager>();
            // The map chooser sits inside the register panel with an Animation, and the Map button
            // plays it through GroundManager.PlayAnim(true).
            GameObject mapPanel = Child(register, "MapPanel", typeof(RectTransform), typeof(Animation));
            grounds.MapAnim = mapPanel.GetComponent<Animation>();
            Btn(register, "Map", () => grounds.PlayAnim(true));
            // The map items, halo colours and sky textures are sized by GroundManager.MapCount.
            // The halo colours stay at their default value.
            grounds.Maps = new UIMapItem[GroundManager.MapCount];
            grounds.HaloColor = new Color[GroundManager.MapCount];
            grounds.SkyTextures = new Texture[GroundManager.MapCount];
            grounds.groundList = new List<GameObject>();
            for (int i = 0; i < GroundManager.MapCount; i++)
            {
                // The copy in index gives each closure its own value. Capturing i itself would
                // make every button pass MapCount, the value i has after the loop.
                int index = i;
                grounds.Maps[i] = Child(mapPanel, "Map" + i, typeof(RectTransform), typeof(UIMapItem)).GetComponent<UIMapItem>();
                grounds.Maps[i].mapBtn = Btn(grounds.Maps[i].gameObject, "Button", () => grounds.OnRegisterChooseMap(index));
                // The sky textures carry only a name, Sky0, Sky1 and so on, one per map.
                grounds.SkyTextures[i] = new Texture2D { name = "Sky" + i };
                // Each map gets a hidden child of Ground, and groundList keeps them in map index
                // order, so map i and ground i match.
                grounds.groundList.Add(Hidden(ground, "Map" + i));
            }

            UnitInfo info = Child(managers, "UnitInfo", typeof(UnitInfo)).GetComponent<UnitInfo>();
            // Login and DengLuPanel both point to the same login panel.
            info.Login = login; info.Register = register; info.DengLuPanel = login;
            info.ParentOfAll = parentOfAll; info.PlayerUnit = playerUnit.transform;
            info.daohangmubiao = daoHang;
            // Each tip is a hidden image with a Text child.
            info.XiaFangTiShi = Tip(canvas, "XiaFangTiShi");
            info.XiaFangTiShi1 = Tip(canvas, "XiaFangTiShi1");
            GameObject bar = Child(gameUI, "Resources", typeof(RectTransform), typeof(UIShowRescources));
            UIShowRescources res = bar.GetComponent<UIShowRescources>();
            res.texts = new List<Text>();
            // The order of these five names fixes the indices of res.texts, and the assignments to
            // UnitInfo below read index 0 as Coin through index 4 as YuanLiao.
            foreach (string n in new[] { "Coin", "ShuiJing", "RenKou", "DianLi", "YuanLiao" })
            {
                // The animation child is added before the label, so each resource keeps a matching
                // "<name>Anim" object beside its text.
                Child(bar, n + "Anim", typeof(Animation));
                res.texts.Add(Label(bar, n));
            }
            info.Coin = res.texts[0]; info.ShuiJing = res.texts[1]; info.RenKou = res.texts[2]; info.DianLi = res.texts[3]; info.YuanLiao = res.texts[4];
            // This one Dialog, with its Content text and Yes and No buttons, is shared by
            // UnitInfo, every building panel and the portal.
            GameObject dialog = Hidden(canvas, "Dialog", typeof(RectTransform), typeof(Dialog));
            Dialog d = dialog.GetComponent<Dialog>();
            d.content = Label(dialog, "Content");
            d.Yes_Btn = Btn(dialog, "Yes"); d.No_Btn = Btn(dialog, "No");
            info.dialog = d;
            // Exit saves through UnitInfo. BuildHud gives it its label and BuildPvp hands the same
            // button to the portal.
            Btn(gameUI, "Exit", info.OnExitSaveInfo);

            BaseAreaManager areas = Child(managers, "BaseAreaManager", typeof(BaseAreaManager)).GetComponent<BaseAreaManager>();
            // One slot per base area, all null at the start.
            areas.BaseAreaBuildingData = new string[BaseAreaManager.BaseAreaTotalCount];
            areas.BaseAreaArmyData = new string[BaseAreaManager.BaseAreaTotalCount];

            MatchPlayerManage match = Child(managers, "MatchPlayerManage", typeof(MatchPlayerManage)).GetComponent<MatchPlayerManage>();
            match.PlayerUnit = playerUnit.transform;
            // The match button starts hidden. BuildSocket wires its click, BuildHud adds its
            // animator and trigger, and BuildBase lists it among the play buttons.
            match.MatchButton = Hidden(gameUI, "MatchButton", typeof(RectTransform), typeof(Button));
            BuildSocket(gameUI, match);
            AdventureModeManager.instance = null;
            // Found by the type-named child that the loop over manager types created.
            GameObject adventure = managers.transform.Find("AdventureModeManager").gameObject;
            adventure.GetComponent<AdventureModeManager>().AdventureButton = Hidden(gameUI, "AdventureButton", typeof(RectTransform), typeof(Button));
            MessageManager msg = Hidden(gameUI, "ChatRoom", typeof(RectTransform), typeof(Animation), typeof(MessageManager)).GetComponent<MessageManager>();
            msg.MsgBox = Child(msg.gameObject, "Content", typeof(RectTransform)).GetComponent<RectTransform>();
            // The chat client and the chat panel's manager are linked here, before BuildChat wires
            // the panel's buttons to both of them.
            chat.msgManager = msg;
            BuildChat(chat, msg);

            UIInformationPanel infoPanel = Child(managers, "UIInformationPanel", typeof(UIInformationPanel)).GetComponent<UIInformationPanel>();
            // Eleven title sprites and five subtitle sprites that carry only names, Title0 to
            // Title10 and SubTitle0 to SubTitle4.
            infoPanel.TitleImg = Enumerable.Range(0, 11).Select(i => new Sprite { name = "Title" + i }).ToArray();
            infoPanel.SubTitleImg = Enumerable.Range(0, 5).Select(i => new Sprite { name = "SubTitle" + i }).ToArray();
            // BuildProgress must run before BuildMech, because it creates HighTechWeaponManager's
            // SkillBtn and its hidden first child, which BuildMech then uses.
            BuildProgress(managers, gameUI, parentOfAll, d, areas, infoPanel);

            // The panels' labels, as the scene shows them in English.
            ChangeLanguage lang = managers.transform.Find("ChangeLanguage").GetComponent<ChangeLanguage>();
            lang.Denglu_InputUserName_text = Label(lp.username_filed.gameObject, "Placeholder", "Please Input Your UserName");
            lang.Denglu_InputPSW_text = Label(lp.password_filed.gameObject, "Placeholder", "Please Input Your Password");
            lang.Denglu_BtnLogin_text = Label(lp.Login.gameObject, "Text", "Login");
            // The Register button is found by name on the login panel, where the lambda button
            // above was made.
            lang.Denglu_BtnRegister_text = Label(login.transform.Find("Register").gameObject, "Text", "Register");
            lang.Denglu_Remenber_text = Label(lp.remenberName_tog.gameObject, "Label", "Remember");
            lang.Register_text = Label(register, "Title", "Register");
            lang.Register_InputUserName_text = Label(rp.username_input.gameObject, "Placeholder", "Please Input Your UserName");
            lang.Register_InputPSW_text = Label(rp.password_input.gameObject, "Placeholder", "Please Input Your Password");
            lang.Register_InputPSWAgain_text = Label(rp.password_input_again.gameObject, "Placeholder", "Please Input Password Again");
            lang.Register_BtnRegister_text = Label(rp.register.gameObject, "Text", "Register");
            lang.Register_BtnReturn_text = Label(back.gameObject, "Text", "Return");
            lang.Register_Map_text = Label(register.transform.Find("Map").gameObject, "Text", "Map");
            // The six map names are matched to the six map buttons by index.
            string[] maps = { "Desert", "LostCity", "Volcano", "Fortress", "WasteLand", "Prairie" };
            // Looks up the fields Register_MapItem1_text to Register_MapItem6_text by reflection.
            // Index i here maps to field number i + 1, so i = 0 labels Map0's button "Desert".
            // GroundManager.MapCount must be at least 6 for the loop below.
            FieldInfo[] mapTexts = Enumerable.Range(1, 6).Select(i => typeof(ChangeLanguage).GetField("Register_MapItem" + i + "_text")).ToArray();
            for (int i = 0; i < 6; i++) mapTexts[i].SetValue(lang, Label(grounds.Maps[i].mapBtn.gameObject, "Text", maps[i]));
            // BuildHud also builds the "Info" panel, "SelectBtnPanel" and the Exit label, which
            // BuildBase and BuildPvp look up, so it runs before them.
            BuildHud(canvas, loginUI, gameUI, lang, uim, match);

            // The army panels PlayerManager.Awake sizes its lists by.
            foreach (Type t in new[] { typeof(UIBingYingPanel), typeof(UIZhuangJiaCheJianPanel), typeof(UIZhanJiChangPanel) })
                Child(managers, t.Name, typeof(RectTransform), t);

            // The effect pools are made before BuildPrefabs, and neither depends on the other.
            BuildEffects(managers);
            // The prefabs built here are what the later steps load by name through Resources.Load,
            // so every step below it depends on it.
            BuildPrefabs();
            // BuildBase needs the building prefabs from BuildPrefabs and the "Info" panel from
            // BuildHud.
            BuildBase(cam, ground, managers, gameUI, d, playerUnit.transform, daoHang);
            // BuildTrain needs the building panels and their Army0, Army1 and later buttons, which
            // BuildBase creates.
            BuildTrain(canvas, managers, gameUI.transform.Find("BuildingPanels").GetComponent<UISetPosition>());
            // Pools the scripts name, each a child of PoolManager with a plain effect to copy.
            GameObject effect = Prefab("Effect", typeof(ParticleSystem), typeof(HideParticle));
            // Runs after the prefabs exist, so PoolNames sees their *PoolName fields and fills in
            // the empty ones. Distinct keeps two prefabs that name one pool from making two
            // children of that name.
            foreach (string name in PoolNames().Distinct())
                Child(pools.gameObject, name, typeof(ParticlePool)).GetComponent<ParticlePool>().fireSmokePrefab = effect;
            // BuildCombat swaps the prefabs of the Bullet, DaoDan and ZhaDan pools. These pools
            // exist only because Weapon wrote those names into pool-name fields and the loop above
            // made them.
            BuildCombat(managers, gameUI, parentOfAll, pools);
            // Runs before BuildCreatures, so the mech's pools exist before any creature is built.
            BuildMech(managers, gameUI, pools);
            // BuildCreatures needs CtrlChuSheng, which BuildProgress creates, and the SpaceArmy
            // prefab's hit point, whose pool names the loop above has already filled.
            BuildCreatures(managers);
            BuildPvp(managers, gameUI, parentOfAll, match, lang, cam);
            BuildAdventure(managers, gameUI);
        }

        /// <summary>
        /// The match panel the match button opens: the socket login (LoginManage), the difficulty
        /// buttons it shows, the match list, the battle log and the army list a row opens.
        /// </summary>
        static void BuildSocket(GameObject gameUI, MatchPlayerManage match)
        {
            // The fight panel starts hidden. The match button's click runs OnFightAgainstButton,
            // and Close only hides the panel again.
            GameObject fight = Hidden(gameUI, "FightStartPanel", typeof(RectTransform));
            match.fightStartPanel = fight;
            match.MatchButton.GetComponent<Button>().onClick.AddListener(match.OnFightAgainstButton);
            Btn(fight, "Close", () => fight.SetActive(false));

            // The socket login lives inside the fight panel, with its own user and password fields
            // and message text.
            LoginManage login = Child(fight, "SocketLogin", typeof(RectTransform), typeof(LoginManage)).GetComponent<LoginManage>();
            login.userIdInput = Field(login.gameObject, "UserId");
            login.passWordInput = Field(login.gameObject, "PassWord");
            login.messageText = Label(login.gameObject, "Message");
            Btn(login.gameObject, "Register", login.OnClickRegister);
            Btn(login.gameObject, "Login", login.OnClickLogin);

            // matchGo starts hidden. It holds the five difficulty buttons and the battle log
            // button; BuildPvp wires the same five handlers again on its MatchDifficulty group.
            login.matchGo = Hidden(fight, "Difficulty", typeof(RectTransform));
            Btn(login.matchGo, "VeryEasy", match.OnMatchVeryEasyButtonClick);
            Btn(login.matchGo, "Easy", match.OnMatchEasyButtonClick);
            Btn(login.matchGo, "Normal", match.OnMatchNormalButtonClick);
            Btn(login.matchGo, "Hard", match.OnMatchHardButtonClick);
            Btn(login.matchGo, "VeryHard", match.OnMatchVeryHardButtonClick);
            Btn(login.matchGo, "BattlesLog", match.OnBattlesLogClick);
            // ChoosePlayers starts hidden. BuildPvp adds the ten Player buttons and Confirm to it,
            // and its Back button returns through OnMatchButtonClick.
            match.ChoosePlayers = Hidden(fight, "ChoosePlayers", typeof(RectTransform));
            match.matchList = Child(match.ChoosePlayers, "MatchList", typeof(RectTransform));
            Btn(match.ChoosePlayers, "Back", match.OnMatchButtonClick);
            // The battle list is a plain container under the fight panel and starts shown.
            match.battlesList = Child(fight, "BattlesList", typeof(RectTransform));
            // The match row prefab: an image button whose click calls its own MatchPlayerItem,
            // with a Text child for the name.
            GameObject row = Prefab("MatchPlayerItem", typeof(RectTransform), typeof(Image), typeof(Button), typeof(MatchPlayerItem));
            MatchPlayerItem item = row.GetComponent<MatchPlayerItem>();
            item.text = Label(row, "Text");
            row.GetComponent<Button>().onClick.AddListener(item.OnPlayerItemButtonClick);
            match.matchPlayerItem = row;

            // Hidden by its CanvasGroup (UIArmyCellList.Start) until a row's button shows it.
            UIArmyListPanel army = Child(fight, "ArmyList", typeof(RectTransform), typeof(CanvasGroup), typeof(UIArmyListPanel)).GetComponent<UIArmyListPanel>();
            // The army panel's list object is its Cells child, and the cell prefab holds a Count
            // input field.
            UIArmyCellList cells = Child(army.gameObject, "Cells", typeof(RectTransform), typeof(UIArmyCellList)).GetComponent<UIArmyCellList>();
            army.list = cells.gameObject;
            cells.armyCellPrefab = Prefab("UIArmyCell", typeof(RectTransform), typeof(UIArmyCell));
            Field(cells.armyCellPrefab, "Count");
            Btn(army.gameObject, "Send", army.OnSendButtonDown);
            Btn(army.gameObject, "Close", army.OnCloseButtonDown);
        }

        static GameObject Tip(GameObject parent, string name)
        {
            // A tip is a hidden image with one Text child, which UnitInfo shows when needed.
            GameObject tip = Hidden(parent, name, typeof(RectTransform), typeof(Image));
            Label(tip, "Text");
            return tip;
        }

        /// <summary>The chat panel's field, buttons, connection icon and line prefab, and the load-test tool that starts many chat clients.</summary>
        static void BuildChat(AsynClient chat, MessageManager msg)
        {
            GameObject room = msg.gameObject;
            // msgLength is set before the panel's parts are wired.
            msg.msgLength = 60;
            msg.Input_Field = Field(room, "Message");
            // Send goes to the client, while Connect, Disconnect, Close and Swap go to the panel's
            // manager.
            Btn(room, "Send", chat.OnClickSend);
            Btn(room, "Connect", msg.Connect);
            Btn(room, "Disconnect", msg.Disconnect);
            Btn(room, "Close", msg.CloseImediatly);
            Btn(room, "Swap", msg.Swap);
            // The state image has an Icon child.
            msg.btn = Child(room, "State", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            Child(msg.btn.gameObject, "Icon", typeof(RectTransform), typeof(Image));
            // The swap sprites are indexed in this order: 0 Connect, 1 Disconnect, 2 Connecting.
            msg.swapImg = new[] { "Connect", "Disconnect", "Connecting" }.Select(n => new Sprite { name = n }).ToArray();
            msg.TextPrefab = Prefab("ChatText", typeof(RectTransform), typeof(Text));
            // The load-test tool sits inside the chat room, with a Count field and buttons to
            // create clients and to read the thread limit.
            MultipleAsynClientTest many = Child(room, "MultipleAsynClientTest", typeof(RectTransform), typeof(MultipleAsynClientTest)).GetComponent<MultipleAsynClientTest>();
            many.Input_Field = Field(many.gameObject, "Count");
            Btn(many.gameObject, "Create", many.CreateClients);
            Btn(many.gameObject, "Threads", many.GetThreadMaxLimit);
        }

        /// <summary>
        /// The effects pack's fixed pools: explosions that hide after their time, and missiles that
        /// pass their collision to EffectSettings, which lays a short-lived debuff on the units in its radius.
        /// </summary>
        static void BuildEffects(GameObject managers)
        {
            // The explosion prefab combines particles, sound and HideParticle.
            Child(managers, "ExplosionPool", typeof(ExplosionPool)).GetComponent<ExplosionPool>().explosionPrefab =
                Prefab("Explosion", typeof(ParticleSystem), typeof(AudioSource), typeof(HideParticle));
            GameObject missile = Prefab("EffectDaoDan", typeof(EffectSettings), typeof(ResetDaoDan), typeof(DebuffOnEnemyFromCollision));
            EffectSettings settings = missile.GetComponent<EffectSettings>();
            // The debuff radius is 0.2 world units. LayerMask 1 selects only Unity's Default layer
            // 0, which is the layer units keep.
            settings.EffectRadius = 0.2f;
            settings.LayerMask = 1;
            DebuffOnEnemyFromCollision debuff = missile.GetComponent<DebuffOnEnemyFromCollision>();
            // The debuff component and the projectile's reset component share one EffectSettings.
            debuff.EffectSettings = settings;
            debuff.Effect = Prefab("Debuff", typeof(AddMaterialOnHit), typeof(DeadTime));
            // The moving part is a child with a rigidbody and a sphere of radius 0.02, passing its
            // collision on through OnRigidbodySendCollision.
            GameObject projectile = Child(missile, "Projectile", typeof(Rigidbody), typeof(SphereCollider), typeof(OnRigidbodySendCollision), typeof(ResetPositionOnDiactivated));
            projectile.GetComponent<SphereCollider>().radius = 0.02f;
            // Layer 2 is Unity's Ignore Raycast layer, so the missile does not catch taps or ray
            // queries aimed at the units behind it.
            projectile.layer = 2;
            projectile.GetComponent<ResetPositionOnDiactivated>().EffectSettings = settings;
            // DaoDanPool copies the whole missile, settings included.
            Child(managers, "DaoDanPool", typeof(DaoDanPool)).GetComponent<DaoDanPool>().daoDanPrefab = missile;
        }

        /// <summary>Pool names: the fixed ones the scripts look up, and each *PoolName field a prefab leaves empty, named after the field.</summary>
        static IEnumerable<string> PoolNames()
        {
            // These fixed pools come first because scripts look them up by name and no prefab
            // field names them.
            foreach (string n in new[] { "Army_ElectronicPool", "Building_ElectronicPool", "DuYe_BaoZha", "LieFengPool", "MagnetronBallPool",
                "MagnetronWavePool", "MechDaoDanPool", "ParticleShieldPool", "ShockWavePool" })
                yield return n;
            // Walks the fields InspectorFields gives for every root. The iterator is lazy, so the
            // write-back below happens while a caller enumerates it.
            foreach (GameObject r in roots)
                foreach (var field in InspectorFields(r))
                    if (field.Value.FieldType == typeof(string) && field.Value.Name.EndsWith("PoolName"))
                    {
                        // field.Key is the component that owns the field, and field.Value is the
                        // field's reflection info.
                        string v = (string)field.Value.GetValue(field.Key);
                        // An empty name becomes the field name minus its last four characters,
                        // "Name". For example an empty explosionPoolName becomes "explosionPool".
                        // It is written back so the prefab and the pool made for it agree, and a
                        // later walk yields the same names.
                        if (string.IsNullOrEmpty(v)) { v = field.Value.Name.Substring(0, field.Value.Name.Length - 4); field.Value.SetValue(field.Key, v); }
                        yield return v;
                    }
        }

        /// <summary>
        /// Creatures at home: the lair that CtrlChuSheng shows while a bunker stands, its spawners
        /// (KeLong) of monsters, a plant turret and the three dragons, the waypoint that
        /// RandomDaoHangMuBiao moves, and the creature prefabs with the methods their clips call.
        /// </summary>
        static void BuildCreatures(GameObject managers)
        {
            // Spawners put their creatures under NPC_Parent. First throws if no root has that
            // name.
            Transform npcs = roots.First(r => r.name == "NPC_Parent").transform;
            // Both players get the coin prefab, including inactive ones because true is passed.
            GameObject coin = Resources.Load<GameObject>("JinBi_particle");
            foreach (PlayerManager p in managers.GetComponentsInChildren<PlayerManager>(true)) p.JinBi = coin;
            // The creatures' hit points copy their three pool names from SpaceArmy's hit point.
            // Those names were filled in when the pools were made, so the creatures use existing
            // pools.
            HitPoint pools = Resources.Load<GameObject>("SpaceArmy").GetComponentInChildren<HitPoint>(true);

            // The lair sits at (0.7, 0.008, 0.7), just above the ground. CtrlChuSheng, made in
            // BuildProgress, receives it.
            GameObject lair = Root("ShengChengDian");
            lair.transform.position = new Vector3(0.7f, 0.008f, 0.7f);
            managers.GetComponentInChildren<CtrlChuSheng>(true).ShengChengDian = lair;
            // The waypoint's own RandomDaoHangMuBiao points at itself.
            GameObject waypoint = Child(lair, "DaoHangMuBiao", typeof(RandomDaoHangMuBiao));
            waypoint.tag = "MuBiao";
            waypoint.GetComponent<RandomDaoHangMuBiao>().DaoHangDian = waypoint;

            // The monster moves at 0.1 and reaches 0.1. The plant has speed 0, so it stays put,
            // and reaches 0.3.
            NPC monster = Monster("GuaiWu", 0.1f, 0.1f);
            NPC plant = Monster("ZhiWu", 0, 0.3f);
            // The plant turns its Head child through ZhiWuLookRotate.
            plant.gameObject.AddComponent<ZhiWuLookRotate>().head = Child(plant.gameObject, "Head").transform;
            // Monsters spawn at the lair's origin every 5 with count 3. The plant's spawner sits
            // at (-0.6, 0, 0.4) with count 1.
            Spawner("S_GuaiWu", monster.gameObject, Vector3.zero, 5, 3);
            Spawner("S_ZhiWu", plant.gameObject, new Vector3(-0.6f, 0, 0.4f), 5, 1);
            string[] dragons = { "HuoLong", "BingLong", "ShiLong" };
            // The dragons' spawners step along x and wait longer each time: HuoLong at (0, 0.4, 0)
            // every 60, BingLong at (0.2, 0.4, 0) every 80, ShiLong at (0.4, 0.4, 0) every 100.
            for (int i = 0; i < dragons.Length; i++)
                Spawner("S_" + dragons[i], Dragon(dragons[i]), new Vector3(0.2f * i, 0.4f, 0), 60 + 20 * i, 1).islong = true;

            // A creature: tagged GuiWu, tapped to be attacked, its clip "isAttack" calling attackEvent.
            GameObject Creature(string name, string attackEvent, params Type[] parts)
            {
                // The shared creature parts come first and the given parts are appended after
                // them.
                GameObject g = Prefab(name, new[] { typeof(ArmyStatus), typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator), typeof(AnimController), typeof(OnMouseDownOnUnit) }.Concat(parts).ToArray());
                // The GuiWu tag is what marks these objects as creatures rather than armies or
                // buildings.
                g.tag = "GuiWu";
                g.GetComponent<CapsuleCollider>().radius = 0.02f;
                g.GetComponent<CapsuleCollider>().height = 0.06f;
                g.GetComponent<OnMouseDownOnUnit>().AddBuildingParticleName = "AddBuildingParticle";
                // Maps the clip flag isAttack to the method named by attackEvent: Attack for
                // monsters, TuHuo for dragons.
                g.GetComponent<Animator>().Events["isAttack"] = attackEvent;
                ArmyStatus s = g.GetComponent<ArmyStatus>();
                // Every creature starts at 100 HP and rewards 20 coin and 10 EXP. Dragon raises
                // these afterwards.
                s.maxHp = s.currentHp = 100;
                s.coin = 20;
                s.exp = 10;
                // The hit point sits 0.02 up with Top and Centre children, the same layout Unit
                // gives player units.
                HitPoint hit = s.hitPoint = Child(g, "HitPoint", typeof(HitPoint)).GetComponent<HitPoint>();
                hit.transform.localPosition = new Vector3(0, 0.02f, 0); // at the height units have theirs
                // The pool names are copied one by one from SpaceArmy's hit point.
                hit.explosionPoolName = pools.explosionPoolName; hit.dianCiPoolName = pools.dianCiPoolName; hit.dieParticlePoolName = pools.dieParticlePoolName;
                Child(hit.gameObject, "Top"); Child(hit.gameObject, "Centre");
                return g;
            }

            // A walking NPC: its hits and its end land through its clips (Attack, AnimEndDestroy).
            NPC Monster(string name, float speed, float range)
            {
                GameObject g = Creature(name, "Attack", typeof(AudioSource), typeof(AudioController), typeof(NavMeshAgent), typeof(NPC));
                // The death clip ends in AnimEndDestroy, which removes the creature when the clip
                // ends.
                g.GetComponent<Animator>().Events["isDeath"] = "AnimEndDestroy";
                // The agent is off in the prefab.
                g.GetComponent<NavMeshAgent>().enabled = false;
                g.GetComponent<NavMeshAgent>().radius = 0.01f;
                AudioController audio = g.GetComponent<AudioController>();
                audio.AudioPlay = g.GetComponent<AudioSource>();
                // Five AudioClip objects with no content.
                audio.clip = Enumerable.Range(0, 5).Select(i => new AudioClip()).ToArray();
                NPC npc = g.GetComponent<NPC>();
                // NPC keeps its own HP and damage beside the ArmyStatus values.
                npc.MAXhp = npc.curHP = 100;
                npc.mydamage = 10;
                npc.G_Speed = speed;
                // The reach is a trigger capsule on layer 2 whose radius is the range passed in.
                GameObject reach = Child(g, "Range", typeof(CapsuleCollider));
                reach.layer = 2;
                reach.GetComponent<CapsuleCollider>().isTrigger = true;
                reach.GetComponent<CapsuleCollider>().radius = range;
                return npc;
            }

            // A dragon: it flies (ArmyAttack moves it at a target by its UnitMove), and its shots (UnitFire) start the clip that breathes the fire ball.
            GameObject Dragon(string name)
            {
                GameObject g = Creature(name, "TuHuo", typeof(ShiLong), typeof(ArmyMoveByTransform));
                // A kinematic rigidbody, so physics does not move the dragon and only its scripts
                // do.
                g.GetComponent<Rigidbody>().isKinematic = true;
                ArmyStatus s = g.GetComponent<ArmyStatus>();
                // The dragon flies with 300 HP, damage 10 every 2, and rewards 100 coin and 50
                // EXP.
                s.isCanFly = true;
                s.maxHp = s.currentHp = 300;
                s.damage = 10;
                s.attackInterval = 2;
                s.coin = 100;
                s.exp = 50;
                // The attack trigger is a capsule of radius 0.3 and height 1 on layer 2. It
                // reaches targets well below a dragon flying at 0.4.
                GameObject attack = Child(g, "UnitAttack", typeof(CapsuleCollider), typeof(ArmyAttack), typeof(HuoQiuFire));
                attack.layer = 2;
                attack.GetComponent<CapsuleCollider>().isTrigger = true;
                attack.GetComponent<CapsuleCollider>().radius = 0.3f;
                attack.GetComponent<CapsuleCollider>().height = 1;
                attack.GetComponent<ArmyAttack>().isCanAttack = true;
                // Weapon finds this object through GetComponentInChildren<UnitAttack>, so
                // ArmyAttack must be a UnitAttack. PaoDan gives area damage and the Effect fire
                // pool; ground is true and sky false, so it hits only ground units.
                Weapon(g, AttackTypeEnum.PaoDan, true, false);
                ShiLong dragon = g.GetComponent<ShiLong>();
                // The dragon's speed is 0.005.
                dragon.G_Speed = 0.005f;
                dragon.rotationToTarget = Child(g, "LookAt");
                dragon.MuBiaoDian = Child(g, "MuBiaoDian").transform;
                HuoQiuFire fire = attack.GetComponent<HuoQiuFire>();
                // The dragon and its fire component share one hidden fire ball. Mouth is where it
                // starts.
                fire.huoqiu = dragon.HuoQiu = Hidden(g, "HuoQiu", typeof(ParticleSystem));
                fire.obj_yuanshi = Child(g, "Mouth").transform;
                return g;
            }

            // mininum 1 and maxnum 2 are fixed for every spawner. Only the interval, count, place
            // and prefab differ.
            KeLong Spawner(string name, GameObject prefab, Vector3 at, int interval, int count)
            {
                KeLong k = Child(lair, name, typeof(KeLong)).GetComponent<KeLong>();
                k.transform.localPosition = at;
                k.G_ShiLong = prefab;
                k.G_ShengChengJianGe = interval;
                k.NPC_Parent = npcs;
                k.num = count;
                k.mininum = 1;
                k.maxnum = 2;
                return k;
            }
        }

        /// <summary>
        /// The base: the build menu and its hints, the build probe, the info texts, and
        /// the building panels that UISetPosition opens over a tapped building.
        /// </summary>
        static void BuildBase(GameObject cam, GameObject ground, GameObject managers, GameObject gameUI, Dialog dialog, Transform playerUnit, GameObject daoHang)
        {
            // Taps on the ground use the same AddBuildingParticle pool as taps on units and
            // buildings.
            ground.AddComponent<OnMouseDownOnUnit>().AddBuildingParticleName = "AddBuildingParticle";
            // The AddBuildingParticle pool copies its own AddBuildingEffect prefab, not the shared
            // Effect.
            Child(managers.transform.Find("PoolManager").gameObject, "AddBuildingParticle", typeof(ParticlePool)).GetComponent<ParticlePool>().fireSmokePrefab = Prefab("AddBuildingEffect", typeof(ParticleSystem));
            Child(managers, "DrawRectSelectionBox", typeof(DrawRectSelectionBox));
            GameManager gm = managers.transform.Find("GameManager").GetComponent<GameManager>();
            // JinBiPos is a child of the camera at local (-0.6, 0.35, 1), so it stays in the same
            // place on screen as the camera pans.
            gm.JinBiPos = Child(cam, "JinBiPos").transform;
            gm.JinBiPos.localPosition = new Vector3(-0.6f, 0.35f, 1);

            // The info panel (BuildHud's) also shows the build menu's hints and the tapped unit's stats.
            GameObject infoImage = gameUI.transform.Find("Info").GetComponent<InfoControl>().Image;
            // The building info text is a UnitDetail label on the Info panel's image, which
            // BuildHud made.
            Child(gameUI, "BuildingInfo", typeof(RectTransform), typeof(UIShowBuildingInfo)).GetComponent<UIShowBuildingInfo>().Img_BuildingInfo_text = Label(infoImage, "UnitDetail");

            // The build menu: nine buildings on the first page, the lab on the second, which opens with rank 7.
            UICreateBuilding ucb = managers.transform.Find("UICreateBuilding").GetComponent<UICreateBuilding>();
            LeftEmpty.Add(typeof(UICreateBuilding).GetField("currentBuilding")); // chosen on the menu; no choice, no placing
            // The placement probe is a kinematic trigger box with CheckBox.
            GameObject box = Prefab("boxTrigger", typeof(BoxCollider), typeof(Rigidbody), typeof(CheckBox));
            box.GetComponent<BoxCollider>().isTrigger = true;
            box.GetComponent<Rigidbody>().isKinematic = true;
            ucb.boxTrigger = box;
            ucb.DaoHangMuBiao = daoHang.transform;
            ucb.PlayerUnit = playerUnit;
            // The building names are the BuildingTypeEnum names from JiDi on, in value order. Each
            // must have a prefab of that name or its entry in buildings is null.
            string[] names = Enum.GetNames(typeof(BuildingTypeEnum)).SkipWhile(n => n != "JiDi").ToArray();
            ucb.buildings = names.Select(n => Resources.Load<GameObject>(n)).ToList();
            // The menu component also owns both pages, and UICreateBuilding holds the same two
            // page objects.
            GameObject menu = Child(gameUI, "BuildMenu", typeof(RectTransform), typeof(UIBuildingInfo));
            UIBuildingInfo hints = menu.GetComponent<UIBuildingInfo>();
            hints.Img_BuildingHintInfo_text = Label(infoImage, "BuildingHint");
            ucb.buildingPanel = hints.page1 = Hidden(menu, "Page1", typeof(RectTransform));
            ucb.buildingPanel2 = hints.page2 = Hidden(menu, "Page2", typeof(RectTransform));
            // Ten hint handlers, indexed by the same i as names. The enum from JiDi must list
            // these ten buildings in this order, and have no more than ten, for hint[i] to match
            // its button.
            UnityEngine.Events.UnityAction[] hint = { hints.OnClickBtn_JiDi, hints.OnClickBtn_DianChang, hints.OnClickBtn_HuaGongChang, hints.OnClickBtn_DiBao,
                hints.OnClickBtn_BingYing, hints.OnClickBtn_ZJC, hints.OnClickBtn_FangKongTa, hints.OnClickBtn_BingGongChang, hints.OnClickBtn_ZhanJiChang, hints.OnClickBtn_ParticleLab };
            for (int i = 0; i < names.Length; i++)
            {
                // The index goes to the handler as text, "0" to "9", and is copied per iteration
                // so each closure keeps its own.
                string index = i.ToString();
                // Indices 0 to 8 go on page 1 and index 9, the lab, on page 2. Each button runs
                // the create handler first, then its hint.
                Btn(i < 9 ? ucb.buildingPanel : ucb.buildingPanel2, names[i], () => ucb.OnSetCreateBuildingButtonDown(index)).onClick.AddListener(hint[i]);
            }
            // The next-page button starts hidden. Its two sprites are indexed 0 PageBack and 1
            // PageNext.
            ucb.nextpage = Hidden(menu, "NextPage", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Image>();
            ucb.nextpage.GetComponent<Button>().onClick.AddListener(ucb.OnClickBtn_NextPage);
            ucb.nextpageSprite = new[] { new Sprite { name = "PageBack" }, new Sprite { name = "PageNext" } };
            ucb.XiaFangTishi_text = Label(menu, "Text");
            // One hidden hint object is listed in Tishis.
            ucb.Tishis = new List<GameObject> { Hidden(menu, "Tishi") };
            // Build opens placement. BuildPvp finds this button by name as the match's
            // CreatePanel.
            Btn(gameUI, "Build", ucb.CreatBuildingButton);
            Button repairAll = Btn(gameUI, "RepairAll", managers.transform.Find("UIManager").GetComponent<UIManager>().OnClickRepairAll);
            // The three play buttons are listed in this order: match, adventure, repair all.
            ucb.playButtons = new List<GameObject> { gameUI.transform.Find("MatchButton").gameObject, gameUI.transform.Find("AdventureButton").gameObject, repairAll.gameObject };

            // The building panels by BuildingTypeEnum order, then the mech's; the three army panels stay where PlayerManager.Awake finds them.
            UISetPosition panels = Child(gameUI, "BuildingPanels", typeof(RectTransform), typeof(UISetPosition)).GetComponent<UISetPosition>();
            // Eleven panels: ten in building enum order, then the mech's. Every kind must be a
            // UIBasePanel for the setup below.
            Type[] kinds = { typeof(UIBasePanel), typeof(UIBasePanel), typeof(UIBasePanel), typeof(UIBasePanel), typeof(UIBingYingPanel), typeof(UIZhuangJiaCheJianPanel),
                typeof(UIBasePanel), typeof(UIBingGongChangPanel), typeof(UIZhanJiChangPanel), typeof(UIParticleLabPanel), typeof(UIMechPanel) };
            // Every building panel gets the coin prefab.
            GameObject coin = Resources.Load<GameObject>("JinBi_particle");
            panels.UIPanels = new List<CanvasGroup>();
            // The UIPanels index equals the loop index, so panel i belongs to building type i and
            // index 10 is the mech panel.
            for (int i = 0; i < kinds.Length; i++)
            {
                // Only the three army panels are found under Managers, where BuildMain put them.
                // The others are created here under BuildingPanels.
                Transform army = managers.transform.Find(kinds[i].Name);
                // The name comes from the building name for i below 10, so i = 0 gives
                // "UIJiDiPanel"; i = 10 gives "UIMechPanel".
                GameObject panel = army != null ? army.gameObject : Child(panels.gameObject, i < 10 ? "UI" + names[i] + "Panel" : kinds[i].Name, typeof(RectTransform), kinds[i]);
                // Each panel gets a CanvasGroup here, and UISetPosition opens and closes panels
                // through these groups.
                panels.UIPanels.Add(panel.AddComponent<CanvasGroup>());
                UIBasePanel p = panel.GetComponent<UIBasePanel>();
                p.dialog = dialog; p.JinBi = coin;
                // The mech panel gets no level-up, repair or sell buttons. Its children are only
                // the skill slots that BuildMech adds, which keeps their indices starting at 0.
                if (i == 10) continue;
                Btn(panel, "LevelUp", p.OnLevelUPButtonDown);
                Btn(panel, "Repair", p.OnRepirBtn);
                Btn(panel, "Sell", p.OnDestroyBtn);
            }
            panels.CloseAll(); // closed, as UISetPosition.Start leaves them
            // The army panels are taken from UIPanels by component type.
            UIBingYingPanel bingYing = UIPanel<UIBingYingPanel>(panels);
            // The barracks and the starport get three unit buttons each and the tank factory four,
            // matching the unit lists BuildTrain gives them.
            bingYing.shiJiButton = UnitButtons(bingYing, 3, out bingYing.erShiJiButton);
            UIZhuangJiaCheJianPanel tanks = UIPanel<UIZhuangJiaCheJianPanel>(panels);
            tanks.shiJiButton = UnitButtons(tanks, 4, out tanks.erShiJiButton);
            UIZhanJiChangPanel starport = UIPanel<UIZhanJiChangPanel>(panels);
            starport.shiJiButton = UnitButtons(starport, 3, out starport.erShiJiButton);
        }

        /// <summary>
        /// Adventure stages: the panel the adventure button opens (stage buttons, the typed-out
        /// description and award, difficulty, confirm), the four stages under AdventureModeManager in
        /// button order with their entry costs, AdventureInfo and NPC prefabs, and the plain win and
        /// lose screens a stage ends on.
        /// </summary>
        static void BuildAdventure(GameObject managers, GameObject gameUI)
        {
            // Searches inactive objects too, since the managers may start inactive.
            AdventureModeManager adventure = managers.GetComponentInChildren<AdventureModeManager>(true);
            LeftEmpty.Add(typeof(AdventureModeManager).GetField("curAdventure"));
            foreach (string f in new[] { "G_MuBiao", "lastEnemy", "xunhang", "WeaponInHand", "NPCKelong" }) LeftEmpty.Add(typeof(NPC).GetField(f));
            // The adventure button, made hidden in BuildMain, opens the panel through the manager.
            adventure.AdventureButton.GetComponent<Button>().onClick.AddListener(adventure.OnClickAdventureButton);
            // The adventure panel starts hidden and is held both by the manager and by its
            // UIAdventurePanel.
            GameObject panel = adventure.AdventurePanel = Hidden(gameUI, "AdventurePanel", typeof(RectTransform), typeof(UIAdventurePanel));
            UIAdventurePanel ui = panel.GetComponent<UIAdventurePanel>();
            // The text panels sit beside the panel: closing it collapses and empties them (UIAdventurePanel.OnDisable).
            ui.infopanel = Hidden(gameUI, "AdventureInfo", typeof(RectTransform), typeof(UIReadMessage)).GetComponent<UIReadMessage>();
            // The award panel, like the info panel, sits beside the adventure panel and has one
            // Text child.
            ui.awardpanel = Hidden(gameUI, "AdventureAward", typeof(RectTransform), typeof(UIReadMessage)).GetComponent<UIReadMessage>();
            Label(ui.infopanel.gameObject, "Text");
            Label(ui.awardpanel.gameObject, "Text");
            // The difficulty buttons show once the description is typed out.
            ui.difficulty = ui.infopanel.difficulty = Hidden(panel, "Difficulty", typeof(RectTransform));
            // Difficulty index 0 is Easy, 1 Normal and 2 Hard. The Stage helper below also reads
            // these words for its award lines.
            string[] levels = { "Easy", "Normal", "Hard" };
            // Each button passes its own index, copied per iteration.
            for (int i = 0; i < levels.Length; i++) { int index = i; Label(Btn(ui.difficulty, levels[i], () => adventure.OnClickAdventureDifficulty(index)).gameObject, "Text", levels[i]); }
            // Confirm starts disabled.
            Button confirm = Btn(panel, "Confirm", adventure.OnClickConfirm);
            confirm.interactable = false;
            Button back = Btn(panel, "Return", adventure.OnClickCloseAdventurePanel);
            string[] stages = { "WildIsland", "DragonIsland", "PowerCenter", "ResourceCenter" };
            // One button per stage, in the same order as the Stage calls below, so button i and
            // stage child i match.
            ui.ad_buttons = new Button[stages.Length];
            for (int i = 0; i < stages.Length; i++)
            {
                int index = i;
                Button b = ui.ad_buttons[i] = Btn(panel, stages[i]);
                b.gameObject.AddComponent<Animation>();
                Label(b.gameObject, "Text", stages[i]);
                // The component that opens the text panels also holds Confirm and Return.
                EventOpenInfoPanel open = b.gameObject.AddComponent<EventOpenInfoPanel>();
                open.infopanel = ui.infopanel.gameObject; open.awardpanel = ui.awardpanel.gameObject;
                open.Confirm = confirm; open.Return = back;
                // The slide-in clip opens the text panels at its end (OpenInfopanel); the stage's text then types out in them.
                b.onClick.AddListener(() => ui.OnClickAdventureButton(index));
                // The listeners run in the order they were added: the panel's own click, opening
                // the text panels, and then the manager's choice of stage.
                b.onClick.AddListener(open.OpenInfopanel);
                b.onClick.AddListener(() => adventure.OnClickAdventureType(index));
            }

            // Wild creatures: the last three ordinary ones hit flyers too, the last two prefabs are the bosses.
            GameObject beast = Wild("AdventureBeast", 300, 20, false, "Attack");
            // Wild creatures take HP, damage, whether they hit flyers, and the attack method. The
            // beast has 300 HP and damage 20 and hits only ground units; the spitter has 200 and
            // 15 and hits flyers too.
            GameObject spitter = Wild("AdventureSpitter", 200, 15, true, "Attack");
            // The sword boss has 2000 HP and damage 80, and its attack clip starts
            // BossStartAttack.
            GameObject sword = Wild("AdventureBossSword", 2000, 80, true, "BossStartAttack");
            // The sword's blade is a trigger box of 0.08 by 0.04 by 0.08, set 0.04 in front of the
            // body and 0.02 up.
            GameObject weapon = Child(sword, "Weapon", typeof(BoxCollider), typeof(BossWeapon));
            weapon.GetComponent<BoxCollider>().isTrigger = true;
            weapon.GetComponent<BoxCollider>().size = new Vector3(0.08f, 0.04f, 0.08f);
            weapon.transform.localPosition = new Vector3(0, 0.02f, 0.04f);
            // The boss and its weapon point at each other.
            sword.GetComponent<NPC>().Weapon = weapon.GetComponent<BossWeapon>();
            weapon.GetComponent<BossWeapon>().Boss = sword.GetComponent<NPC>();
            // On the boss, the isRun flag's clip calls BossEndAttack.
            sword.GetComponent<Animator>().Events["isRun"] = "BossEndAttack";
            // The spear boss has 1500 HP and damage 60, and its attack clip calls TossWeapon.
            GameObject spear = Wild("AdventureBossSpear", 1500, 60, true, "TossWeapon");
            NPC thrower = spear.GetComponent<NPC>();
            // The spear is reloaded at (0.02, 0.04, 0) on the boss.
            thrower.ReloadPos = Child(spear, "ReloadPos").transform;
            thrower.ReloadPos.localPosition = new Vector3(0.02f, 0.04f, 0);
            // The thrown spear is a trigger sphere of radius 0.01 with BiaoQiang, moving at speed
            // 0.5.
            thrower.WeaponPrefab = Prefab("AdventureBiaoQiang", typeof(SphereCollider), typeof(BiaoQiang));
            thrower.WeaponPrefab.GetComponent<SphereCollider>().isTrigger = true;
            thrower.WeaponPrefab.GetComponent<SphereCollider>().radius = 0.01f;
            thrower.WeaponPrefab.GetComponent<BiaoQiang>().Speed = 0.5f;
            // The spear prefab has a hidden DuYe child.
            Hidden(thrower.WeaponPrefab, "DuYe");
            foreach (GameObject boss in new[] { sword, spear }) boss.GetComponent<NPC>().isBoss = true;

            // A dragon: an enemy flyer whose attack clip breathes the fire ball (TuHuo) while its ArmyAttack deals the damage.
            GameObject dragon = Unit("AdventureDragon", "GuiWu", typeof(ArmyStatus), typeof(ShiLong));
            // Unit gives the dragon a capsule, a hit point, a UI and a model. This adds the parts
            // a flying enemy needs.
            dragon.AddComponent<Rigidbody>();
            dragon.AddComponent<Animator>().Events["isAttack"] = "TuHuo";
            dragon.AddComponent<AnimController>();
            dragon.AddComponent<ArmyMoveByTransform>();
            // FenSan is a hidden sphere of radius 0.02, the same as the armies have.
            Hidden(dragon, "FenSan", typeof(SphereCollider)).GetComponent<SphereCollider>().radius = 0.02f;
            // The breath trigger matches the home dragons' attack capsule: radius 0.3, height 1.
            GameObject breath = Child(dragon, "UnitAttack", typeof(CapsuleCollider), typeof(ArmyAttack), typeof(HuoQiuFire));
            breath.GetComponent<CapsuleCollider>().isTrigger = true;
            breath.GetComponent<CapsuleCollider>().radius = 0.3f;
            breath.GetComponent<CapsuleCollider>().height = 1;
            breath.layer = 2;
            // AttackTypeEnum.None gives no area damage and the Effect pool. This dragon can hit
            // both ground and air.
            Weapon(dragon, AttackTypeEnum.None, true, true);
            // The dragon belongs to BBB and flies.
            ArmyStatus fly = dragon.GetComponent<ArmyStatus>();
            fly.isCanFly = true;
            fly.playerName = "BBB";
            // The dragon has 200 HP, which overrides Unit's 100.
            fly.maxHp = fly.currentHp = 200;
            // Damage 20 every 2 within 0.3; the reward is 20 coin and 4 EXP.
            fly.damage = 20; fly.attackInterval = 2; fly.damageRange = 0.3f; fly.coin = 20; fly.exp = 4;
            ShiLong shiLong = dragon.GetComponent<ShiLong>();
            shiLong.rotationToTarget = Child(dragon, "RotationToTarget");
            shiLong.MuBiaoDian = Child(dragon, "MuBiaoDian").transform;
            HuoQiuFire fire = breath.GetComponent<HuoQiuFire>();
            fire.obj_yuanshi = Child(dragon, "Mouth").transform;
            // The dragon and its fire share one hidden fire ball.
            fire.huoqiu = shiLong.HuoQiu = Hidden(dragon, "HuoQiu", typeof(ParticleSystem));

            // The centres: the plant or refinery at 0, guards 1 to 6, the missile turret at 7.
            string[] guards = { "SpaceArmy", "MachineGunRobot", "WarRobot", "WarTank", "DoubleBarreledTank", "MissileTank", "FangKongTa" };
            // Builds eight prefabs: the given building at index 0, then the seven guards. The last
            // of these, FangKongTa, lands at index 7.
            GameObject[] Centre(string building) { return new[] { building }.Concat(guards).Select(n => Resources.Load<GameObject>(n)).ToArray(); }

            // Wild Island has entry cost 200, no time limit and no buildings. Its list holds the
            // spitter three times, and ends with the two bosses.
            Stage("WildIsland", AdventureType.WildEnemy, 200, 0, new[] { beast, spitter, spitter, spitter, sword, spear }, 0, "wild creatures",
                "Wild Island: wild creatures come in waves, led by one boss (two away from your main base). Kill them all.",
                "荒野岛：野兽成群来袭，由一个首领带领（不在主基地时两个）。消灭所有敌人。");
            // Dragon Island has entry cost 300 and only the dragon.
            Stage("DragonIsland", AdventureType.DragonIsland, 300, 0, new[] { dragon }, 0, "dragons",
                "Dragon Island: dragons guard the sky. Only units that can hit flyers can beat them.",
                "巨龙岛：巨龙守卫天空，只有能攻击空中单位的部队才能战胜它们。");
            // The two centres have entry cost 400, a 60 time limit and a building factor of 1.
            Stage("PowerCenter", AdventureType.PowerCenter, 400, 60, Centre("DianChang"), 1, "guards",
                "Power Centre: a power plant held by missile turrets and guards. Destroy them before the time runs out.",
                "能源中心：导弹塔和守卫把守着发电厂，在时间结束前摧毁它们。");
            Stage("ResourceCenter", AdventureType.ResourceCenter, 400, 60, Centre("HuaGongChang"), 1, "guards",
                "Resource Centre: a refinery held by missile turrets and guards. Destroy them before the time runs out.",
                "资源中心：导弹塔和守卫把守着化工厂，在时间结束前摧毁它们。");

            // One stage: its entry cost in coin, time limit (0: none), NPC prefabs, and per difficulty the enemy and building counts.
            void Stage(string name, AdventureType type, int cost, float time, GameObject[] npcs, int buildings, string enemies, string info, string info_ch)
            {
                // Each stage is a child of the adventure manager, in the same order as the stage
                // buttons.
                Adventure stage = Child(adventure.gameObject, name, typeof(Adventure)).GetComponent<Adventure>();
                stage.adType = type;
                // Only coin is set in the entry cost.
                stage.EntryCost = new Cost { coin = cost };
                stage.TimeLimit = time;
                stage.NPCPrefabs = npcs;
                string[] levels_ch = { "简单", "普通", "困难" };
                // The counts per difficulty i are: enemies from i + 1 to 2i + 1, buildings from
                // b(2i + 1) to b(2i + 1) + i. With b = 1: Easy 1 to 1, Normal 3 to 4, Hard 5 to 7.
                // With b = 0 the buildings run from 0 up to i.
                AdventureInfo[] infos = new AdventureInfo[3];
                for (int i = 0; i < 3; i++)
                {
                    // The cast assumes AdventureDifficulty has 0, 1 and 2 as Easy, Normal and
                    // Hard.
                    infos[i] = new AdventureInfo { ad_difficulty = (AdventureDifficulty)i, minCount_Enemy = i + 1, maxCount_Enemy = 2 * i + 1,
                        minCount_Building = buildings * (2 * i + 1), maxCount_Building = buildings * (2 * i + 1) + i, InfoDescribe = info, InfoDescribe_ch = info_ch };
                    // For example, Wild Island's Hard entry reads "Hard: 3 to 5 wild creatures.
                    // Award: ...".
                    infos[i].AwardDescribe = levels[i] + ": " + infos[i].minCount_Enemy + " to " + infos[i].maxCount_Enemy + " " + enemies + ". Award: the coin won, 100 EXP (500 away from your main base).";
                    // The Chinese line uses its own difficulty words and a fixed word for enemies,
                    // not the enemies argument.
                    infos[i].AwardDescribe_ch = levels_ch[i] + "：" + infos[i].minCount_Enemy + " 至 " + infos[i].maxCount_Enemy + " 个敌人。奖励：所得金币，100 经验（不在主基地时 500）。";
                }
                // infos index 0, 1 and 2 go to Easy, Normal and Hard.
                stage.Easy_ad_info = infos[0]; stage.Normal_ad_info = infos[1]; stage.Hard_ad_info = infos[2];
            }
        }

        /// <summary>
        /// A wild creature of the adventure stages: NPC with its agent, animator and sounds, a body
        /// and an attack range; its attack clips send the attack event named, its death clip AnimEndDestroy.
        /// </summary>
        static GameObject Wild(string name, float hp, float damage, bool sky, string attack)
        {
            // The NPC and ArmyStatus components are on the same object, and both receive the HP.
            GameObject g = Prefab(name, typeof(ArmyStatus), typeof(Rigidbody), typeof(CapsuleCollider), typeof(NavMeshAgent), typeof(Animator),
                typeof(AnimController), typeof(AudioSource), typeof(AudioController), typeof(NPC));
            // Tagged GuiWu like the home creatures.
            g.tag = "GuiWu";
            g.GetComponent<CapsuleCollider>().radius = 0.02f;
            g.GetComponent<CapsuleCollider>().height = 0.06f;
            // Unlike the home monsters, the agent here is left enabled, with speed 0.1 and radius
            // 0.01.
            g.GetComponent<NavMeshAgent>().speed = 0.1f;
            g.GetComponent<NavMeshAgent>().radius = 0.01f;
            ArmyStatus s = g.GetComponent<ArmyStatus>();
            // Owned by BBB, with a reward of 10 coin.
            s.playerName = "BBB";
            s.maxHp = s.currentHp = hp;
            s.coin = 10;
            // Every wild creature attacks ground units; the sky argument decides whether it also
            // hits flyers.
            s.isThisUnitCanAttack = true;
            s.isCanAttackUnitOnTheGround = true;
            s.isCanAttackUnitInTheSky = sky;
            // The hit point is 0.02 up with Top and Centre children, as Unit builds it.
            s.hitPoint = Child(g, "HitPoint", typeof(HitPoint)).GetComponent<HitPoint>();
            s.hitPoint.transform.localPosition = new Vector3(0, 0.02f, 0);
            Child(s.hitPoint.gameObject, "Top"); Child(s.hitPoint.gameObject, "Centre");
            NPC npc = g.GetComponent<NPC>();
            // The NPC receives the same HP and sky flag as the status, plus the damage.
            npc.MAXhp = npc.curHP = hp;
            npc.mydamage = damage;
            npc.CanAttackUnitInSky = sky;
            AudioController sound = g.GetComponent<AudioController>();
            sound.AudioPlay = g.GetComponent<AudioSource>();
            // Five AudioClip objects with no content.
            sound.clip = Enumerable.Range(0, 5).Select(i => new AudioClip()).ToArray();
            Animator anim = g.GetComponent<Animator>();
            // Both attack flags call the same method.
            anim.Events["isAttack"] = anim.Events["isAttack2"] = attack;
            anim.Events["isDeath"] = "AnimEndDestroy";
            // The attack range is a trigger sphere of radius 0.06.
            SphereCollider range = Child(g, "AttackRange", typeof(SphereCollider)).GetComponent<SphereCollider>();
            range.isTrigger = true;
            range.radius = 0.06f;
            return g;
        }

        /// <summary>
        /// Training: the army panels' unit lists and buttons with the dialog that picks how many, the
        /// producers on the three army buildings, the armoury's defence buttons and costs, and what a
        /// unit needs to open its panel (Level Up) when held.
        /// </summary>
        static void BuildTrain(GameObject canvas, GameObject managers, UISetPosition panels)
        {
            // One hidden dialog serves all three army panels: content text, Yes and No, a cost
            // image with a Number label, and a slider.
            GameObject dialog = Hidden(canvas, "CreateArmyDialog", typeof(RectTransform), typeof(CreateArmyDialog));
            CreateArmyDialog create = dialog.GetComponent<CreateArmyDialog>();
            create.content = Label(dialog, "Content");
            create.Yes_Btn = Btn(dialog, "Yes"); create.No_Btn = Btn(dialog, "No");
            create.img = Child(dialog, "Cost", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            create.slider = Child(dialog, "Slider", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
            // wholeNumbers makes the slider give whole unit counts.
            create.slider.wholeNumbers = true;
            create.number_txt = Label(create.img.gameObject, "Number");

            // The three army panels are taken from the panels BuildBase listed.
            UIBingYingPanel bingYing = UIPanel<UIBingYingPanel>(panels);
            UIZhuangJiaCheJianPanel tanks = UIPanel<UIZhuangJiaCheJianPanel>(panels);
            UIZhanJiChangPanel starport = UIPanel<UIZhanJiChangPanel>(panels);
            bingYing.CreateArmydialog = tanks.CreateArmydialog = starport.CreateArmydialog = create;
            // The list lengths, 3, 4 and 3, must not exceed the Army buttons that BuildBase's
            // UnitButtons made on each panel, since Trains finds "Army" + i.
            Trains(bingYing, bingYing.ArmyList, bingYing.OpenCreateArmyDialog, "SpaceArmy", "MachineGunRobot", "WarRobot");
            Trains(tanks, tanks.ArmyList, tanks.OpenCreateArmyDialog, "DoubleBarreledTank", "MagnetronTank", "WarTank", "MissileTank");
            Trains(starport, starport.ArmyList, starport.OpenCreateArmyDialog, "Bomber", "SpaceFighter", "LaserFighter");
            // The production scripts go on the building prefabs that BuildPrefabs made, which are
            // loaded here by name.
            Resources.Load<GameObject>("BingYing").AddComponent<BingYingCreateArmy>();
            Resources.Load<GameObject>("ZhuangJiaCheJian").AddComponent<ZhuangJiaCheJianCreateArmy>();
            Resources.Load<GameObject>("ZhanJiChang").AddComponent<ZhanJiChangCreateArmy>();

            // The armoury gets three buttons, one per army branch.
            UIBingGongChangPanel armoury = UIPanel<UIBingGongChangPanel>(panels);
            Btn(armoury.gameObject, "BuBing", armoury.OnBuBingButtonDown);
            Btn(armoury.gameObject, "ZhuangJiaChe", armoury.OnZhuangJiaCheButtonDown);
            Btn(armoury.gameObject, "KongJun", armoury.OnKongJunButtonDown);
            // All three branch defences cost 100 coin and 100 yuanLiao.
            BingGongChang science = Resources.Load<GameObject>("BingGongChang").GetComponent<BingGongChang>();
            science.BuBingDeffence = new Cost { coin = 100, yuanLiao = 100 };
            science.ZhuangJiaCheDeffence = new Cost { coin = 100, yuanLiao = 100 };
            science.KongJunDeffence = new Cost { coin = 100, yuanLiao = 100 };

            // An army panel's list of prefabs, each one's button opening the dialog with its index.
            void Trains(UIBasePanel panel, List<GameObject> list, UnityEngine.Events.UnityAction<string> open, params string[] names)
            {
                // Each unit name at index i is tied to the panel's "Army" + i button and to list
                // entry i.
                for (int i = 0; i < names.Length; i++)
                {
                    // The index is copied as text per iteration, so each button opens the dialog
                    // with its own index, "0", "1" and so on.
                    string index = i.ToString();
                    GameObject unit = Resources.Load<GameObject>(names[i]);
                    // The prefab is appended to the panel's list in button order.
                    list.Add(unit);
                    C<OnMouseDownOnUnit>(unit).AddBuildingParticleName = "AddBuildingParticle";
                    // Find returns null when the panel has fewer Army buttons than names, and the
                    // GetComponent call then throws.
                    panel.transform.Find("Army" + i).GetComponent<Button>().onClick.AddListener(() => open(index));
                }
            }
        }

        /// <summary>
        /// Returns the first listed panel whose object has a T. First throws
        /// InvalidOperationException when none does.
        /// </summary>
        static T UIPanel<T>(UISetPosition panels) where T : UIBasePanel { return (T)panels.UIPanels.Select(p => p.GetComponent<T>()).First(p => p != null); }

        /// <summary>An army panel's unit buttons: the first open, the second opening at level 10 (returned), the others at level 20.</summary>
        static List<Button> UnitButtons(UIBasePanel panel, int count, out List<Button> level20)
        {
            // The buttons are named Army0 to Army(count-1) on the panel.
            List<Button> buttons = Enumerable.Range(0, count).Select(i => Btn(panel.gameObject, "Army" + i)).ToList();
            // All but the first start disabled.
            buttons.Skip(1).ToList().ForEach(b => b.interactable = false);
            // For count 4 the level-20 list is Army2 and Army3; for count 3 it is Army2 alone.
            level20 = buttons.Skip(2).ToList();
            // The returned list is Army1 only, the button that opens at level 10.
            return buttons.GetRange(1, 1);
        }

        static void BuildPrefabs()
        {
            // The coin prefab has sound, particles and movement at speed 1.
            GameObject coin = Prefab("JinBi_particle", typeof(AudioSource), typeof(ParticleSystem), typeof(JinBiMove));
            coin.GetComponent<JinBiMove>().speed = 1;
            // The base building gets the coin prefab and a gain interval of 10.
            JiDi jiDi = Building("JiDi", typeof(JiDi), BuildingTypeEnum.JiDi).GetComponent<JiDi>();
            jiDi.JinBi = coin; jiDi.gaincoinInterval = 10;
            Building("DianChang", typeof(DianChang), BuildingTypeEnum.DianChang);
            Building("HuaGongChang", typeof(HuaGongChang), BuildingTypeEnum.HuaGongChang);
            // DiBao and FangKongTa are the only buildings made with attacks set; both get weapons
            // further down.
            Building("DiBao", typeof(DiBao), BuildingTypeEnum.DiBao, true);
            Building("BingYing", typeof(BingYing), BuildingTypeEnum.BingYing);
            Building("ZhuangJiaCheJian", typeof(ZhuangJiaCheJian), BuildingTypeEnum.ZhuangJiaCheJian);
            Building("FangKongTa", typeof(FangKongTa), BuildingTypeEnum.FangKongTa, true);
            Building("BingGongChang", typeof(BingGongChang), BuildingTypeEnum.BingGongChang);
            Building("ZhanJiChang", typeof(ZhanJiChang), BuildingTypeEnum.ZhanJiChang);
            Building("ParticleLab", typeof(ParticleLab), BuildingTypeEnum.ParticleLab);
            // The projectiles the fire pools of the same names hand out.
            Projectile("Bullet", typeof(Bullet));
            // The missile prefab is loaded back by name to set its turning speed.
            Projectile("DaoDan", typeof(DaoDan));
            Resources.Load<GameObject>("DaoDan").GetComponent<DaoDan>().smoothingSpeed = 10; // turns onto its target at this scene's scale
            // The bomber's bomb is named ZhaDan, matching the pool name Weapon gives BomberZhaDan
            // attacks.
            Projectile("ZhaDan", typeof(BomberZhaDan));
            // The last flag here marks sky targets. It is set for MachineGunRobot, MissileTank,
            // SpaceFighter and LaserFighter, so those four can hit flyers; every army can hit
            // ground units.
            Army("SpaceArmy", typeof(BuBing), DetailedArmyTypeEnum.SpaceArmy, AttackTypeEnum.ZiDan);
            Army("MachineGunRobot", typeof(BuBing), DetailedArmyTypeEnum.MachineGunRobot, AttackTypeEnum.ZiDan, true);
            Army("WarRobot", typeof(BuBing), DetailedArmyTypeEnum.WarRobot, AttackTypeEnum.PaoDan);
            Army("WarTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.WarTank, AttackTypeEnum.PaoDan);
            // The double-barreled tank starts with initHp 600.
            Army("DoubleBarreledTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.DoubleBarreledTank, AttackTypeEnum.PaoDan).GetComponent<ZhuangJiaChe>().initHp = 600;
            Army("MagnetronTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.MagnetronTank, AttackTypeEnum.DianJi);
            Army("MissileTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.MissileTank, AttackTypeEnum.DaoDan, true);
            GameObject laser = Army("LaserFighter", typeof(KongJun), DetailedArmyTypeEnum.LaserFighter, AttackTypeEnum.JiGuang, true);
            // The laser goes on a JiGuang child of the model, the object holding SetShader, and
            // reads the fighter's status.
            Child(laser.GetComponentInChildren<SetShader>(true).gameObject, "JiGuang", typeof(JiGuangFire)).GetComponent<JiGuangFire>().status = laser.GetComponent<UnitStatus>();
            Army("Bomber", typeof(KongJun), DetailedArmyTypeEnum.Bomber, AttackTypeEnum.BomberZhaDan);
            Army("SpaceFighter", typeof(KongJun), DetailedArmyTypeEnum.SpaceFighter, AttackTypeEnum.ZiDan, true);
            // Weapons are added after Building, since Weapon needs the UnitAttack child Building
            // made. DiBao fires shells at ground targets only.
            Weapon(Resources.Load<GameObject>("DiBao"), AttackTypeEnum.PaoDan, true, false);
            // FangKongTa fires missiles at sky targets only.
            Weapon(Resources.Load<GameObject>("FangKongTa"), AttackTypeEnum.DaoDan, false, true);
            // The UnitFire found here is the one Weapon just added.
            UnitFire antiAir = Resources.Load<GameObject>("FangKongTa").GetComponentInChildren<UnitFire>(true);
            antiAir.firePosition.localRotation = antiAir.offFirePosition.localRotation = Quaternion.Euler(-45, 0, 0); // launched upward, and faster than a dragon flies
            // Speed 0.6 against a dragon's 0.005.
            antiAir.daoDanSpeed = 0.6f;
            // The army the portal brings to another base area, as the player's (InitMainArmy names no player).
            ChuanSongMen portal = roots.First(r => r.name == "Managers").GetComponentInChildren<ChuanSongMen>(true);
            // The two arrays are matched by index. For example i = 1 puts MachineGunRobot in
            // jiJiaJiQiangPrefab, and i = 8 puts SpaceFighter in ziDanZhanDouJiPrefab, so a change
            // to one list must be mirrored in the other.
            string[] portalArmy = { "SpaceArmy", "MachineGunRobot", "WarRobot", "DoubleBarreledTank", "MagnetronTank", "WarTank", "MissileTank", "Bomber", "SpaceFighter", "LaserFighter" };
            // GetField returns null for a name ChuanSongMen lacks, and SetValue below then throws.
            FieldInfo[] portalFields = new[] { "SpaceArmyPrefab", "jiJiaJiQiangPrefab", "jiJiaPaoGuanPrefab", "DoubleBarreledTankPrefab", "MagnetronTankPrefab", "WarTankPrefab", "MissileTankPrefab", "BomberPrefab", "ziDanZhanDouJiPrefab", "jiGuangZhanDouJiPrefab" }.Select(f => typeof(ChuanSongMen).GetField(f)).ToArray();
            for (int i = 0; i < portalArmy.Length; i++)
            {
                GameObject army = Resources.Load<GameObject>(portalArmy[i]);
                // playerName is set on the loaded prefab's own status.
                army.GetComponent<UnitStatus>().playerName = "AA";
                portalFields[i].SetValue(portal, army);
            }
        }

        static void Projectile(string name, Type kind)
        {
            // Every projectile prefab is a trigger sphere of radius 0.005 with a rigidbody and its
            // script.
            GameObject g = Prefab(name, typeof(Rigidbody), typeof(SphereCollider), kind);
            g.GetComponent<SphereCollider>().isTrigger = true;
            g.GetComponent<SphereCollider>().radius = 0.005f;
            // The projectile prefabs are left inactive.
            g.SetActive(false);
        }

        /// <summary>
        /// The unit's weapon, on its UnitAttack child as the attack scripts look it up: UnitFire with
        /// its fire pool, a turret that RotateToTarget turns, the muzzle, and for bullets the flash
        /// that runs BulletFire while shown.
        /// </summary>
        static void Weapon(GameObject unit, AttackTypeEnum type, bool ground, bool sky)
        {
            // The unit's status must be a UnitStatus; ArmyStatus, BuildingStatus and MechStatus
            // are used this way.
            UnitStatus s = unit.GetComponent<UnitStatus>();
            s.attackType = type;
            s.isThisUnitCanAttack = true;
            s.isCanAttackUnitOnTheGround = ground;
            s.isCanAttackUnitInTheSky = sky;
            // Only shells (PaoDan) and electric attacks (DianJi) do area damage.
            s.isAoeDamage = type == AttackTypeEnum.PaoDan || type == AttackTypeEnum.DianJi;
            // The true argument also finds an inactive UnitAttack. Callers must add the attack
            // child first, or this throws.
            GameObject attack = unit.GetComponentInChildren<UnitAttack>(true).gameObject;
            GameObject turret = Child(attack, "Turret", typeof(RotateToTarget));
            // The turret sits 0.02 above the attack object and turns with smoothing 5.
            turret.GetComponent<RotateToTarget>().rotateSmooting = 5;
            turret.transform.localPosition = new Vector3(0, 0.02f, 0);
            // FirePoint and OffFirePoint are both children of the turret, so they turn with it.
            UnitFire fire = attack.AddComponent<UnitFire>();
            fire.firePosition = Child(turret, "FirePoint").transform;
            fire.offFirePosition = Child(turret, "OffFirePoint").transform;
            // Missiles fire from the DaoDan pool and bombs from ZhaDan; every other type fires
            // from Effect. These names end up in the pool-name walk, which is how those three
            // pools come to exist.
            fire.firePoolName = type == AttackTypeEnum.DaoDan ? "DaoDan" : type == AttackTypeEnum.BomberZhaDan ? "ZhaDan" : "Effect";
            // Only bullet weapons get a muzzle flash.
            if (type == AttackTypeEnum.ZiDan)
            {
                // The flash child starts hidden and hides itself 0.2 after showing. While it is
                // shown it runs the BulletFire added to the attack object, whose pool is Bullet.
                FireAnimationHide flash = Hidden(turret, "Fire", typeof(FireAnimationHide)).GetComponent<FireAnimationHide>();
                flash.delayTimeToHide = 0.2f;
                flash.bulletFire = attack.AddComponent<BulletFire>();
                flash.bulletFire.bulletPoolName = "Bullet";
                fire.fireAnimation = flash.gameObject;
            }
        }

        /// <summary>
        /// The mech: its prefab with weapons (the lab builds it for the player), the repair drones, the
        /// skill prefabs in the pools MechStatus names and the quantum bomb's pool; the weapon manager's
        /// values; the lab panel's buttons, the mech panel's skill slots (cooldown fill, lock with its buy
        /// button) and the skill button that shows the quantum bomb.
        /// </summary>
        static void BuildMech(GameObject managers, GameObject gameUI, PoolManager pools)
        {
            // The mech is built through Unit and tagged Mech. MechCreateAndLevelUp, with a
            // population cost of 50, goes on the prefab itself.
            GameObject mech = Unit("MechWarrior", "Mech", typeof(MechStatus), typeof(MechCreateAndLevelUp));
            MechStatus ms = mech.GetComponent<MechStatus>();
            ms.playerName = "AA";
            ms.attackType = AttackTypeEnum.ZiDan;
            // The mech fires bullets and can hit both ground and sky.
            ms.isThisUnitCanAttack = ms.isCanAttackUnitOnTheGround = ms.isCanAttackUnitInTheSky = true;
            mech.GetComponent<MechCreateAndLevelUp>().renKouCost = 50;
            mech.AddComponent<Rigidbody>();
            mech.AddComponent<Animator>();
            mech.AddComponent<AnimController>();
            // The mech walks by a NavMeshAgent with speed 0.1 and radius 0.01, moved by MechMove.
            NavMeshAgent agent = mech.AddComponent<NavMeshAgent>();
            agent.speed = 0.1f;
            agent.radius = 0.01f;
            mech.AddComponent<MechMove>();
            // The attack object carries both MechAttack and the UnitFire the weapons share.
            GameObject attack = Child(mech, "UnitAttack", typeof(CapsuleCollider), typeof(MechAttack), typeof(UnitFire));
            attack.GetComponent<CapsuleCollider>().isTrigger = true;
            // The trigger's radius and the status's damageRange are both 0.3, assigned in one
            // statement.
            ms.damageRange = attack.GetComponent<CapsuleCollider>().radius = 0.3f;
            attack.layer = 2;
            GameObject turret = Child(attack, "Turret", typeof(RotateToTarget));
            turret.GetComponent<RotateToTarget>().rotateSmooting = 5;
            // The mech's turret sits at 0.03, a little above the armies' 0.02.
            turret.transform.localPosition = new Vector3(0, 0.03f, 0);
            UnitFire fire = attack.GetComponent<UnitFire>();
            fire.firePosition = Child(turret, "FirePoint").transform;
            fire.firePoolName = "Effect";
            // The fire animation is a plain hidden child here, not the bullet flash that Weapon
            // builds.
            fire.fireAnimation = Hidden(turret, "Fire");
            MechWeapon gun = Child(turret, "MachineGun", typeof(MechWeapon)).GetComponent<MechWeapon>();
            gun.weaponType = MechWeaponType.MachineGun;
            // Only the machine gun starts active; the laser is switched to through SwitchWeapon.
            gun.isActive = true;
            MechWeapon laser = Child(turret, "Laser", typeof(MechWeapon)).GetComponent<MechWeapon>();
            laser.weaponType = MechWeaponType.Laser;
            // Both weapons share one UnitFire.
            gun.unitFire = laser.unitFire = fire;
            // The laser's beam reads the mech's status.
            Child(laser.gameObject, "JiGuang", typeof(JiGuangFire)).GetComponent<JiGuangFire>().status = ms;
            MechAttack ma = attack.GetComponent<MechAttack>();
            // The weapon order is 0 machine gun, 1 laser.
            ma.Weapons = new[] { gun, laser };
            ma.LaunchMissilePos = Child(turret, "MissilePos").transform;
            // Two children, both named LaunchMissilePos, mirrored at x = -0.01 and x = 0.01, 0.05
            // up.
            ms.LaunchMissilePos = new[] { -1, 1 }.Select(x => { Transform t = Child(mech, "LaunchMissilePos", typeof(RectTransform)).transform; t.localPosition = new Vector3(0.01f * x, 0.05f, 0); return t; }).ToArray();
            // The two tail fires start hidden.
            ms.TailFirePos = new[] { Hidden(mech, "TailFire0").transform, Hidden(mech, "TailFire1").transform };
            ms.RepairMechCreatePos = Child(mech, "RepairMechCreatePos").transform;
            // MechUIExp is added to the UnitUI that Unit built, with an EXP slider beside its HP
            // slider.
            MechUIExp exp = mech.GetComponentInChildren<UnitUI>(true).gameObject.AddComponent<MechUIExp>();
            exp.Mech = ms;
            exp.expSlider = Child(exp.gameObject, "EXP", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();

            // The repair drone: a flying own unit whose trigger reaches the units below it.
            GameObject drone = Unit("RepairMech", "Army", typeof(ArmyStatus), typeof(Rigidbody));
            // The drone flies and acts every 1.
            drone.AddComponent<Animator>();
            drone.AddComponent<AnimController>();
            drone.GetComponent<ArmyStatus>().isCanFly = true;
            drone.GetComponent<ArmyStatus>().attackInterval = 1;
            // The heal trigger is a thin, tall capsule, radius 0.03 and height 0.3, on layer 2.
            GameObject heal = Child(drone, "Heal", typeof(CapsuleCollider), typeof(RepairMech));
            heal.GetComponent<CapsuleCollider>().isTrigger = true;
            heal.GetComponent<CapsuleCollider>().radius = 0.03f;
            heal.GetComponent<CapsuleCollider>().height = 0.3f;
            heal.layer = 2;
            ms.RepairMechPrefab = drone;

            // The skills' prefabs in their pools; the shield stops what is tagged Bullet.
            Resources.Load<GameObject>("Bullet").tag = Resources.Load<GameObject>("DaoDan").tag = "Bullet";
            // The fixed MechDaoDanPool now copies the missile prefab instead of the shared effect.
            pools.transform.Find("MechDaoDanPool").GetComponent<ParticlePool>().fireSmokePrefab = Resources.Load<GameObject>("DaoDan");
            // The shield has a trigger radius of 0.3. The two waves get no collider.
            Skill("ParticleShield", HTWeaponType.ParticleShield, 0.3f);
            Skill("MagnetronWave", HTWeaponType.MagnetronWave);
            Skill("ShockWave", HTWeaponType.ShockWave);
            // The ball has a trigger radius of 0.01, and its sCol is that same sphere. The net
            // starts hidden.
            MagnetronBall ball = Skill("MagnetronBall", HTWeaponType.MagnetronBall, 0.01f).GetComponent<MagnetronBall>();
            ball.sCol = ball.GetComponent<SphereCollider>();
            ball.Ball = Child(ball.gameObject, "Ball").transform;
            ball.Net = Hidden(ball.gameObject, "Net").transform;
            // The bomb has a trigger radius of 0.15. It has no fixed pool, so its own is made
            // here.
            GameObject bomb = Skill("QuantumExplosiveBomb", HTWeaponType.BombsLaunchedFromTheAir, 0.15f);
            Child(pools.gameObject, "QuantumExplosiveBombPool", typeof(ParticlePool)).GetComponent<ParticlePool>().fireSmokePrefab = bomb;

            // Searches inactive objects too.
            HighTechWeaponManager htw = managers.GetComponentInChildren<HighTechWeaponManager>(true);
            htw.MechPrefab = mech;
            // One data entry per HTWeaponType value, in enum order. The six Update calls below
            // assume at least six values.
            htw.HTWeapon_Data = Enum.GetValues(typeof(HTWeaponType)).Cast<HTWeaponType>().Select(t => new HTWeaponData { weaponType = t }).ToArray();
            // Level 1's values of OnLevelUpSetHTWData; the shield's are its defence bonus, duration and endurance.
            htw.HTWeapon_Data[0].Update(200, 5, 100);
            // Entries 0 to 2 share one set of values. Entries 3 and 5 share another; entry 4 has
            // its own.
            htw.HTWeapon_Data[1].Update(200, 5, 100);
            htw.HTWeapon_Data[2].Update(200, 5, 100);
            htw.HTWeapon_Data[3].Update(250, 5, 0.3f);
            htw.HTWeapon_Data[4].Update(300, 3, 0.6f);
            htw.HTWeapon_Data[5].Update(250, 5, 0.3f);
            // The bomb and the shield start at level 1.
            htw.QuantumExplosiveBombLevel = htw.ParticleShieldLevel = 1;
            // At level 1 the bomb does 1000 damage for 2 within 0.15, the same radius as its
            // trigger.
            htw.QuantumExplosiveBombDamage = 1000;
            htw.QuantumExplosiveBombDuration = 2;
            htw.QuantumExplosiveBombDamageRange = 0.15f;
            // The next bomb level costs 500 coin, 500 yuanLiao, 500 dianLi and 5 shuiJing.
            htw.QEB_costofNextLevel = new Cost { coin = 500, yuanLiao = 500, dianLi = 500, shuiJing = 5 };

            // The lab's panel.
            UISetPosition panels = gameUI.transform.Find("BuildingPanels").GetComponent<UISetPosition>();
            // The lab and mech panels come from the list BuildBase made.
            UIParticleLabPanel lab = UIPanel<UIParticleLabPanel>(panels);
            // The mech's defence upgrade costs 500 coin, 500 yuanLiao and 1 shuiJing.
            lab.DeffenceCost = new Cost { coin = 500, yuanLiao = 500, shuiJing = 1 };
            Btn(lab.gameObject, "CreateMech", lab.OnCreateMech);
            Btn(lab.gameObject, "AddMechDeffence", lab.OnAddMechDeffence);
            Btn(lab.gameObject, "UpgradeBomb", lab.OnUpgradeBombButtonDown);

            // The mech's panel: eight skill slots in unlock order (slot 2 rises, slot 6 lands, usable
            // while flying), each with its cooldown fill and its lock; then the weapon switch.
            UIMechPanel skills = UIPanel<UIMechPanel>(panels);
            // The manager keeps the mech panel's transform, whose children are the slots in index
            // order.
            htw.panel = skills.transform;
            // Cooldowns, current cooldowns and unlock levels are all indexed by slot. For example
            // slot 2, Fly, has cooldown 10 and unlocks at 9, and slot 6, Land, has cooldown 2 and
            // unlocks at 32.
            htw.CD = new float[] { 20, 20, 10, 20, 20, 20, 2, 30 };
            // Eight current cooldowns, all starting at 0.
            htw.CDnow = new float[8];
            skills.unlockLevel = new[] { 26, 19, 9, 39, 4, 13, 32, 46 };
            // The slots are added in index order 0 to 7. Weapon slots pass no text; tool slots
            // pass an English and a Chinese description.
            Slot("ParticleShield", htw.SetShield_Mech, HTWeaponType.ParticleShield, null, null);
            Slot("MagnetronWave", htw.SetMegnetronWave_Mech, HTWeaponType.MagnetronWave, null, null);
            // The \\n in these literals is a backslash followed by n, not a line break, and the
            // text fields receive it as written.
            Slot("Fly", htw.SwitchFly_Mech, HTWeaponType.BombsLaunchedFromTheAir, "Fly\\nRise and hover for 10 s, out of reach of ground weapons", "飞行\\n起飞并悬停10秒");
            Slot("Missile", htw.SetLaunchMissile_Mech, HTWeaponType.MissileLaunch, "Missiles\\nThree volleys of missiles at the enemies in range", "导弹\\n向范围内的敌人发射三轮导弹");
            Slot("ShockWave", htw.SetShockWave_Mech, HTWeaponType.ShockWave, null, null);
            Slot("MagnetronBall", htw.SetMagnetronBall_Mech, HTWeaponType.MagnetronBall, null, null);
            // Land is disabled at the start. Like Fly, it runs SwitchFly_Mech.
            Slot("Land", htw.SwitchFly_Mech, HTWeaponType.BombsLaunchedFromTheAir, "Land\\nLand the flying mech", "降落\\n机甲降落").interactable = false;
            Slot("RepairMech", htw.RepairMech_Mech, HTWeaponType.BombsLaunchedFromTheAir, "Repair drones\\nUp to 5 drones that heal your damaged units", "维修无人机\\n最多5架，为受伤的友方单位回血");
            // SwitchWeapon is added after the eight slots, so it becomes child 8 and is not a
            // slot.
            Btn(skills.gameObject, "SwitchWeapon", htw.SwitchMainWeapon_Mech);

            // The skill button opens the quantum bomb's button.
            Button skillBtn = C<Button>(C<Image>(htw.SkillBtn.gameObject).gameObject);
            // The skill button itself is the one BuildProgress created.
            skillBtn.onClick.AddListener(htw.OnClickSkillBtn);
            // GetChild(0) is the hidden Skills child that BuildProgress added, and it holds the
            // quantum bomb's button.
            Btn(htw.SkillBtn.GetChild(0).gameObject, "QuantumBomb", htw.SetBomb);
            // The loop below finishes the pool-name walk with ToList before adding any child. That
            // walk names the new prefabs' empty pool fields, and each new pool copies the Effect
            // prefab loaded by name.
            mech.GetComponent<OnMouseDownOnUnit>().AddBuildingParticleName = drone.GetComponent<OnMouseDownOnUnit>().AddBuildingParticleName = "AddBuildingParticle";
            // The pool names these prefabs leave empty, named as PoolNames names them.
            foreach (string name in PoolNames().Distinct().Where(n => pools.transform.Find(n) == null).ToList())
                Child(pools.gameObject, name, typeof(ParticlePool)).GetComponent<ParticlePool>().fireSmokePrefab = Resources.Load<GameObject>("Effect");

            // A skill's prefab in the pool of its name; a trigger of the radius if given.
            GameObject Skill(string name, HTWeaponType type, float radius = 0)
            {
                // Skill prefabs start with no components; the collider and the script are added
                // below.
                GameObject g = Prefab(name);
                // A radius of 0 means no trigger and no rigidbody.
                if (radius > 0)
                {
                    SphereCollider col = g.AddComponent<SphereCollider>();
                    col.isTrigger = true;
                    col.radius = radius;
                    // A kinematic rigidbody, so the trigger is reported while scripts move it.
                    g.AddComponent<Rigidbody>().isKinematic = true;
                }
                // The script type is the prefab name looked up in Assembly-CSharp, so "ShockWave"
                // needs a ShockWave class. That class must be a HighTechWeapon for the weaponType
                // assignment.
                g.AddComponent(Type.GetType(name + ", Assembly-CSharp")).GetComponent<HighTechWeapon>().weaponType = type;
                // Pools named after the skill plus "Pool" exist for the shield, both waves and the
                // ball. The bomb's pool does not exist yet, so it is set by hand above.
                Transform pool = pools.transform.Find(name + "Pool");
                if (pool != null) pool.GetComponent<ParticlePool>().fireSmokePrefab = g;
                return g;
            }

            // A skill slot: the handler and the cooldown, the description shown when pressed (tools
            // give theirs), the fill and the lock with its buy button.
            Button Slot(string name, UnityEngine.Events.UnityAction use, HTWeaponType type, string en, string ch)
            {
                // The slot index is the number of children the panel has before this slot is
                // added. It starts at 0 because BuildBase gives the mech panel no buttons.
                int index = skills.transform.childCount;
                Button b = Btn(skills.gameObject, name, use);
                // The cooldown start is added after the skill's own handler.
                b.onClick.AddListener(() => htw.StartRunCD(index));
                UIHTWShowInfo info = b.gameObject.AddComponent<UIHTWShowInfo>();
                // Slots given no description count as weapons.
                info.isWeapon = en == null;
                info.weaponType = type;
                info.ToolInfo_en = en ?? "";
                info.ToolInfo_ch = ch ?? "";
                // Every locked slot costs 1000 coin and 10 shuiJing to buy.
                info.cost2Buy = new Cost { coin = 1000, shuiJing = 10 };
                // The cooldown fill starts empty.
                Child(b.gameObject, "CD", typeof(RectTransform), typeof(Image)).GetComponent<Image>().fillAmount = 0;
                GameObject lockImage = Child(b.gameObject, "Lock", typeof(RectTransform), typeof(Image));
                // The buy button sits on the lock and passes the slot index.
                Btn(lockImage, "Buy", () => skills.BuySkill(index));
                return b;
            }
        }

        /// <summary>
        /// Commanding and fighting: the army HUD buttons, taps on the ground, the side containers the
        /// auto attack reads, the area-damage prefab and the projectile pools.
        /// </summary>
        static void BuildCombat(GameObject managers, GameObject gameUI, GameObject parentOfAll, PoolManager pools)
        {
            // The area-damage prefab is a kinematic trigger sphere of radius 0.05.
            GameManager gm = managers.GetComponentInChildren<GameManager>(true);
            gm.AOEDamage = Prefab("AOEDamage", typeof(Rigidbody), typeof(SphereCollider), typeof(AOEDamage));
            gm.AOEDamage.GetComponent<Rigidbody>().isKinematic = true;
            gm.AOEDamage.GetComponent<SphereCollider>().isTrigger = true;
            gm.AOEDamage.GetComponent<SphereCollider>().radius = 0.05f;
            // Find returns null if no pool of that name was made, and the GetComponent call then
            // throws.
            foreach (string name in new[] { "Bullet", "DaoDan", "ZhaDan" })
                pools.transform.Find(name).GetComponent<ParticlePool>().fireSmokePrefab = Resources.Load<GameObject>(name);

            // WinOrLose and the portal share the one Enemy container under ParentOfAll.
            WinOrLose wol = managers.GetComponentInChildren<WinOrLose>(true);
            wol.enemy = Child(parentOfAll, "Enemy").transform;
            managers.GetComponentInChildren<ChuanSongMen>(true).enemy = wol.enemy;

            UIManager ui = managers.GetComponentInChildren<UIManager>(true);
            // isRadio is set before the army buttons are wired.
            ui.isRadio = true;
            // BuildPvp finds this container by the name "Army" as the match's UIPanle.
            GameObject army = Child(gameUI, "Army", typeof(RectTransform));
            Button all = Btn(army, "All");
            Label(all.gameObject, "Text", "ALL");
            // The All button passes itself to its handler.
            all.onClick.AddListener(() => ui.OnAlllArmySelectButtonDown(all));
            Btn(army, "ClickAll", ui.OnAllArmyClickButtonDown);
            Btn(army, "Cancel", ui.OnAllArmyCancelButtonDown);
            Btn(army, "Box", ui.SingleChooseButton);
            Btn(army, "Multi", ui.DoubleChooseButton);
            Btn(army, "WeAttack", ui.OnWeAttackButtonDown);
            Btn(army, "EnemyAttack", ui.OnEnemyAutoAttackButtonDown);
            Btn(army, "BothAttack", ui.OnBothAttackButtonDown);
            Btn(army, "HpBar", ui.OnShowOrHideHpAndLevelButtonDown);
            Button splat = Btn(army, "Splat");
            // SplatTool is added to the Splat button itself, and its Splat method becomes the
            // click handler.
            splat.onClick.AddListener(splat.gameObject.AddComponent<SplatTool>().Splat);
        }

        /// <summary>
        /// Every unit, building, mech and drone starts here. The status and kind components come
        /// first, then the common collider, hit point, UI and model.
        /// </summary>
        static GameObject Unit(string name, string tag, Type status, Type kind)
        {
            // The capsule is set to radius 0.02 and height 0.06 below.
            GameObject g = Prefab(name, status, kind, typeof(CapsuleCollider), typeof(OnMouseDownOnUnit));
            g.tag = tag;
            g.GetComponent<CapsuleCollider>().radius = 0.02f;
            g.GetComponent<CapsuleCollider>().height = 0.06f;
            UnitStatus s = g.GetComponent<UnitStatus>();
            // HP starts at 100. Building, the adventure dragon and others override it.
            s.maxHp = s.currentHp = 100;
            // The hit point sits 0.02 up with Top and Centre children.
            GameObject hit = Child(g, "HitPoint", typeof(HitPoint));
            s.hitPoint = hit.GetComponent<HitPoint>();
            hit.transform.localPosition = new Vector3(0, 0.02f, 0);
            Child(hit, "Top"); Child(hit, "Centre");
            // The unit's UI has an HP slider and a Level label; MechUIExp later adds to it.
            UnitUI ui = Child(g, "UnitUI", typeof(RectTransform), typeof(UnitUI)).GetComponent<UnitUI>();
            ui.hpSlider = Child(ui.gameObject, "HP", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
            ui.levelText = Label(ui.gameObject, "Level");
            // Model holds SetShader with a Shadow renderer and a hidden TempBuilding renderer.
            // Army finds this object by SetShader to hang the laser on it.
            SetShader shader = Child(g, "Model", typeof(MeshRenderer), typeof(SetShader)).GetComponent<SetShader>();
            shader.yinYing = Child(shader.gameObject, "Shadow", typeof(MeshRenderer));
            shader.TempBuilding = Hidden(shader.gameObject, "TempBuilding", typeof(MeshRenderer));
            return g;
        }

        /// <summary>
        /// PvP through the portal: the difficulty screen the match button opens, the opponent
        /// buttons and Confirm, random match, the portal's objects, the retreat button, the win,
        /// lose and detail panels, and the defender's production (AIAutoCreate over the loaded base).
        /// </summary>
        static void BuildPvp(GameObject managers, GameObject gameUI, GameObject parentOfAll, MatchPlayerManage match, ChangeLanguage lang, GameObject cam)
        {
            // The panel BuildSocket made is reused.
            GameObject fight = match.fightStartPanel;
            // A second hidden difficulty group, wired to the same five handlers as BuildSocket's.
            match.difficulty = Hidden(fight, "MatchDifficulty", typeof(RectTransform));
            // The five arrays are matched by index. For example i = 0 makes VeryEasy, calls
            // OnMatchVeryEasyButtonClick, reads "Very Easy" and sets
            // FightStartPanel_DiffVEbtn_text.
            string[] levels = { "VeryEasy", "Easy", "Normal", "Hard", "VeryHard" };
            UnityEngine.Events.UnityAction[] pick = { match.OnMatchVeryEasyButtonClick, match.OnMatchEasyButtonClick, match.OnMatchNormalButtonClick, match.OnMatchHardButtonClick, match.OnMatchVeryHardButtonClick };
            string[] labels = { "Very Easy", "Easy", "Normal", "Hard", "Very Hard" };
            string[] langFields = { "DiffVEbtn", "DiffEbtn", "DiffNorbtn", "DiffHardbtn", "DiffVHbtn" };
            for (int i = 0; i < levels.Length; i++)
                typeof(ChangeLanguage).GetField("FightStartPanel_" + langFields[i] + "_text").SetValue(lang, Label(Btn(match.difficulty, levels[i], pick[i]).gameObject, "Text", labels[i]));
            // Random is the match's PlayerFight object.
            match.PlayerFight = Btn(fight, "Random", match.OnPlayerButtonClick).gameObject;
            lang.PlayerFightBtn_text = Label(match.PlayerFight, "Text", "Random");
            // ChooseDifficulty returns through OnMatchButtonClick, as the Back button does.
            lang.HardChooseBtn_text = Label(Btn(fight, "ChooseDifficulty", match.OnMatchButtonClick).gameObject, "Text", "Difficulty");
            // The mask starts hidden.
            match.Mask = Hidden(gameUI, "Mask", typeof(RectTransform), typeof(Image)).GetComponent<Image>();

            // The opponents MatchPK lists (each button's first child is its name), and Confirm.
            UnitInfo info = managers.GetComponentInChildren<UnitInfo>(true);
            // Ten Player buttons are added to ChoosePlayers, each with PlayerButton. Their labels
            // go to UnitInfo.lastEnemies at index 0 to 9.
            info.lastEnemies = Enumerable.Range(0, 10).Select(i => Label(Btn(match.ChoosePlayers, "Player" + i).gameObject.AddComponent<PlayerButton>().gameObject, "Text")).ToArray();
            match.Confirm = Btn(match.ChoosePlayers, "Confirm");
            lang.FightStartPanel_ConfirmBtn_text = Label(match.Confirm.gameObject, "Text", "Confirm");
            // These objects come from earlier steps: Army from BuildCombat, Build from BuildBase,
            // SelectBtnPanel and Recharge from BuildHud.
            match.UIPanle = gameUI.transform.Find("Army").gameObject;
            match.CreatePanel = gameUI.transform.Find("Build").gameObject;
            GameObject select = gameUI.transform.Find("SelectBtnPanel").gameObject;
            match.ShopButton = select.transform.Find("Recharge").gameObject;

            // The portal: its effect in front of the camera, the landing point, the portal prefab, retreat and exit.
            ChuanSongMen portal = managers.GetComponentInChildren<ChuanSongMen>(true);
            // The portal's effect starts hidden under the camera's PortalView.
            portal.chuansongmen3 = Hidden(cam.GetComponent<CameraPan>().portalView.gameObject, "Chuansongmen3", typeof(ParticleSystem));
            // InitPoint sits under ParentOfAll at its origin.
            portal.InitPoint = Child(parentOfAll, "InitPoint").transform;
            // This is the Chuansongmen prefab that BuildHud made with a 0.1 box.
            portal.Chuansongmen = Resources.Load<GameObject>("Chuansongmen");
            // FallBack is made hidden and is labelled Home.
            portal.But_Fallback = Btn(select, "FallBack", portal.FallBack);
            portal.But_Fallback.gameObject.SetActive(false);
            lang.SelectBtnPanel_BtnFallBack_text = Label(portal.But_Fallback.gameObject, "Text", "Home");
            // The portal gets the Exit button from BuildMain.
            portal.Exit = gameUI.transform.Find("Exit").GetComponent<Button>();
            Child(managers, "ObstacleManager", typeof(ObstacleManager));

            // The defender's base loads under PlayerUnit: its barracks, tank and air factories are the AI's children.
            AIAutoCreate ai = parentOfAll.transform.Find("PlayerUnit").gameObject.AddComponent<AIAutoCreate>();
            // The defender's AI places anti-air towers and bunkers, with interval 10 and 5 events.
            ai.Prefabs = new[] { Resources.Load<GameObject>("FangKongTa"), Resources.Load<GameObject>("DiBao") };
            ai.CreateInterval = 10;
            ai.EventTimes = 5;

            // The result screens: win (coin, EXP, details, go on), lose, and their detail views.
            WinOrLose wol = managers.GetComponentInChildren<WinOrLose>(true);
            // This is the AudioSource that the loop over manager types gave WinOrLose.
            wol.ResultSound = wol.GetComponent<AudioSource>();
            UIShowDuiZhanXinXi show = Child(managers, "UIShowDuiZhanXinXi", typeof(UIShowDuiZhanXinXi)).GetComponent<UIShowDuiZhanXinXi>();
            // Eighteen rows. The victory and failure texts are built from this list, so index i in
            // each is the label named rows[i].
            string[] rows = { "DianChang", "BingGongChang", "Bomber", "HuaGongChang", "ZhanJiChang", "SpaceFighter", "DiBao", "DoubleBarreledTank", "LaserFighter",
                "ZhuangJiaCheJian", "MagnetronTank", "WarRobot", "BingYing", "WarTank", "MachineGunRobot", "FangKongTa", "MissileTank", "SpaceArmy" };
            // The win screen starts hidden. It shows coin and EXP counts, Details and Go On.
            GameObject win = wol.Win = Hidden(gameUI, "Win", typeof(RectTransform), typeof(Image));
            show.Img_ShengLiJiXuYouXi = win.GetComponent<Image>();
            lang.Win_text = Label(win, "Title", "VICTORY");
            lang.Win_Coins_text = Label(win, "Coins", "Coins +");
            // The count labels carry no text until WinOrLose fills them.
            wol.Win_CoinCount = Label(win, "CoinCount");
            lang.Win_EXP_text = Label(win, "EXP", "EXP +");
            wol.Win_EXPCount = Label(win, "EXPCount");
            show.btn_DuiZhanXiangQing_Win = Btn(win, "Details", show.OnClickBtnDuiZhanXiangQing);
            lang.Win_BtnXiangQ_text = Label(show.btn_DuiZhanXiangQing_Win.gameObject, "Text", "Battle Details");
            // Go On is both WinOrLose's GoOn object and the way back to the game.
            wol.GoOn = Btn(win, "GoOn", show.OnClickBtnWinJiXuYouXi).gameObject;
            lang.Win_BtnGoOn_text = Label(wol.GoOn, "Text", "Go On");
            // The detail view is made as a plain child, not hidden.
            GameObject winDetail = Child(gameUI, "WinDetail", typeof(RectTransform), typeof(Image));
            show.Img_DuiZhanXiangQing_Win = winDetail.GetComponent<Image>();
            lang.DuiZhanXQ_Win_text = Label(winDetail, "Title", "VICTORY");
            // One label per row, named after it, in the rows order.
            wol.Victory_Texts = rows.Select(r => Label(winDetail, r)).ToArray();
            lang.DuiZhanXQ_WinGoOn_text = Label(Btn(winDetail, "Back", show.OnClickBtnJiXuYouXi).gameObject, "Text", "Go On");

            // The lose screen mirrors the win screen without the counts.
            GameObject lose = wol.Lose = Hidden(gameUI, "Lose", typeof(RectTransform), typeof(Image));
            show.Img_ShiBaiJiXuYouXi = lose.GetComponent<Image>();
            lang.Lose_text = Label(lose, "Title", "FAILURE");
            show.btn_DuiZhanXiangQing_Lose = Btn(lose, "Details", show.OnClickBtnDuiZhanXiangQing_lose);
            lang.Lose_BtnXiangQ_text = Label(show.btn_DuiZhanXiangQing_Lose.gameObject, "Text", "Battle Details");
            lang.Lose_BtnGoOn_text = Label(Btn(lose, "GoOn", show.OnClickLoseBtnJiXuYouXi).gameObject, "Text", "Go On");
            GameObject loseDetail = Child(gameUI, "LoseDetail", typeof(RectTransform), typeof(Image));
            show.Img_DuiZhanXiangQing_Lose = loseDetail.GetComponent<Image>();
            lang.DuiZhanXQ_Lose_text = Label(loseDetail, "Title", "FAILURE");
            // The failure labels follow the same rows order as the victory ones.
            wol.Failure_Texts = rows.Select(r => Label(loseDetail, r)).ToArray();
            lang.DuiZhanXQ_LoseGoOn_text = Label(Btn(loseDetail, "Back", show.OnClickBtnJiXuYouXi_Lose).gameObject, "Text", "Go On");
        }

        static void BuildProgress(GameObject managers, GameObject gameUI, GameObject parentOfAll, Dialog dialog, BaseAreaManager areas, UIInformationPanel infoPanel)
        {
            // Saving, quests and combat power start with UnitInfo.OnSend, 5 s after login.
            managers.transform.Find("UnitInfo").GetComponent<UnitInfo>().IsOnSend = false;
            // BattleDetail is created under Managers.
            Child(managers, "BattleDetail", typeof(BattleDetail));
            // The combat power label is a Text called Force with UIgetZhandouli.
            Label(gameUI, "Force").gameObject.AddComponent<UIgetZhandouli>();

            // The base areas: the switch button, its first child holding one button per area.
            Button switchArea = Btn(gameUI, "SwitchArea", areas.OnClickSwitchAreaButton);
            // The area buttons sit in a hidden Areas child of the switch button.
            areas.SwitchAreaBtn = switchArea.transform;
            GameObject areaButtons = Hidden(switchArea.gameObject, "Areas", typeof(RectTransform));
            // One button per base area. Each passes its own index and starts disabled.
            for (int i = 0; i < BaseAreaManager.BaseAreaTotalCount; i++)
            {
                int index = i;
                Btn(areaButtons, "Area" + i, () => areas.Move2BaseArea(index)).interactable = false;
            }
            // Found by the type-named child the manager loop made.
            HighTechWeaponManager htw = managers.transform.Find("HighTechWeaponManager").GetComponent<HighTechWeaponManager>();
            // SkillBtn and its hidden first child, Skills, must exist before BuildMech, which uses
            // GetChild(0).
            htw.SkillBtn = Child(gameUI, "SkillBtn", typeof(RectTransform)).transform;
            Hidden(htw.SkillBtn.gameObject, "Skills", typeof(RectTransform));
            // What an area switch goes through: the portal, the panels it closes, the field it clears.
            ChuanSongMen portal = managers.transform.Find("ChuanSongMen").GetComponent<ChuanSongMen>();
            // The portal shares the common dialog and ParentOfAll.
            portal.dialog = dialog;
            portal.ParentOfAll = parentOfAll.transform;
            // WinOrLose reads the PlayerUnit made in BuildMain.
            managers.transform.Find("WinOrLose").GetComponent<WinOrLose>().PlayerUnit = parentOfAll.transform.Find("PlayerUnit");
            // CtrlChuSheng is created here and found later by BuildCreatures, which gives it the
            // lair.
            Child(managers, "CtrlChuSheng", typeof(CtrlChuSheng));

            // The base overview: a row per building and unit type, in GetAreaData's order, and a
            // button per area.
            GameObject overview = Hidden(gameUI, "Overview", typeof(RectTransform));
            // The overview button only flips the overview's active state.
            Btn(gameUI, "OverviewButton", () => overview.SetActive(!overview.activeSelf));
            // Twenty rows, ten buildings then ten units, each with a Count label.
            string[] types = { "JiDi", "DianChang", "HuaGongChang", "BingYing", "ZhuangJiaCheJian", "ZhanJiChang", "DiBao", "FangKongTa", "BingGongChang", "ParticleLab",
                "SpaceArmy", "MachineGunRobot", "WarRobot", "DoubleBarreledTank", "MagnetronTank", "WarTank", "MissileTank", "Bomber", "SpaceFighter", "LaserFighter" };
            foreach (string t in types) Label(Child(overview, t, typeof(RectTransform)), "Count");
            UIUnitItem item = overview.AddComponent<UIUnitItem>();
            // One overview button per base area.
            item.BaseBtns = new Button[BaseAreaManager.BaseAreaTotalCount];
            for (int i = 0; i < item.BaseBtns.Length; i++)
            {
                int index = i;
                item.BaseBtns[i] = Btn(overview, "Base" + i, () => item.OnClickBaseBtn(index));
                // Only Base0 starts enabled.
                item.BaseBtns[i].interactable = i == 0;
            }

            // The player info panel and its two rank panels.
            infoPanel.InformationButton = Btn(gameUI, "Information", infoPanel.OnClickInformationButton).gameObject;
            // The info panel starts hidden.
            GameObject panel = infoPanel.InformationPanel = Hidden(gameUI, "InformationPanel", typeof(RectTransform));
            infoPanel.playername = Label(panel, "Name");
            infoPanel.Title = Child(panel, "Title", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            infoPanel.SubTitle = Child(panel, "SubTitle", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            infoPanel.TitleName = Label(panel, "TitleName");
            infoPanel.EXP = Child(panel, "EXP", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            // UIShowEXP is added to the panel with its EXP text.
            panel.AddComponent<UIShowEXP>().curEXP = Label(panel, "EXPText");
            Btn(panel, "EXPRank", infoPanel.OnClickEXPRankButton);
            Btn(panel, "ForceRank", infoPanel.OnClickForceRankButton);
            Btn(panel, "Exit", infoPanel.OnClickExitButton);
            // The EXP rank panel passes true and the force rank panel false. This decides which
            // own-row image RankManager gets.
            infoPanel.EXPRankPanel = RankPanel("EXPRankPanel", true, infoPanel.OnClickEXPRankExitButton);
            infoPanel.ForceRankPanel = RankPanel("ForceRankPanel", false, infoPanel.OnClickForceRankExitButton);

            // A rank panel: 50 rows (bg, name, rank, value, title image) and the player's own row.
            GameObject RankPanel(string name, bool exp, UnityEngine.Events.UnityAction exit)
            {
                // Each rank panel is a hidden child of GameUI.
                GameObject ranks = Hidden(gameUI, name, typeof(RectTransform));
                // RankManager.RankTotalNum rows. Row i shows rank i + 1, so the first row reads
                // "1".
                for (int i = 0; i < RankManager.RankTotalNum; i++)
                {
                    // Each row holds Bg, Name, Rank, Value and a Title image kept by RankItem.
                    GameObject row = Child(ranks, "Row" + i, typeof(RectTransform), typeof(RankItem));
                    Child(row, "Bg", typeof(RectTransform));
                    Label(row, "Name");
                    Label(row, "Rank", (i + 1).ToString());
                    Label(row, "Value");
                    row.GetComponent<RankItem>().Img = Child(row, "Title", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
                }
                // The player's own row is an image with Name, Rank and Value labels.
                GameObject own = Child(ranks, "Player", typeof(RectTransform), typeof(Image));
                // The first child is a Title image on the EXP panel and a Bg on the force panel.
                // Being added first, it is what GetChild(0) returns below.
                Child(own, exp ? "Title" : "Bg", typeof(RectTransform), typeof(Image));
                Label(own, "Name");
                Label(own, "Rank");
                Label(own, "Value");
                // RankManager is added after the rows exist.
                RankManager rank = ranks.AddComponent<RankManager>();
                rank.isEXPRANK = exp;
                // The EXP panel marks the player's row through its Title child; the force panel
                // uses the row's own image.
                if (exp) rank.PlayerEXPRankItem = own.transform.GetChild(0).GetComponent<Image>();
                else rank.PlayerForceRankeItem = own.GetComponent<Image>();
                // Exit is added last, after the rows and the player's row.
                Btn(ranks, "Exit", exit);
                return ranks;
            }
        }

        static GameObject Building(string name, Type kind, BuildingTypeEnum type, bool attacks = false)
        {
            // Buildings are tagged Building.
            GameObject g = Unit(name, "Building", typeof(BuildingStatus), kind);
            g.GetComponent<BuildingStatus>().type = type;
            // attacks decides whether the building can attack at all; only DiBao and FangKongTa
            // pass true.
            g.GetComponent<BuildingStatus>().isThisUnitCanAttack = attacks;
            // Buildings have 1000 HP, which overrides Unit's 100.
            g.GetComponent<BuildingStatus>().maxHp = g.GetComponent<BuildingStatus>().currentHp = 1000;
            // Every building can be repaired, through BuildingRepir and a Repair child with
            // RepairControl.
            g.AddComponent<BuildingRepir>();
            Child(g, "Repair", typeof(RepairControl));
            g.GetComponent<OnMouseDownOnUnit>().AddBuildingParticleName = "AddBuildingParticle";
            // The attack trigger exists on every building; Weapon finds it for the two that
            // attack. Its capsule keeps its default size.
            GameObject attack = Child(g, "UnitAttack", typeof(CapsuleCollider), typeof(BuildingAttack));
            attack.GetComponent<CapsuleCollider>().isTrigger = true;
            // Layer 2 keeps the trigger out of ray queries.
            attack.layer = 2;
            return g;
        }

        /// <summary>
        /// The HUD's own buttons: language, help, hide HUD, FPS, the shop, the info panel, the portal,
        /// more games, the AR switch; with the labels ChangeLanguage rewrites on the panels they show.
        /// </summary>
        static void BuildHud(GameObject canvas, GameObject loginUI, GameObject gameUI, ChangeLanguage lang, UIManager uim, MatchPlayerManage match)
        {
            // The language buttons sit on the login screen, with labels that stay fixed in their
            // own language.
            Label(Btn(loginUI, "Chinese", lang.OnClickBtnChinese).gameObject, "Text", "中文");
            Label(Btn(loginUI, "English", lang.OnClickBtnEnglish).gameObject, "Text", "English");

            // The CanvasGroup lets the HideUI button hide this whole panel.
            GameObject panel = Child(gameUI, "SelectBtnPanel", typeof(RectTransform), typeof(CanvasGroup));
            // Labels handed to ChangeLanguage are the ones it rewrites. Recharge is found by name
            // in BuildPvp.
            lang.SelectBtnPanel_BtnRecharge_text = Label(Btn(panel, "Recharge", uim.OnClickRecharge).gameObject, "Text", "Store");
            lang.SelectBtnPanel_BtnMore_text = Label(Btn(panel, "More", uim.OnClickMore).gameObject, "Text", "More");
            // The Exit label goes on the button BuildMain made.
            lang.SelectBtnPanel_BtnExit_text = Label(gameUI.transform.Find("Exit").gameObject, "Text", "Exit");
            // UIHelp is added to the Help button itself, and its SwitchHelp method is the click
            // handler.
            Button helpBtn = Btn(panel, "Help");
            UIHelp help = helpBtn.gameObject.AddComponent<UIHelp>();
            helpBtn.onClick.AddListener(help.SwitchHelp);
            lang.SelectBtnPanel_BtnHelp_text = Label(helpBtn.gameObject, "Text", "Help");
            // The help image starts hidden.
            help.Img_Help = Hidden(gameUI, "Img_Help", typeof(RectTransform), typeof(Image));
            // English pages first, the Chinese ones three slots after them.
            help.imgs = new[] { "Help1", "Help2", "Help3", "Help1_ch", "Help2_ch", "Help3_ch" }.Select(n => new Sprite { name = n }).ToArray();
            // The three page buttons pass page 0, 1 and 2. Index copied per iteration.
            for (int i = 0; i < 3; i++) { int page = i; Btn(help.Img_Help, "Page" + (i + 1), () => help.Switch2Img(page)); }
            // The portal button sits on GameUI.
            Btn(gameUI, "ChuanSongMen", uim.OnChuanSongMenButtonClick);
            // The portal prefab with a 0.1 box; BuildPvp gives it to ChuanSongMen.
            uim.chuanSongMenPrefab = Prefab("Chuansongmen", typeof(BoxCollider));
            uim.chuanSongMenPrefab.GetComponent<BoxCollider>().size = Vector3.one * 0.1f;
            // The FPS counter is a Text with UIFps.
            Child(gameUI, "FPS", typeof(RectTransform), typeof(Text), typeof(UIFps));

            // The info panel has a CanvasGroup so HideUI can hide it.
            GameObject infoPanel = Child(gameUI, "Info", typeof(RectTransform), typeof(CanvasGroup), typeof(InfoControl));
            InfoControl info = infoPanel.GetComponent<InfoControl>();
            // Image and its Text child are what BuildBase adds the hint and detail labels to.
            info.Image = Child(infoPanel, "Image", typeof(RectTransform), typeof(Image));
            Label(info.Image, "Text");
            // Off starts shown and On hidden.
            info._button_Off = Btn(infoPanel, "Off");
            info._button_On = Btn(infoPanel, "On");
            info._button_On.gameObject.SetActive(false);

            // The HideUI component sits on its own button.
            UIShowOrHideUI hide = Btn(gameUI, "HideUI").gameObject.AddComponent<UIShowOrHideUI>();
            hide.GetComponent<Button>().onClick.AddListener(hide.OnButtonClick);
            // Three groups are hidden together: the select panel, the resource bar and the info
            // panel.
            hide.canvasList.Add(panel.GetComponent<CanvasGroup>());
            hide.canvasList.Add(C<CanvasGroup>(gameUI.transform.Find("Resources").gameObject));
            hide.canvasList.Add(infoPanel.GetComponent<CanvasGroup>());
            // The coin image moves at 0.5 on both axes, and startTime is on from the beginning.
            CoinImgControl coin = gameUI.transform.Find("Resources").gameObject.AddComponent<CoinImgControl>();
            coin.coin_img = Child(coin.gameObject, "CoinImg", typeof(RectTransform), typeof(Image));
            coin.coin_speedx = coin.coin_speedy = 0.5f;
            coin.startTime = true;

            // The shop: the gift tab and the resource tab, each a list of items with a Deal button that buys nothing.
            GameObject shop = Child(canvas, "Shop", typeof(RectTransform), typeof(UIShowRecharge));
            // The shop sits on the canvas itself, outside GameUI.
            UIShowRecharge recharge = shop.GetComponent<UIShowRecharge>();
            // The shop image starts hidden and holds the title, Close and both tabs.
            GameObject img = Hidden(shop, "Img_Recharge", typeof(RectTransform), typeof(Image));
            recharge.Img_Recharge = img.GetComponent<Image>();
            lang.ImgReCharge_text = Label(img, "Title", "Store");
            lang.ImgReCharge_text.gameObject.AddComponent<ZiTi>();
            // Close goes through OnClickBtn_ESC.
            Btn(img, "Close", recharge.OnClickBtn_ESC);
            // The resources tab is scaled to 0.8.
            recharge.Btn_CaiLiaoChongZhi = Btn(img, "Btn_CaiLiaoChongZhi", recharge.OnClickBtn_CaiLiaoChongZhi);
            recharge.Btn_CaiLiaoChongZhi.transform.localScale = Vector3.one * 0.8f;
            recharge.Btn_TeHuiLiBao = Btn(img, "Btn_TeHuiLiBao", recharge.OnClickBtn_TeHuiLiBao);
            // Both tab labels go through Tab.
            lang.CaiLiaoCZBtn_text = Tab(recharge.Btn_CaiLiaoChongZhi, "Resources");
            lang.TeHuiLBBtn_text = Tab(recharge.Btn_TeHuiLiBao, "Giftbag");
            // The resources tab's scroll list.
            recharge.CaiLiaoChongZhi = Child(img, "CaiLiaoChongZhi", typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
            // Four resource items, JB, SJ, DL and YL, each a button labelled Deal, matched to the
            // four SVCaiLiaoCZ fields in that order.
            Text[] deals = new[] { "JB", "SJ", "DL", "YL" }.Select(n => Label(Btn(recharge.CaiLiaoChongZhi.gameObject, n).gameObject, "Text", "Deal")).ToArray();
            lang.SVCaiLiaoCZ_JB_text = deals[0]; lang.SVCaiLiaoCZ_SJ_text = deals[1]; lang.SVCaiLiaoCZ_DL_text = deals[2]; lang.SVCaiLiaoCZ_YL_text = deals[3];
            // The gift tab's scroll list.
            recharge.TeHuiLiBao = Child(img, "TeHuiLiBao", typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
            // Each gift row is its id, its bonus text and its title.
            string[][] gifts = { new[] { "chuji", "ChargeDouble", "Primary gift bag" }, new[] { "zhongji", "Give 5%", "Intermediate gift bag" },
                new[] { "gaoji", "Give 8%", "Senior gift bag" }, new[] { "teji", "ChargeDouble", "Premium gift bag" },
                new[] { "chaoji", "Give 15%", "Super gift bag" }, new[] { "dingji", "ChargeDouble", "Top gift bag" } };
            // The id is part of three field names. For example chuji sets SVTeHuiLB_chujiBtn_text,
            // SVTeHuiLB_chujiZS_text and SVTeHuiLB_chujiMatname_text.
            foreach (string[] g in gifts)
            {
                // Each gift is an image child of the list.
                GameObject item = Child(recharge.TeHuiLiBao.gameObject, g[0], typeof(RectTransform), typeof(Image));
                // GetField returns null for a name ChangeLanguage lacks, and SetValue then throws.
                typeof(ChangeLanguage).GetField("SVTeHuiLB_" + g[0] + "Btn_text").SetValue(lang, Label(Btn(item, "Btn").gameObject, "Text", "Deal"));
                typeof(ChangeLanguage).GetField("SVTeHuiLB_" + g[0] + "ZS_text").SetValue(lang, Label(item, "ZS", g[1]));
                typeof(ChangeLanguage).GetField("SVTeHuiLB_" + g[0] + "Matname_text").SetValue(lang, Label(item, "Matname", g[2]));
            }

            // The AR switch: its Chinese image (shown in Chinese only) holds the start and confirm labels.
            UISwitchAR ar = Btn(gameUI, "AR").gameObject.AddComponent<UISwitchAR>();
            // UISwitchAR is added to the AR button itself, and its Onclick method is the click
            // handler.
            ar.GetComponent<Button>().onClick.AddListener(ar.Onclick);
            // The Chinese image is shared by the AR switch and ChangeLanguage, and starts hidden.
            ar.AR_ch = lang.AR_ch = Hidden(ar.gameObject, "AR_ch", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            // The Start and Confirm labels; Confirm starts hidden.
            ar.start_ch = Label(ar.AR_ch.gameObject, "Start", "开始");
            ar.confirm_ch = Label(ar.AR_ch.gameObject, "Confirm", "确认");
            ar.confirm_ch.gameObject.SetActive(false);

            // Button animations: the match button plays its animator, the base's build button grows.
            PvpTrigger pvp = match.MatchButton.AddComponent<PvpTrigger>();
            // The match button gets PvpTrigger and an Animator.
            match.MatchButton.AddComponent<Animator>();
            // The trigger's panel is the match button itself.
            pvp.ChoosePlayerpanel = match.MatchButton;
            // This click handler is added after the one BuildSocket added, so it runs second.
            match.MatchButton.GetComponent<Button>().onClick.AddListener(pvp.OnClickTrigger);
            // The base's build button carries AnimJiDiCtrl.
            Btn(gameUI, "CreateBtn_JiDi").gameObject.AddComponent<AnimJiDiCtrl>();

            // A shop tab's label: tagged for DealFont, with its colour gradient.
            Text Tab(Button tab, string text)
            {
                // The tab label is tagged Text and gets UICustomTextGradient.
                Text t = Label(tab.gameObject, "Text", text);
                // The tag must be "Text" exactly.
                t.tag = "Text";
                t.gameObject.AddComponent<UICustomTextGradient>();
                // DealFont goes on the tab button, not on its label.
                tab.gameObject.AddComponent<DealFont>();
                return t;
            }
        }

        /// <summary>Ground units walk by their agent, flying ones (KongJun) by their transform.</summary>
        static GameObject Army(string name, Type kind, DetailedArmyTypeEnum type, AttackTypeEnum attackType, bool sky = false)
        {
            // Armies are tagged Army.
            GameObject g = Unit(name, "Army", typeof(ArmyStatus), kind);
            // Flying is decided by the kind alone: only KongJun units fly.
            bool flies = kind == typeof(KongJun);
            g.AddComponent<Rigidbody>();
            g.AddComponent<Animator>();
            g.AddComponent<AnimController>();
            // Flyers move by transform. Ground units get a NavMeshAgent, with speed 0.1 and radius
            // 0.01, and ArmyMoveByNavMesh.
            if (flies) g.AddComponent<ArmyMoveByTransform>();
            else
            {
                NavMeshAgent agent = g.AddComponent<NavMeshAgent>();
                agent.speed = 0.1f;
                agent.radius = 0.01f;
                g.AddComponent<ArmyMoveByNavMesh>();
            }
            // The detailed type and the fly flag are set on the status.
            g.GetComponent<ArmyStatus>().detailedArmyType = type;
            g.GetComponent<ArmyStatus>().isCanFly = flies;
            // FenSan is a hidden sphere of radius 0.02.
            Hidden(g, "FenSan", typeof(SphereCollider)).GetComponent<SphereCollider>().radius = 0.02f;
            // The attack trigger on layer 2 is what Weapon finds.
            GameObject attack = Child(g, "UnitAttack", typeof(CapsuleCollider), typeof(ArmyAttack));
            attack.GetComponent<CapsuleCollider>().isTrigger = true;
            attack.layer = 2;
            // Every army can hit ground; only the sky argument varies.
            Weapon(g, attackType, true, sky);
            return g;
        }

        // ---------------- the chat-room tutorial's scene ----------------

        static GameObject ChatCanvas()
        {
            // The chat scenes' canvas is on layer 5, like the Main scene's.
            GameObject canvas = Root("Canvas", typeof(RectTransform), typeof(Canvas));
            canvas.layer = 5;
            // The MsgText prefab is a RectTransform with one Text child.
            Label(Prefab("MsgText", typeof(RectTransform)), "Text");
            // The prefab's first child, its Text, is registered under the name MsgText before
            // either chat scene loads that name.
            Resources.Register("MsgText", Resources.Load<GameObject>("MsgText").transform.GetChild(0).gameObject);
            return canvas;
        }

        static void BuildChatServer()
        {
            // The canvas and its registration come first.
            GameObject canvas = ChatCanvas();
            // The server panel's messages go into its Content child.
            ChatRoomServer server = Child(canvas, "ChatRoomServer", typeof(RectTransform), typeof(ChatRoomServer)).GetComponent<ChatRoomServer>();
            server.MsgBox = Child(server.gameObject, "Content", typeof(RectTransform)).transform;
            // The line prefab is loaded by the name ChatCanvas registered.
            server.TextPrefab = Resources.Load<GameObject>("MsgText");
        }

        /// <summary>A chat client, and the load-test tool that starts many of them.</summary>
        static void BuildChatClient()
        {
            // The client uses the same canvas and message prefab setup as the server.
            GameObject canvas = ChatCanvas();
            GameObject room = Child(canvas, "ChatRoomClient", typeof(RectTransform));
            Field(room, "Message");
            Child(room, "Content", typeof(RectTransform));
            // ChatRoomClient is added after the Message field and Content child it sits beside.
            ChatRoomClient client = room.AddComponent<ChatRoomClient>();
            Btn(room, "Connect", client.Connect);
            Btn(room, "Send", client.OnClickSendBtn);
            Btn(room, "Disconnect", client.DisconnectFromServer);
            // The load-test tool sits on the canvas, beside the client, not inside it.
            MultipleClientTest many = Child(canvas, "MultipleClientTest", typeof(RectTransform), typeof(MultipleClientTest)).GetComponent<MultipleClientTest>();
            many.Input_Field = Field(many.gameObject, "Count");
            Btn(many.gameObject, "Create", many.CreateClients);
            Btn(many.gameObject, "Threads", many.GetThreadMaxLimit);
        }
    }
}
