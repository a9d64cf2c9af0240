using System.Collections.Generic;
using Branoro.Popups;
using Localization;
using SceneAgnostic;
using SuperToggles;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// The shared assets, made once as the project holds them, and the Main scene.
    /// </summary>
    static partial class Scenes
    {
        static PopupsManager popups;
        static UserData userData;
        static CountriesAsset countriesAsset;
        static CountriesData countriesData;
        static IntegerVariable countryIndex;
        static StringVariable callerScene, opsId, qrResult;
        static BooleanVariable pushEnabled, openedDirectly, firstLaunch;
        static ProjectEvent loggedInChanged, countrySelected;
        static AppSettings appSettings;

        static string Server(string path, string usual) => Program.Options.Server == null ? usual : Program.Options.Server + path;

        public static void Register()
        {
            popups = Asset<PopupsManager>("PopupsManager", ("testPopupData", Asset<PopupDataAsset>("TestPopup", ("popupData", new PopupData("Alerts work")))));
            countryIndex = Asset<IntegerVariable>("CurrentCountryIndex");
            countriesAsset = Asset<CountriesAsset>("Countries", ("currentCountryIndex", countryIndex));
            JsonUtility.FromJsonOverwrite(Data("countries.json"), countriesAsset);
            Set(countriesAsset, "translatedCountriesJson", new TextAsset(Data("countries.json")));
            countriesData = Asset<CountriesData>("CountriesData",
                ("countries_languages_json", new TextAsset(Data("countries_languages.json"))),
                ("countries_json", Resources.Load("countries")));
            countriesData.countries = countriesAsset.Countries.ConvertAll(c => new CountryEntry { code = c.code, name = c.countryName.GetDefaultLanguageString() });
            StringVariable Var(string name) => Asset<StringVariable>(name);
            var vars = new UserVars
            {
                name = Var("name"), surname = Var("surname"), email = Var("email"), password = Var("password"),
                activity = Var("activity"), company = Var("company"), role = Var("role"), device_token = Var("device_token"), os = Var("os"),
                countryIndex = countryIndex, rememberme = Asset<BooleanVariable>("rememberme")
            };
            userData = Asset<UserData>("UserData", ("userVars", vars), ("countriesData", countriesData));
            callerScene = Var("callerScene"); opsId = Var("opsID"); qrResult = Var("qrResult");
            pushEnabled = Asset<BooleanVariable>("pushEnabled", ("Value", true));
            openedDirectly = Asset<BooleanVariable>("openedDirectly");
            firstLaunch = Asset<BooleanVariable>("firstLaunch", ("Value", Program.Options.FirstLaunch));
            loggedInChanged = Asset<ProjectEvent>("LoggedInChanged");
            countrySelected = Asset<ProjectEvent>("CountrySelected");
            appSettings = Asset<AppSettings>("AppSettings", ("debugMode", Program.Options.DebugMode));
            currentMarker = Asset<CurrentMarkerXP>("CurrentMarkerXP");

            UnityEngine.SceneManagement.SceneManager.RegisterScene("Main", MainScene);
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Contacts", Contacts);
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Brochures", Brochures);
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Links", Links);
            UnityEngine.SceneManagement.SceneManager.RegisterScene("OPS", Ops);
            UnityEngine.SceneManagement.SceneManager.RegisterScene("QRScan", QRScan);
            UnityEngine.SceneManagement.SceneManager.RegisterScene("AR", AR);
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Machine", Machine);
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Map", Map);
        }

        static SuperToggable Toggable(string name, GameObject parent, bool on) => Obj(name, parent, on).AddComponent<SuperToggable>();

        static GameObject SceneButton(GameObject parent, string name, string scene, string permission = "p")
        {
            var b = Button(parent, name, name);
            var ui = Add<SceneTransitionUI>(b.gameObject, ("sceneName", scene));
            Add<SceneTransitionMenuButton>(b.gameObject, ("icon", b.image), ("label", b.GetComponentInChildren<Text>(true)), ("btn", b), ("permissionLevel", permission));
            Wire(b.onClick, ui, "StartTransition");
            return b.gameObject;
        }

        static void MainScene()
        {
            var sceneTransition = Object.FindObjectOfType<SceneTransition>();
            if (!sceneTransition)
            {
                var transition = Obj("SceneTransition");
                var ripple = Thing("Ripple", transition.transform, Vector3.zero).AddComponent<Animator>();
                sceneTransition = Add<SceneTransition>(transition, ("ripple", ripple), ("enlargingAnimation", new AnimationClip { name = "enlarge", length = 0.5f }));
            }
            Add<TestRipple>(Obj("TestRipple"), ("ripple", sceneTransition.ripple), ("enlargingAnimation", sceneTransition.enlargingAnimation));
            var canvas = Obj("Canvas");

            var language = Dropdown(canvas, "Language");
            Add<LanguageDropdown>(language.gameObject, ("dropdown", language));
            Wire(language.onValueChanged, language.gameObject.AddComponent<ChangeLanguageComponent>(), "ChangeLanguage");
            Translated(canvas, "Title", Words("Welcome", "Willkommen", "Benvenuto", "Bienvenue", "Добро пожаловать", "Bem-vindo"));
            Translated(canvas, "Subtitle", WordsAsset("Subtitle", "Bending machines", "Biegemaschinen", "Piegatrici", "Plieuses", "Гибочные станки", "Dobradeiras").translatableString);
            Translated(canvas, "Hint", Words("Tap a module", null, "Tocca un modulo"));

            // popups: the Alert handler spawns a copy of the alert view
            var popupsObject = Obj("Popups", canvas);
            var spawner = popupsObject.AddComponent<PopupSpawner>();
            var template = Obj("Alert", popupsObject, false);
            var alert = Add<AlertView>(template, ("body", Label(template, "Body", "")));
            Set(alert, "okButton", Button(template, "OK", "OK", alert, "OK").GetComponentInChildren<Text>(true));
            Set(spawner, "popupViewTemplate", alert);
            var onDisplay = new PopupDataEvent();
            Wire(onDisplay, spawner, "SpawnPopup");
            Add<PopupHandler>(popupsObject, ("type", PopupType.Alert), ("manager", popups), ("onDisplay", onDisplay));
            var onOk = new PopupDataEvent();
            Wire(onOk, popups, "DebugPopupData");
            var info = Asset<PopupDataLocalizedAsset>("InfoPopup", ("type", PopupType.Alert),
                ("popupBody", Words("Scan a machine to see its data", "Scannen Sie eine Maschine", "Scansiona una macchina", "Scannez une machine", "Отсканируйте станок", "Escaneie uma máquina")),
                ("okButton", WordsAsset("OkText", "OK", "OK", "Va bene", "D'accord", "Хорошо", "Certo")),
                ("cancelButton", WordsAsset("CancelText", "Cancel", "Abbrechen", "Annulla", "Annuler", "Отмена", "Cancelar")),
                ("onOkClick", onOk));
            var bridge = Asset<PopupTranslationBridge>("PopupBridge", ("popupsManager", popups));
            Button(canvas, "Info", "Info", bridge, new object[] { "DisplayPopup", info });

            // messages
            var messages = Obj("Messages", canvas);
            messages.AddComponent<MessagesManager>();
            var box = Obj("MessageBox", messages, false);
            Add<MessagesUI>(messages, ("title", Label(box, "Title", "")), ("body", Label(box, "Body", "")), ("wrapper", box));
            Button(box, "Close", "Close", box, new object[] { "SetActive", false });

            var debugTools = Obj("DebugTools", canvas);
            Add<DebugOnly>(debugTools, ("appSettings", appSettings), ("debugGameObject", new List<GameObject>()));
            Label(debugTools, "DebugInfo", "Debug build");
            var debugger = debugTools.AddComponent<ProjectEventDebugger>();
            var debugListener = Add<ProjectEventListener>(debugTools, ("Event", loggedInChanged), ("Response", new UnityEvent()));
            Wire(debugListener.Response, debugger, new object[] { "DebugEvent", userData.UserVars.email });

            var startup = Add<Startup>(Obj("Startup", canvas), ("OnStartUp", new UnityEvent()));
            Wire(startup.OnStartUp, debugger, "DebugEvent");
            var welcome = Obj("Welcome", canvas);
            Add<ShowOnlyOnFirstLaunchController>(welcome, ("firstLaunchWorkflow", firstLaunch), ("showOnlyWhenFirstLaunch", new List<GameObject> { Label(welcome, "FirstLaunchTips", "Swipe to explore").gameObject }));

            // push notifications and the toggle that turns them on and off
            var pushes = Add<PushNotifications>(Obj("Notifications", canvas), ("deviceToken", userData.UserVars.device_token), ("os", userData.UserVars.os), ("popupsManager", popups), ("pushEnabled", pushEnabled));
            var push = Toggle(canvas, "Push", pushEnabled.Value);
            Add<ToggleRed>(push.gameObject, ("background", Obj("Background", push.gameObject).AddComponent<Image>()), ("handle", Obj("Handle", push.gameObject).transform));
            Wire(push.onValueChanged, pushEnabled, "set_Value", pushes, "EnablePush");

            Add<CountryInitialization>(Obj("CountryInit", canvas), ("countriesAsset", countriesAsset));

            // the menu of modules, with their permission levels
            var menu = Obj("Menu", canvas);
            var modules = Toggable("Modules", menu, false);
            var selector = Toggable("ARSelector", canvas, false);
            var mainMenu = Add<MainMenu>(menu, ("menuButtonBackground", Obj("MenuBackground", menu).AddComponent<Image>()));
            var menuButton = Button(menu, "MenuButton", "Menu", mainMenu, "OpenMenu", modules, new object[] { "set_IsOn", true });
            mainMenu.menuButton = menuButton.image;
            Button(modules.gameObject, "CloseMenu", "Close", mainMenu, "CloseMenu", modules, new object[] { "set_IsOn", false });
            var moduleButtons = new List<SceneTransitionMenuButton>();
            foreach (var (scene, level) in new[] { ("Contacts", "p"), ("Brochures", "p"), ("Links", "c"), ("OPS", "c"), ("Map", "p") })
                moduleButtons.Add(SceneButton(modules.gameObject, scene, scene, level).GetComponent<SceneTransitionMenuButton>());
            Button(modules.gameObject, "3D", "3D", modules, new object[] { "set_IsOn", false }, selector, new object[] { "set_IsOn", true });
            Set(mainMenu, "appModules", moduleButtons);
            Button(canvas, "AR3D", "AR 3D", openedDirectly, new object[] { "set_Value", true }, selector, new object[] { "set_IsOn", true });
            var selectorMenu = Add<Ar3DSelectorMenu>(selector.gameObject, ("openedDirectly", openedDirectly), ("ownToggable", selector), ("sceneTransitionToggable", modules));
            Button(selector.gameObject, "Back", "Back", selectorMenu, "Back");
            moduleButtons.Add(SceneButton(selector.gameObject, "AR", "AR", "c").GetComponent<SceneTransitionMenuButton>());
            SceneButton(selector.gameObject, "Machine", "Machine");

            UserCanvas(canvas, mainMenu);
        }

        /// <summary>Login, registration, password reminder and logout, switched by the user button.</summary>
        static void UserCanvas(GameObject canvas, MainMenu mainMenu)
        {
            var vars = userData.UserVars;
            var userCanvas = Obj("UserCanvas", canvas);
            var uis = userCanvas.AddComponent<UserUIs>();
            var manager = Add<UserManager>(Obj("UserManager", canvas), ("userData", userData), ("popupsManager", popups), ("loggedInChanged", loggedInChanged),
                ("url", Server("/api/User/", "https://gate.example/api/User/")));

            var login = Obj("Login", userCanvas, false);
            var form = Add<LoginForm>(login, ("emailInput", Input(login, "Email")), ("passwordInput", Input(login, "Password")),
                ("remembermeToggle", Toggle(login, "RememberMe", false)), ("userData", userData), ("onStartLogin", new UnityEvent()));
            Wire(form.onStartLogin, manager, "Login");
            Button(login, "LoginButton", "Login", form, "Login");
            Button(login, "ToSignin", "Register", uis, new object[] { "SwitchUI", "Signin" });
            Button(login, "ToRecovery", "Forgot password", uis, new object[] { "SwitchUI", "PasswordRecovery" });

            var signin = Obj("Signin", userCanvas, false);
            var email = Input(signin, "Email");
            email.gameObject.AddComponent<InputFieldValidationEmail>();
            var password = Input(signin, "Password");
            var repeat = Input(signin, "PasswordRepeat");
            Add<InputFieldValidationSamePassword>(repeat.gameObject, ("other", password));
            var country = Dropdown(signin, "Country");
            Add<CountriesDropdown>(country.gameObject, ("dropdown", country), ("countryIndex", countryIndex), ("countrySelected", countrySelected), ("countriesAsset", countriesAsset));
            var activity = Dropdown(signin, "Activity");
            var companyLabel = Translated(signin, "CompanyLabel", Words("Company"));
            var company = Input(signin, "Company");
            var roleRow = Obj("RoleRow", signin);
            var role = Input(roleRow, "Role");
            var name = Input(signin, "Name");
            var surname = Input(signin, "Surname");
            var privacy = Toggle(signin, "Privacy", false);
            Add<InputValidationRequiredCheckbox>(privacy.gameObject, ("toggle", privacy));
            ActivityDropdown.ActivityOptions Option(string key, string[] option, string[] label, bool role) =>
                new ActivityDropdown.ActivityOptions { option = WordsAsset(key, option), companyLabel = WordsAsset(key + ".label", label), showRole = role };
            var activityDropdown = Add<ActivityDropdown>(activity.gameObject, ("dropdown", activity), ("companyLabel", companyLabel), ("roleRow", roleRow), ("activityVar", vars.activity),
                ("options", new List<ActivityDropdown.ActivityOptions>
                {
                    Option("manufacturer", new[] { "Manufacturer", "Hersteller", "Produttore", "Fabricant", "Производитель", "Fabricante" }, new[] { "Company", "Firma", "Azienda", "Entreprise", "Компания", "Empresa" }, true),
                    Option("dealer", new[] { "Dealer", "Händler", "Rivenditore", "Revendeur", "Дилер", "Revendedor" }, new[] { "Shop", "Geschäft", "Negozio", "Magasin", "Магазин", "Loja" }, true),
                    Option("student", new[] { "Student", "Student", "Studente", "Étudiant", "Студент", "Estudante" }, new[] { "School", "Schule", "Scuola", "École", "Школа", "Escola" }, false),
                }));
            Wire(activity.onValueChanged, activityDropdown, "OnValueChanged");
            foreach (var (field, variable) in new[] { (email, vars.email), (password, vars.password), (company, vars.company), (role, vars.role), (name, vars.name), (surname, vars.surname) })
                Wire(field.onValueChanged, variable, "set_Value");
            var register = Add<RegistrationForm>(signin, ("emailInput", email), ("passwordInput", password), ("passwordRepeatInput", repeat), ("countryDropdown", country),
                ("nameInput", name), ("surnameInput", surname), ("companyNameInput", company), ("companyRoleInput", role), ("popupsManager", popups),
                ("scrollRect", signin.AddComponent<ScrollRect>()), ("onFormValid", new UnityEvent()));
            Wire(register.onFormValid, manager, "SignIn");
            var submit = Button(signin, "Submit", "Register", register, "SignIn");
            Add<FormValidation>(signin, ("submitButton", submit));

            var recovery = Obj("PasswordRecovery", userCanvas, false);
            Add<PasswordRecoveryUI>(recovery, ("email1", Input(recovery, "Email")), ("email2", Input(recovery, "EmailRepeat")),
                ("btn", Button(recovery, "Send", "Send reminder")), ("userManager", manager));

            var logout = Obj("Logout", userCanvas, false);
            var logoutMenu = Add<LogoutMenu>(logout, ("userManager", manager), ("removeUserDataToggle", Toggle(logout, "RemoveData", false)));
            Button(logout, "LogoutButton", "Logout", logoutMenu, "Logout");
            Button(logout, "Quit", "Quit", logoutMenu, "QuitApp");
            foreach (var panel in new[] { login, signin, recovery, logout })
                Button(panel, "Close", "Close", uis, new object[] { "SwitchUI", "" });
            Set(uis, "loginWrapper", login); Set(uis, "signinWrapper", signin); Set(uis, "passwordRecoveryWrapper", recovery);

            var userButton = Button(canvas, "User", "Login");
            var buttonScript = Add<UserButton>(userButton.gameObject, ("userCanvasSwitcher", uis), ("mainMenu", mainMenu), ("userManager", manager));
            var listener = Add<ProjectEventListener>(userButton.gameObject, ("Event", loggedInChanged), ("Response", new UnityEvent()));
            Wire(listener.Response, buttonScript, "SetLoggedIn", uis, new object[] { "SwitchUI", "" });
        }
    }
}
