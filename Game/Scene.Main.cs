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
            BuildHud(canvas, loginUI, gameUI, lang, uim, match);

            // The army panels PlayerManager.Awake sizes its lists by.
            foreach (Type t in new[] { typeof(UIBingYingPanel), typeof(UIZhuangJiaCheJianPanel), typeof(UIZhanJiChangPanel) })
                Child(managers, t.Name, typeof(RectTransform), t);

            BuildEffects(managers);
            BuildPrefabs();
            // Pools the scripts name, each a child of PoolManager with a plain effect to copy.
            GameObject effect = Prefab("Effect", typeof(ParticleSystem), typeof(HideParticle));
            foreach (string name in PoolNames().Distinct())
                Child(pools.gameObject, name, typeof(ParticlePool)).GetComponent<ParticlePool>().fireSmokePrefab = effect;
        }

        static GameObject Tip(GameObject parent, string name)
        {
            GameObject tip = Hidden(parent, name, typeof(RectTransform), typeof(Image));
            Label(tip, "Text");
            return tip;
        }

        /// <summary>
        /// The effects pack's fixed pools: explosions that hide after their time, and missiles that
        /// pass their collision to EffectSettings, which lays a short-lived debuff on the units in its radius.
        /// </summary>
        static void BuildEffects(GameObject managers)
        {
            Child(managers, "ExplosionPool", typeof(ExplosionPool)).GetComponent<ExplosionPool>().explosionPrefab =
                Prefab("Explosion", typeof(ParticleSystem), typeof(AudioSource), typeof(HideParticle));
            GameObject missile = Prefab("EffectDaoDan", typeof(EffectSettings), typeof(ResetDaoDan), typeof(DebuffOnEnemyFromCollision));
            EffectSettings settings = missile.GetComponent<EffectSettings>();
            settings.EffectRadius = 0.2f;
            settings.LayerMask = 1;
            DebuffOnEnemyFromCollision debuff = missile.GetComponent<DebuffOnEnemyFromCollision>();
            debuff.EffectSettings = settings;
            debuff.Effect = Prefab("Debuff", typeof(AddMaterialOnHit), typeof(DeadTime));
            GameObject projectile = Child(missile, "Projectile", typeof(Rigidbody), typeof(SphereCollider), typeof(OnRigidbodySendCollision), typeof(ResetPositionOnDiactivated));
            projectile.GetComponent<SphereCollider>().radius = 0.02f;
            projectile.layer = 2;
            projectile.GetComponent<ResetPositionOnDiactivated>().EffectSettings = settings;
            Child(managers, "DaoDanPool", typeof(DaoDanPool)).GetComponent<DaoDanPool>().daoDanPrefab = missile;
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

        /// <summary>
        /// The HUD's own buttons: language, help, hide HUD, FPS, the shop, the info panel, the portal,
        /// more games, the AR switch; with the labels ChangeLanguage rewrites on the panels they show.
        /// </summary>
        static void BuildHud(GameObject canvas, GameObject loginUI, GameObject gameUI, ChangeLanguage lang, UIManager uim, MatchPlayerManage match)
        {
            Label(Btn(loginUI, "Chinese", lang.OnClickBtnChinese).gameObject, "Text", "中文");
            Label(Btn(loginUI, "English", lang.OnClickBtnEnglish).gameObject, "Text", "English");

            GameObject panel = Child(gameUI, "SelectBtnPanel", typeof(RectTransform), typeof(CanvasGroup));
            lang.SelectBtnPanel_BtnRecharge_text = Label(Btn(panel, "Recharge", uim.OnClickRecharge).gameObject, "Text", "Store");
            lang.SelectBtnPanel_BtnMore_text = Label(Btn(panel, "More", uim.OnClickMore).gameObject, "Text", "More");
            lang.SelectBtnPanel_BtnExit_text = Label(gameUI.transform.Find("Exit").gameObject, "Text", "Exit");
            Button helpBtn = Btn(panel, "Help");
            UIHelp help = helpBtn.gameObject.AddComponent<UIHelp>();
            helpBtn.onClick.AddListener(help.SwitchHelp);
            lang.SelectBtnPanel_BtnHelp_text = Label(helpBtn.gameObject, "Text", "Help");
            help.Img_Help = Hidden(gameUI, "Img_Help", typeof(RectTransform), typeof(Image));
            // English pages first, the Chinese ones three slots after them.
            help.imgs = new[] { "Help1", "Help2", "Help3", "Help1_ch", "Help2_ch", "Help3_ch" }.Select(n => new Sprite { name = n }).ToArray();
            for (int i = 0; i < 3; i++) { int page = i; Btn(help.Img_Help, "Page" + (i + 1), () => help.Switch2Img(page)); }
            Btn(gameUI, "ChuanSongMen", uim.OnChuanSongMenButtonClick);
            uim.chuanSongMenPrefab = Prefab("Chuansongmen", typeof(BoxCollider));
            uim.chuanSongMenPrefab.GetComponent<BoxCollider>().size = Vector3.one * 0.1f;
            Child(gameUI, "FPS", typeof(RectTransform), typeof(Text), typeof(UIFps));

            GameObject infoPanel = Child(gameUI, "Info", typeof(RectTransform), typeof(CanvasGroup), typeof(InfoControl));
            InfoControl info = infoPanel.GetComponent<InfoControl>();
            info.Image = Child(infoPanel, "Image", typeof(RectTransform), typeof(Image));
            Label(info.Image, "Text");
            info._button_Off = Btn(infoPanel, "Off");
            info._button_On = Btn(infoPanel, "On");
            info._button_On.gameObject.SetActive(false);

            UIShowOrHideUI hide = Btn(gameUI, "HideUI").gameObject.AddComponent<UIShowOrHideUI>();
            hide.GetComponent<Button>().onClick.AddListener(hide.OnButtonClick);
            hide.canvasList.Add(panel.GetComponent<CanvasGroup>());
            hide.canvasList.Add(C<CanvasGroup>(gameUI.transform.Find("Resources").gameObject));
            hide.canvasList.Add(infoPanel.GetComponent<CanvasGroup>());
            CoinImgControl coin = gameUI.transform.Find("Resources").gameObject.AddComponent<CoinImgControl>();
            coin.coin_img = Child(coin.gameObject, "CoinImg", typeof(RectTransform), typeof(Image));
            coin.coin_speedx = coin.coin_speedy = 0.5f;
            coin.startTime = true;

            // The shop: the gift tab and the resource tab, each a list of items with a Deal button that buys nothing.
            GameObject shop = Child(canvas, "Shop", typeof(RectTransform), typeof(UIShowRecharge));
            UIShowRecharge recharge = shop.GetComponent<UIShowRecharge>();
            GameObject img = Hidden(shop, "Img_Recharge", typeof(RectTransform), typeof(Image));
            recharge.Img_Recharge = img.GetComponent<Image>();
            lang.ImgReCharge_text = Label(img, "Title", "Store");
            lang.ImgReCharge_text.gameObject.AddComponent<ZiTi>();
            Btn(img, "Close", recharge.OnClickBtn_ESC);
            recharge.Btn_CaiLiaoChongZhi = Btn(img, "Btn_CaiLiaoChongZhi", recharge.OnClickBtn_CaiLiaoChongZhi);
            recharge.Btn_CaiLiaoChongZhi.transform.localScale = Vector3.one * 0.8f;
            recharge.Btn_TeHuiLiBao = Btn(img, "Btn_TeHuiLiBao", recharge.OnClickBtn_TeHuiLiBao);
            lang.CaiLiaoCZBtn_text = Tab(recharge.Btn_CaiLiaoChongZhi, "Resources");
            lang.TeHuiLBBtn_text = Tab(recharge.Btn_TeHuiLiBao, "Giftbag");
            recharge.CaiLiaoChongZhi = Child(img, "CaiLiaoChongZhi", typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
            Text[] deals = new[] { "JB", "SJ", "DL", "YL" }.Select(n => Label(Btn(recharge.CaiLiaoChongZhi.gameObject, n).gameObject, "Text", "Deal")).ToArray();
            lang.SVCaiLiaoCZ_JB_text = deals[0]; lang.SVCaiLiaoCZ_SJ_text = deals[1]; lang.SVCaiLiaoCZ_DL_text = deals[2]; lang.SVCaiLiaoCZ_YL_text = deals[3];
            recharge.TeHuiLiBao = Child(img, "TeHuiLiBao", typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
            string[][] gifts = { new[] { "chuji", "ChargeDouble", "Primary gift bag" }, new[] { "zhongji", "Give 5%", "Intermediate gift bag" },
                new[] { "gaoji", "Give 8%", "Senior gift bag" }, new[] { "teji", "ChargeDouble", "Premium gift bag" },
                new[] { "chaoji", "Give 15%", "Super gift bag" }, new[] { "dingji", "ChargeDouble", "Top gift bag" } };
            foreach (string[] g in gifts)
            {
                GameObject item = Child(recharge.TeHuiLiBao.gameObject, g[0], typeof(RectTransform), typeof(Image));
                typeof(ChangeLanguage).GetField("SVTeHuiLB_" + g[0] + "Btn_text").SetValue(lang, Label(Btn(item, "Btn").gameObject, "Text", "Deal"));
                typeof(ChangeLanguage).GetField("SVTeHuiLB_" + g[0] + "ZS_text").SetValue(lang, Label(item, "ZS", g[1]));
                typeof(ChangeLanguage).GetField("SVTeHuiLB_" + g[0] + "Matname_text").SetValue(lang, Label(item, "Matname", g[2]));
            }

            // The AR switch: its Chinese image (shown in Chinese only) holds the start and confirm labels.
            UISwitchAR ar = Btn(gameUI, "AR").gameObject.AddComponent<UISwitchAR>();
            ar.GetComponent<Button>().onClick.AddListener(ar.Onclick);
            ar.AR_ch = lang.AR_ch = Hidden(ar.gameObject, "AR_ch", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            ar.start_ch = Label(ar.AR_ch.gameObject, "Start", "开始");
            ar.confirm_ch = Label(ar.AR_ch.gameObject, "Confirm", "确认");
            ar.confirm_ch.gameObject.SetActive(false);

            // Button animations: the match button plays its animator, the base's build button grows.
            PvpTrigger pvp = match.MatchButton.AddComponent<PvpTrigger>();
            match.MatchButton.AddComponent<Animator>();
            pvp.ChoosePlayerpanel = match.MatchButton;
            match.MatchButton.GetComponent<Button>().onClick.AddListener(pvp.OnClickTrigger);
            Btn(gameUI, "CreateBtn_JiDi").gameObject.AddComponent<AnimJiDiCtrl>();

            // A shop tab's label: tagged for DealFont, with its colour gradient.
            Text Tab(Button tab, string text)
            {
                Text t = Label(tab.gameObject, "Text", text);
                t.tag = "Text";
                t.gameObject.AddComponent<UICustomTextGradient>();
                tab.gameObject.AddComponent<DealFont>();
                return t;
            }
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
