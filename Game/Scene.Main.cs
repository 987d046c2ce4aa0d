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
        static void BuildMain()
        {
            // Camera over the battlefield, looking down at the ground.
            GameObject cam = Root("Main Camera", typeof(Camera), typeof(CameraPan));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 1.2f, -1.2f);
            cam.transform.rotation = Quaternion.Euler(45, 0, 0);
            cam.GetComponent<CameraPan>().portalView = Child(cam, "PortalView").transform;

            GameObject ground = Root("Ground", typeof(BoxCollider));
            ground.tag = "Ground";
            ground.layer = 8;
            ground.GetComponent<BoxCollider>().size = new Vector3(4, 0.01f, 4);
            GameObject parentOfAll = Root("ParentOfAll");
            GameObject playerUnit = Child(parentOfAll, "PlayerUnit");
            Root("HitCubeParent");
            Root("NPC_Parent");
            GameObject daoHang = Prefab("DaoHangMuBiao");
            daoHang.tag = "MuBiao";

            // Managers, in the order their Awake methods look each other up.
            GameObject managers = Root("Managers");
            PoolManager pools = Child(managers, "PoolManager", typeof(PoolManager)).GetComponent<PoolManager>();
            GameObject players = Child(managers, "Players");
            PlayerManager aa = Child(players, "AA", typeof(AudioSource), typeof(PlayerManager)).GetComponent<PlayerManager>();
            aa.playerName = "AA"; aa.isCanController = true;
            PlayerManager bbb = Child(players, "BBB", typeof(AudioSource), typeof(PlayerManager)).GetComponent<PlayerManager>();
            bbb.playerName = "BBB";
            GameManager gm = Child(managers, "GameManager", typeof(GameManager)).GetComponent<GameManager>();
            gm.setSelectedColor = Color.green;
            gm.armyColorOfMyArmy = new[] { Color.white, Color.white, Color.white, Color.white };
            Child(managers, "UnitManager", typeof(UnitManager));
            UIManager uim = Child(managers, "UIManager", typeof(UIManager)).GetComponent<UIManager>();
            PlayersSave save = Child(managers, "PlayersSave", typeof(PlayersSave)).GetComponent<PlayersSave>();
            AsynClient chat = Child(managers, "AsynClient", typeof(AsynClient)).GetComponent<AsynClient>();
            chat.IP = "127.0.0.1";
            Child(managers, "ClientSocket", typeof(ClientSocket)).GetComponent<ClientSocket>().ipAddress = "127.0.0.1";
            Child(managers, "HTTP", typeof(HTTP)).GetComponent<HTTP>().url = "http://127.0.0.1/game/index.php/Home/Game/storage";
            foreach (Type t in new[] { typeof(ChangeLanguage), typeof(AutoAddResourcesManager), typeof(EnemyInvation), typeof(AdventureModeManager),
                typeof(ChallengeQuary), typeof(HighTechWeaponManager), typeof(MechAI), typeof(NPC_List), typeof(ChuanSongMen), typeof(WinOrLose), typeof(UICreateBuilding) })
                Child(managers, t.Name, typeof(AudioSource), t);

            // The UI: the login screen, and the game screen that StartGame turns to.
            GameObject canvas = Root("Canvas", typeof(RectTransform), typeof(Canvas));
            canvas.layer = 5;
            GameObject loginUI = Child(canvas, "LoginUI", typeof(RectTransform));
            GameObject gameUI = Hidden(canvas, "GameUI", typeof(RectTransform));
            StartGame start = Child(managers, "StartGame", typeof(StartGame)).GetComponent<StartGame>();
            start.LoginUI = loginUI; start.GameUI = gameUI;

            GameObject login = Child(loginUI, "DengLuPanel", typeof(RectTransform), typeof(LoginPanel));
            LoginPanel lp = login.GetComponent<LoginPanel>();
            lp.username_filed = Field(login, "UserName");
            lp.password_filed = Field(login, "Password");
            lp.remenberName_tog = Child(login, "Remember", typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>();
            lp.Login = Btn(login, "Login");
            GameObject register = Hidden(loginUI, "ZhuCePanel", typeof(RectTransform), typeof(RegisterPanel));
            Btn(login, "Register", () => { register.SetActive(true); login.SetActive(false); });
            RegisterPanel rp = register.GetComponent<RegisterPanel>();
            rp.username_input = Field(register, "UserName");
            rp.password_input = Field(register, "Password");
            rp.password_input_again = Field(register, "PasswordAgain");
            rp.register = Btn(register, "Register");
            RegistrReturn back = Btn(register, "Return").gameObject.AddComponent<RegistrReturn>();
            back.Node_ZhuCe = register; back.Node_DengLu = login;

            GroundManager grounds = Child(managers, "GroundManager", typeof(GroundManager)).GetComponent<GroundManager>();
            GameObject mapPanel = Child(register, "MapPanel", typeof(RectTransform), typeof(Animation));
            grounds.MapAnim = mapPanel.GetComponent<Animation>();
            Btn(register, "Map", () => grounds.PlayAnim(true));
            grounds.Maps = new UIMapItem[GroundManager.MapCount];
            grounds.HaloColor = new Color[GroundManager.MapCount];
            grounds.SkyTextures = new Texture[GroundManager.MapCount];
            grounds.groundList = new List<GameObject>();
            for (int i = 0; i < GroundManager.MapCount; i++)
            {
                int index = i;
                grounds.Maps[i] = Child(mapPanel, "Map" + i, typeof(RectTransform), typeof(UIMapItem)).GetComponent<UIMapItem>();
                grounds.Maps[i].mapBtn = Btn(grounds.Maps[i].gameObject, "Button", () => grounds.OnRegisterChooseMap(index));
                grounds.SkyTextures[i] = new Texture2D { name = "Sky" + i };
                grounds.groundList.Add(Hidden(ground, "Map" + i));
            }

            UnitInfo info = Child(managers, "UnitInfo", typeof(UnitInfo)).GetComponent<UnitInfo>();
            info.Login = login; info.Register = register; info.DengLuPanel = login;
            info.ParentOfAll = parentOfAll; info.PlayerUnit = playerUnit.transform;
            info.daohangmubiao = daoHang;
            info.XiaFangTiShi = Tip(canvas, "XiaFangTiShi");
            info.XiaFangTiShi1 = Tip(canvas, "XiaFangTiShi1");
            info.lastEnemies = Enumerable.Range(0, 10).Select(i => Label(gameUI, "LastEnemy" + i)).ToArray();
            GameObject bar = Child(gameUI, "Resources", typeof(RectTransform), typeof(UIShowRescources));
            UIShowRescources res = bar.GetComponent<UIShowRescources>();
            res.texts = new List<Text>();
            foreach (string n in new[] { "Coin", "ShuiJing", "RenKou", "DianLi", "YuanLiao" })
            {
                Child(bar, n + "Anim", typeof(Animation));
                res.texts.Add(Label(bar, n));
            }
            info.Coin = res.texts[0]; info.ShuiJing = res.texts[1]; info.RenKou = res.texts[2]; info.DianLi = res.texts[3]; info.YuanLiao = res.texts[4];
            GameObject dialog = Hidden(canvas, "Dialog", typeof(RectTransform), typeof(Dialog));
            Dialog d = dialog.GetComponent<Dialog>();
            d.content = Label(dialog, "Content");
            d.Yes_Btn = Btn(dialog, "Yes"); d.No_Btn = Btn(dialog, "No");
            info.dialog = d;
            Btn(gameUI, "Exit", info.OnExitSaveInfo);

            BaseAreaManager areas = Child(managers, "BaseAreaManager", typeof(BaseAreaManager)).GetComponent<BaseAreaManager>();
            areas.BaseAreaBuildingData = new string[BaseAreaManager.BaseAreaTotalCount];
            areas.BaseAreaArmyData = new string[BaseAreaManager.BaseAreaTotalCount];

            MatchPlayerManage match = Child(managers, "MatchPlayerManage", typeof(MatchPlayerManage)).GetComponent<MatchPlayerManage>();
            match.PlayerUnit = playerUnit.transform;
            match.MatchButton = Hidden(gameUI, "MatchButton", typeof(RectTransform), typeof(Button));
            BuildSocket(gameUI, match);
            AdventureModeManager.instance = null;
            GameObject adventure = managers.transform.Find("AdventureModeManager").gameObject;
            adventure.GetComponent<AdventureModeManager>().AdventureButton = Hidden(gameUI, "AdventureButton", typeof(RectTransform), typeof(Button));
            MessageManager msg = Hidden(gameUI, "ChatRoom", typeof(RectTransform), typeof(Animation), typeof(MessageManager)).GetComponent<MessageManager>();
            msg.MsgBox = Child(msg.gameObject, "Content", typeof(RectTransform)).GetComponent<RectTransform>();
            chat.msgManager = msg;

            UIInformationPanel infoPanel = Child(managers, "UIInformationPanel", typeof(UIInformationPanel)).GetComponent<UIInformationPanel>();
            infoPanel.TitleImg = Enumerable.Range(0, 11).Select(i => new Sprite { name = "Title" + i }).ToArray();
            infoPanel.SubTitleImg = Enumerable.Range(0, 5).Select(i => new Sprite { name = "SubTitle" + i }).ToArray();

            // The panels' labels, as the scene shows them in English.
            ChangeLanguage lang = managers.transform.Find("ChangeLanguage").GetComponent<ChangeLanguage>();
            lang.Denglu_InputUserName_text = Label(lp.username_filed.gameObject, "Placeholder", "Please Input Your UserName");
            lang.Denglu_InputPSW_text = Label(lp.password_filed.gameObject, "Placeholder", "Please Input Your Password");
            lang.Denglu_BtnLogin_text = Label(lp.Login.gameObject, "Text", "Login");
            lang.Denglu_BtnRegister_text = Label(login.transform.Find("Register").gameObject, "Text", "Register");
            lang.Denglu_Remenber_text = Label(lp.remenberName_tog.gameObject, "Label", "Remember");
            lang.Register_text = Label(register, "Title", "Register");
            lang.Register_InputUserName_text = Label(rp.username_input.gameObject, "Placeholder", "Please Input Your UserName");
            lang.Register_InputPSW_text = Label(rp.password_input.gameObject, "Placeholder", "Please Input Your Password");
            lang.Register_InputPSWAgain_text = Label(rp.password_input_again.gameObject, "Placeholder", "Please Input Password Again");
            lang.Register_BtnRegister_text = Label(rp.register.gameObject, "Text", "Register");
            lang.Register_BtnReturn_text = Label(back.gameObject, "Text", "Return");
            lang.Register_Map_text = Label(register.transform.Find("Map").gameObject, "Text", "Map");
            string[] maps = { "Desert", "LostCity", "Volcano", "Fortress", "WasteLand", "Prairie" };
            FieldInfo[] mapTexts = Enumerable.Range(1, 6).Select(i => typeof(ChangeLanguage).GetField("Register_MapItem" + i + "_text")).ToArray();
            for (int i = 0; i < 6; i++) mapTexts[i].SetValue(lang, Label(grounds.Maps[i].mapBtn.gameObject, "Text", maps[i]));

            // The army panels PlayerManager.Awake sizes its lists by.
            foreach (Type t in new[] { typeof(UIBingYingPanel), typeof(UIZhuangJiaCheJianPanel), typeof(UIZhanJiChangPanel) })
                Child(managers, t.Name, typeof(RectTransform), t);

            BuildPrefabs();
            // Pools the scripts name, each a child of PoolManager with a plain effect to copy.
            GameObject effect = Prefab("Effect", typeof(ParticleSystem));
            foreach (string name in PoolNames().Distinct())
                Child(pools.gameObject, name, typeof(ParticlePool)).GetComponent<ParticlePool>().fireSmokePrefab = effect;
        }

        /// <summary>
        /// The match panel the match button opens: the socket login (LoginManage), the difficulty
        /// buttons it shows, the match list, the battle log and the army list a row opens.
        /// </summary>
        static void BuildSocket(GameObject gameUI, MatchPlayerManage match)
        {
            GameObject fight = Hidden(gameUI, "FightStartPanel", typeof(RectTransform));
            match.fightStartPanel = fight;
            match.MatchButton.GetComponent<Button>().onClick.AddListener(() => fight.SetActive(true));
            Btn(fight, "Close", () => fight.SetActive(false));

            LoginManage login = Child(fight, "SocketLogin", typeof(RectTransform), typeof(LoginManage)).GetComponent<LoginManage>();
            login.userIdInput = Field(login.gameObject, "UserId");
            login.passWordInput = Field(login.gameObject, "PassWord");
            login.messageText = Label(login.gameObject, "Message");
            Btn(login.gameObject, "Register", login.OnClickRegister);
            Btn(login.gameObject, "Login", login.OnClickLogin);

            match.difficulty = login.matchGo = Hidden(fight, "Difficulty", typeof(RectTransform));
            Btn(match.difficulty, "VeryEasy", match.OnMatchVeryEasyButtonClick);
            Btn(match.difficulty, "Easy", match.OnMatchEasyButtonClick);
            Btn(match.difficulty, "Normal", match.OnMatchNormalButtonClick);
            Btn(match.difficulty, "Hard", match.OnMatchHardButtonClick);
            Btn(match.difficulty, "VeryHard", match.OnMatchVeryHardButtonClick);
            Btn(match.difficulty, "BattlesLog", match.OnBattlesLogClick);
            match.ChoosePlayers = Hidden(fight, "ChoosePlayers", typeof(RectTransform));
            match.matchList = Child(match.ChoosePlayers, "MatchList", typeof(RectTransform));
            Btn(match.ChoosePlayers, "Back", match.OnMatchButtonClick);
            match.battlesList = Child(fight, "BattlesList", typeof(RectTransform));
            GameObject row = Prefab("MatchPlayerItem", typeof(RectTransform), typeof(Image), typeof(Button), typeof(MatchPlayerItem));
            MatchPlayerItem item = row.GetComponent<MatchPlayerItem>();
            item.text = Label(row, "Text");
            row.GetComponent<Button>().onClick.AddListener(item.OnPlayerItemButtonClick);
            match.matchPlayerItem = row;

            // Hidden by its CanvasGroup (UIArmyCellList.Start) until a row's button shows it.
            UIArmyListPanel army = Child(fight, "ArmyList", typeof(RectTransform), typeof(CanvasGroup), typeof(UIArmyListPanel)).GetComponent<UIArmyListPanel>();
            UIArmyCellList cells = Child(army.gameObject, "Cells", typeof(RectTransform), typeof(UIArmyCellList)).GetComponent<UIArmyCellList>();
            army.list = cells.gameObject;
            cells.armyCellPrefab = Prefab("UIArmyCell", typeof(RectTransform), typeof(UIArmyCell));
            Field(cells.armyCellPrefab, "Count");
            Btn(army.gameObject, "Send", army.OnSendButtonDown);
            Btn(army.gameObject, "Close", army.OnCloseButtonDown);
        }

        static GameObject Tip(GameObject parent, string name)
        {
            GameObject tip = Hidden(parent, name, typeof(RectTransform), typeof(Image));
            Label(tip, "Text");
            return tip;
        }

        /// <summary>Pool names: the fixed ones the scripts look up, and each *PoolName field a prefab leaves empty, named after the field.</summary>
        static IEnumerable<string> PoolNames()
        {
            foreach (string n in new[] { "Army_ElectronicPool", "Building_ElectronicPool", "DuYe_BaoZha", "LieFengPool", "MagnetronBallPool",
                "MagnetronWavePool", "MechDaoDanPool", "ParticleShieldPool", "ShockWavePool" })
                yield return n;
            foreach (GameObject r in roots)
                foreach (var field in InspectorFields(r))
                    if (field.Value.FieldType == typeof(string) && field.Value.Name.EndsWith("PoolName"))
                    {
                        string v = (string)field.Value.GetValue(field.Key);
                        if (string.IsNullOrEmpty(v)) { v = field.Value.Name.Substring(0, field.Value.Name.Length - 4); field.Value.SetValue(field.Key, v); }
                        yield return v;
                    }
        }

        static void BuildPrefabs()
        {
            GameObject coin = Prefab("JinBi_particle", typeof(AudioSource), typeof(ParticleSystem), typeof(JinBiMove));
            coin.GetComponent<JinBiMove>().speed = 1;
            Building("JiDi", typeof(JiDi), BuildingTypeEnum.JiDi).GetComponent<JiDi>().JinBi = coin;
            Building("DianChang", typeof(DianChang), BuildingTypeEnum.DianChang);
            Building("HuaGongChang", typeof(HuaGongChang), BuildingTypeEnum.HuaGongChang);
            Building("DiBao", typeof(DiBao), BuildingTypeEnum.DiBao, true);
            Building("BingYing", typeof(BingYing), BuildingTypeEnum.BingYing);
            Building("ZhuangJiaCheJian", typeof(ZhuangJiaCheJian), BuildingTypeEnum.ZhuangJiaCheJian);
            Building("FangKongTa", typeof(FangKongTa), BuildingTypeEnum.FangKongTa, true);
            Building("BingGongChang", typeof(BingGongChang), BuildingTypeEnum.BingGongChang);
            Building("ZhanJiChang", typeof(ZhanJiChang), BuildingTypeEnum.ZhanJiChang);
            Building("ParticleLab", typeof(ParticleLab), BuildingTypeEnum.ParticleLab);
            Army("SpaceArmy", typeof(BuBing), DetailedArmyTypeEnum.SpaceArmy);
            Army("MachineGunRobot", typeof(BuBing), DetailedArmyTypeEnum.MachineGunRobot);
            Army("WarRobot", typeof(BuBing), DetailedArmyTypeEnum.WarRobot);
            Army("WarTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.WarTank);
            Army("DoubleBarreledTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.DoubleBarreledTank).GetComponent<ZhuangJiaChe>().initHp = 600;
            Army("MagnetronTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.MagnetronTank);
            Army("MissileTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.MissileTank);
            Army("LaserFighter", typeof(KongJun), DetailedArmyTypeEnum.LaserFighter);
            Army("Bomber", typeof(KongJun), DetailedArmyTypeEnum.Bomber);
            Army("SpaceFighter", typeof(KongJun), DetailedArmyTypeEnum.SpaceFighter);
        }

        static GameObject Unit(string name, string tag, Type status, Type kind)
        {
            GameObject g = Prefab(name, status, kind, typeof(CapsuleCollider));
            g.tag = tag;
            UnitStatus s = g.GetComponent<UnitStatus>();
            s.maxHp = s.currentHp = 100;
            GameObject hit = Child(g, "HitPoint", typeof(HitPoint));
            s.hitPoint = hit.GetComponent<HitPoint>();
            SetShader shader = Child(g, "Model", typeof(MeshRenderer), typeof(SetShader)).GetComponent<SetShader>();
            shader.yinYing = Child(shader.gameObject, "Shadow", typeof(MeshRenderer));
            shader.TempBuilding = Hidden(shader.gameObject, "TempBuilding", typeof(MeshRenderer));
            return g;
        }

        static GameObject Building(string name, Type kind, BuildingTypeEnum type, bool attacks = false)
        {
            GameObject g = Unit(name, "Building", typeof(BuildingStatus), kind);
            g.GetComponent<BuildingStatus>().type = type;
            g.GetComponent<BuildingStatus>().isThisUnitCanAttack = attacks;
            GameObject attack = Child(g, "UnitAttack", typeof(CapsuleCollider), typeof(BuildingAttack));
            attack.GetComponent<CapsuleCollider>().isTrigger = true;
            attack.layer = 2;
            return g;
        }

        static GameObject Army(string name, Type kind, DetailedArmyTypeEnum type)
        {
            GameObject g = Unit(name, "Army", typeof(ArmyStatus), kind);
            g.AddComponent<Rigidbody>();
            g.AddComponent<NavMeshAgent>();
            g.AddComponent<Animator>();
            g.AddComponent<AnimController>();
            g.AddComponent<ArmyMoveByNavMesh>();
            g.GetComponent<ArmyStatus>().detailedArmyType = type;
            GameObject attack = Child(g, "UnitAttack", typeof(CapsuleCollider), typeof(ArmyAttack));
            attack.GetComponent<CapsuleCollider>().isTrigger = true;
            attack.layer = 2;
            Child(attack, "Turret", typeof(RotateToTarget), typeof(UnitFire));
            return g;
        }

        // ---------------- the chat-room tutorial's scene ----------------

        static GameObject ChatCanvas()
        {
            GameObject canvas = Root("Canvas", typeof(RectTransform), typeof(Canvas));
            canvas.layer = 5;
            Label(Prefab("MsgText", typeof(RectTransform)), "Text");
            Resources.Register("MsgText", Resources.Load<GameObject>("MsgText").transform.GetChild(0).gameObject);
            return canvas;
        }

        static void BuildChatServer()
        {
            GameObject canvas = ChatCanvas();
            ChatRoomServer server = Child(canvas, "ChatRoomServer", typeof(RectTransform), typeof(ChatRoomServer)).GetComponent<ChatRoomServer>();
            server.MsgBox = Child(server.gameObject, "Content", typeof(RectTransform)).transform;
            server.TextPrefab = Resources.Load<GameObject>("MsgText");
        }

        /// <summary>A chat client, and the load-test tools that start many of them.</summary>
        static void BuildChatClient()
        {
            GameObject canvas = ChatCanvas();
            GameObject room = Child(canvas, "ChatRoomClient", typeof(RectTransform));
            Field(room, "Message");
            Child(room, "Content", typeof(RectTransform));
            ChatRoomClient client = room.AddComponent<ChatRoomClient>();
            Btn(room, "Connect", client.Connect);
            Btn(room, "Send", client.OnClickSendBtn);
            Btn(room, "Disconnect", client.DisconnectFromServer);
            MultipleClientTest many = Child(canvas, "MultipleClientTest", typeof(RectTransform), typeof(MultipleClientTest)).GetComponent<MultipleClientTest>();
            many.Input_Field = Field(many.gameObject, "Count");
            Btn(many.gameObject, "Create", many.CreateClients);
            Btn(many.gameObject, "Threads", many.GetThreadMaxLimit);
            MultipleAsynClientTest asyn = Child(canvas, "MultipleAsynClientTest", typeof(RectTransform), typeof(MultipleAsynClientTest)).GetComponent<MultipleAsynClientTest>();
            asyn.Input_Field = Field(asyn.gameObject, "Count");
            Btn(asyn.gameObject, "Create", asyn.CreateClients);
        }
    }
}
