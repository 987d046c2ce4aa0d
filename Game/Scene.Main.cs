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
            BuildCombat(managers, gameUI, ground, parentOfAll, pools);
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
            // The projectiles the fire pools of the same names hand out.
            Projectile("Bullet", typeof(Bullet));
            Projectile("DaoDan", typeof(DaoDan));
            Projectile("ZhaDan", typeof(BomberZhaDan));
            Army("SpaceArmy", typeof(BuBing), DetailedArmyTypeEnum.SpaceArmy, AttackTypeEnum.ZiDan);
            Army("MachineGunRobot", typeof(BuBing), DetailedArmyTypeEnum.MachineGunRobot, AttackTypeEnum.ZiDan, true);
            Army("WarRobot", typeof(BuBing), DetailedArmyTypeEnum.WarRobot, AttackTypeEnum.PaoDan);
            Army("WarTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.WarTank, AttackTypeEnum.PaoDan);
            Army("DoubleBarreledTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.DoubleBarreledTank, AttackTypeEnum.PaoDan).GetComponent<ZhuangJiaChe>().initHp = 600;
            Army("MagnetronTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.MagnetronTank, AttackTypeEnum.DianJi);
            Army("MissileTank", typeof(ZhuangJiaChe), DetailedArmyTypeEnum.MissileTank, AttackTypeEnum.DaoDan, true);
            GameObject laser = Army("LaserFighter", typeof(KongJun), DetailedArmyTypeEnum.LaserFighter, AttackTypeEnum.JiGuang, true);
            Child(laser.GetComponentInChildren<SetShader>(true).gameObject, "JiGuang", typeof(JiGuangFire)).GetComponent<JiGuangFire>().status = laser.GetComponent<UnitStatus>();
            Army("Bomber", typeof(KongJun), DetailedArmyTypeEnum.Bomber, AttackTypeEnum.BomberZhaDan);
            Army("SpaceFighter", typeof(KongJun), DetailedArmyTypeEnum.SpaceFighter, AttackTypeEnum.ZiDan, true);
            Weapon(Resources.Load<GameObject>("DiBao"), AttackTypeEnum.PaoDan, true, false);
            Weapon(Resources.Load<GameObject>("FangKongTa"), AttackTypeEnum.DaoDan, false, true);
        }

        static void Projectile(string name, Type kind)
        {
            GameObject g = Prefab(name, typeof(Rigidbody), typeof(SphereCollider), kind);
            g.GetComponent<SphereCollider>().isTrigger = true;
            g.GetComponent<SphereCollider>().radius = 0.005f;
            g.SetActive(false);
        }

        /// <summary>
        /// The unit's weapon, on its UnitAttack child as the attack scripts look it up: UnitFire with
        /// its fire pool, a turret that RotateToTarget turns, the muzzle, and for bullets the flash
        /// that runs BulletFire while shown.
        /// </summary>
        static void Weapon(GameObject unit, AttackTypeEnum type, bool ground, bool sky)
        {
            UnitStatus s = unit.GetComponent<UnitStatus>();
            s.attackType = type;
            s.isThisUnitCanAttack = true;
            s.isCanAttackUnitOnTheGround = ground;
            s.isCanAttackUnitInTheSky = sky;
            s.isAoeDamage = type == AttackTypeEnum.PaoDan || type == AttackTypeEnum.DianJi;
            GameObject attack = unit.GetComponentInChildren<UnitAttack>(true).gameObject;
            GameObject turret = Child(attack, "Turret", typeof(RotateToTarget));
            turret.GetComponent<RotateToTarget>().rotateSmooting = 5;
            turret.transform.localPosition = new Vector3(0, 0.02f, 0);
            UnitFire fire = attack.AddComponent<UnitFire>();
            fire.firePosition = Child(turret, "FirePoint").transform;
            fire.offFirePosition = Child(turret, "OffFirePoint").transform;
            fire.firePoolName = type == AttackTypeEnum.DaoDan ? "DaoDan" : type == AttackTypeEnum.BomberZhaDan ? "ZhaDan" : "Effect";
            if (type == AttackTypeEnum.ZiDan)
            {
                FireAnimationHide flash = Hidden(turret, "Fire", typeof(FireAnimationHide)).GetComponent<FireAnimationHide>();
                flash.delayTimeToHide = 0.2f;
                flash.bulletFire = attack.AddComponent<BulletFire>();
                flash.bulletFire.bulletPoolName = "Bullet";
                fire.fireAnimation = flash.gameObject;
            }
        }

        /// <summary>
        /// Commanding and fighting: the army HUD buttons, taps on the ground, the side containers the
        /// auto attack reads, the area-damage prefab and the projectile pools.
        /// </summary>
        static void BuildCombat(GameObject managers, GameObject gameUI, GameObject ground, GameObject parentOfAll, PoolManager pools)
        {
            C<OnMouseDownOnUnit>(ground);
            Existing<UISetPosition>(managers, "UISetPosition");
            Existing<DrawRectSelectionBox>(managers, "DrawRectSelectionBox");
            GameManager gm = managers.GetComponentInChildren<GameManager>(true);
            gm.AOEDamage = Prefab("AOEDamage", typeof(Rigidbody), typeof(SphereCollider), typeof(AOEDamage));
            gm.AOEDamage.GetComponent<Rigidbody>().isKinematic = true;
            gm.AOEDamage.GetComponent<SphereCollider>().isTrigger = true;
            gm.AOEDamage.GetComponent<SphereCollider>().radius = 0.05f;
            foreach (string name in new[] { "Bullet", "DaoDan", "ZhaDan" })
                pools.transform.Find(name).GetComponent<ParticlePool>().fireSmokePrefab = Resources.Load<GameObject>(name);

            WinOrLose wol = managers.GetComponentInChildren<WinOrLose>(true);
            wol.PlayerUnit = parentOfAll.transform.Find("PlayerUnit");
            wol.enemy = Child(parentOfAll, "Enemy").transform;
            managers.GetComponentInChildren<ChuanSongMen>(true).enemy = wol.enemy;

            UIManager ui = managers.GetComponentInChildren<UIManager>(true);
            ui.isRadio = true;
            GameObject army = Child(gameUI, "Army", typeof(RectTransform));
            Button all = Btn(army, "All");
            Label(all.gameObject, "Text", "ALL");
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
            splat.onClick.AddListener(splat.gameObject.AddComponent<SplatTool>().Splat);
        }

        /// <summary>The scene's one T, made under parent when no other part of the scene has made it.</summary>
        static T Existing<T>(GameObject parent, string name) where T : Component
        {
            foreach (GameObject r in roots)
            {
                T t = r.GetComponentInChildren<T>(true);
                if (t != null) return t;
            }
            return Child(parent, name, typeof(T)).GetComponent<T>();
        }

        static GameObject Unit(string name, string tag, Type status, Type kind)
        {
            GameObject g = Prefab(name, status, kind, typeof(CapsuleCollider), typeof(OnMouseDownOnUnit));
            g.tag = tag;
            g.GetComponent<CapsuleCollider>().radius = 0.02f;
            g.GetComponent<CapsuleCollider>().height = 0.06f;
            UnitStatus s = g.GetComponent<UnitStatus>();
            s.maxHp = s.currentHp = 100;
            GameObject hit = Child(g, "HitPoint", typeof(HitPoint));
            s.hitPoint = hit.GetComponent<HitPoint>();
            hit.transform.localPosition = new Vector3(0, 0.02f, 0);
            Child(hit, "Top"); Child(hit, "Centre");
            UnitUI ui = Child(g, "UnitUI", typeof(RectTransform), typeof(UnitUI)).GetComponent<UnitUI>();
            ui.hpSlider = Child(ui.gameObject, "HP", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
            ui.levelText = Label(ui.gameObject, "Level");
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

        /// <summary>Ground units walk by their agent, flying ones (KongJun) by their transform.</summary>
        static GameObject Army(string name, Type kind, DetailedArmyTypeEnum type, AttackTypeEnum attackType, bool sky = false)
        {
            GameObject g = Unit(name, "Army", typeof(ArmyStatus), kind);
            bool flies = kind == typeof(KongJun);
            g.AddComponent<Rigidbody>();
            g.AddComponent<Animator>();
            g.AddComponent<AnimController>();
            if (flies) g.AddComponent<ArmyMoveByTransform>();
            else
            {
                NavMeshAgent agent = g.AddComponent<NavMeshAgent>();
                agent.speed = 0.1f;
                agent.radius = 0.01f;
                g.AddComponent<ArmyMoveByNavMesh>();
            }
            g.GetComponent<ArmyStatus>().detailedArmyType = type;
            g.GetComponent<ArmyStatus>().isCanFly = flies;
            Hidden(g, "FenSan", typeof(SphereCollider)).GetComponent<SphereCollider>().radius = 0.02f;
            GameObject attack = Child(g, "UnitAttack", typeof(CapsuleCollider), typeof(ArmyAttack));
            attack.GetComponent<CapsuleCollider>().isTrigger = true;
            attack.layer = 2;
            Weapon(g, attackType, true, sky);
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
