/*
 * Builds the Contacts, Brochures, Links, Ops, QRScan, AR and Map scenes in code, taking their
 * content from JSON files in the data folder. Every scene but QRScan gets a canvas with a Back
 * button to Main, while QRScan's Back returns to the calling scene through SceneTransition.
 * Components are added with named references, and their events are wired to methods on other
 * components. JSON is read either into assets created by name and overwritten field by field with
 * JsonUtility, or through JObject and JArray where lists and names shape the objects. Shared
 * values such as countriesAsset and callerScene are handed to several scenes and link them.
 */
using System.Collections.Generic;
using System.Linq;
using Cydazo.Links;
using Newtonsoft.Json.Linq;
using SceneAgnostic;
using SuperToggles;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// The other scenes, each made as its scene file holds it; content comes from the data files.
    /// </summary>
    static partial class Scenes
    {
        /// <summary>
        /// Marker state shared by the AR scene's tweak panel and its Marker found and Marker lost
        /// buttons, which set its CurrentXP.
        /// </summary>
        static CurrentMarkerXP currentMarker;

        /// <summary>
        /// Provides the common canvas, so every scene built on it has a Back button to Main.
        /// </summary>
        static GameObject SceneCanvas()
        {
            var canvas = Obj("Canvas");
            SceneButton(canvas, "Back", "Main");
            return canvas;
        }

        static void Contacts()
        {
            var canvas = SceneCanvas();
            // Its OnCountryChanged is called by the listener wired at the end of this scene.
            var init = Add<CountryInitialization>(Obj("CountryInit", canvas), ("countriesAsset", countriesAsset));
            // managers.json holds a managers array and a default entry, and both are read through
            // Manager.
            var managers = JObject.Parse(Data("managers.json"));
            AreaManager Manager(JToken json)
            {
                // Each manager asset is named after its firstName and then overwritten with all
                // the fields of its JSON entry.
                var m = Asset<AreaManager>((string)json["firstName"]);
                JsonUtility.FromJsonOverwrite(json.ToString(), m);
                return m;
            }
            // The collection lists every entry of the managers array in file order; the default
            // entry goes to the card on its own as defaultAreaManager.
            var collection = Asset<AreaManagersCollection>("AreaManagers", ("countriesAsset", countriesAsset),
                ("managers", managers["managers"].Select(Manager).ToList()));
            var dropdown = Dropdown(canvas, "Country");
            // The dropdown is given countryIndex and countrySelected, the same event the card's
            // listener answers.
            var countries = Add<CountriesDropdown>(dropdown.gameObject, ("dropdown", dropdown), ("countryIndex", countryIndex), ("countrySelected", countrySelected), ("countriesAsset", countriesAsset));
            // Seek runs when editing of the Seek input ends, which the type command triggers.
            Wire(Input(canvas, "Seek").onEndEdit, countries, "Seek");
            var card = Obj("AreaManagerCard", canvas);
            // The card's name, email and avatar labels start empty.
            var cardScript = Add<AreaManagerCard>(card, ("managerName", Label(card, "Name", "")), ("managerEmail", Label(card, "Email", "")), ("managerTextAvatar", Label(card, "Avatar", "")),
                ("countriesAsset", countriesAsset), ("defaultAreaManager", Manager(managers["default"])), ("areaManagersCollection", collection));
            Button(card, "SendEmail", "Send Email", cardScript, "SendEmail");
            var listener = Add<ProjectEventListener>(card, ("Event", countrySelected), ("Response", new UnityEvent()));
            // Both targets answer the one Response: init's OnCountryChanged first, then the card's
            // SetCountry.
            Wire(listener.Response, init, "OnCountryChanged", cardScript, "SetCountry");
        }

        static void Brochures()
        {
            var canvas = SceneCanvas();
            // The machine asset takes its fields from machine.json and is passed to OpenPDF on
            // every click.
            var machine = Asset<CydazoMachine>("Machine");
            JsonUtility.FromJsonOverwrite(Data("machine.json"), machine);
            var dropdown = Dropdown(canvas, "BrochureLanguage");
            // The Open button starts with an empty label; MarketingLanguage gets its Text,
            // searching inactive children too, as buttonText.
            var open = Button(canvas, "Open", "");
            var marketing = Add<MarketingLanguage>(dropdown.gameObject, ("languageDropdown", dropdown), ("countriesAsset", countriesAsset), ("buttonText", open.GetComponentInChildren<Text>(true)));
            Wire(open.onClick, marketing, new object[] { "OpenPDF", machine });
        }

        static void Links()
        {
            var canvas = SceneCanvas();
            // templates.json maps template names to fields; the property called default becomes
            // defaultTemplate and all the others form the list.
            var templates = JObject.Parse(Data("templates.json"));
            ProductionData Template(JProperty p)
            {
                // Each template asset is named after its JSON property.
                var data = Asset<ProductionData>(p.Name);
                JsonUtility.FromJsonOverwrite(p.Value.ToString(), data);
                return data;
            }
            var dataTemplates = Asset<DataTemplates>("DataTemplates", ("defaultTemplate", Template(templates.Property("default"))),
                ("templates", templates.Properties().Where(p => p.Name != "default").Select(Template).ToList()));

            var details = Obj("MachineDetails", canvas, false);
            // Three cards, Card1 to Card3, each with a translated title, an icon and units and
            // value labels, are handed to MachineDataUICard as one array.
            var cards = Enumerable.Range(1, 3).Select(i =>
            {
                var c = Obj("Card" + i, details);
                return Add<ProductionDataUI>(c, ("titleText", Translated(c, "Title", null)), ("iconImage", Obj("Icon", c).AddComponent<Image>()),
                    ("unitsText", Label(c, "Units", "")), ("valueText", Label(c, "Value", "")));
            }).ToArray();
            Add<MachineDataUICard>(details, ("machineTitle", Label(details, "MachineTitle", "")), ("icon", Obj("MachineIcon", details).AddComponent<Image>()), ("cards", cards));
            // Close calls SetActive(false) on the details object itself.
            Button(details, "CloseDetails", "Close", details, new object[] { "SetActive", false });

            var machines = Obj("Machines", canvas);
            // buttons.json is an array: each entry's name serves as both object name and label,
            // its patterns become namingPatterns, and an icon value, when present, becomes a
            // sprite of that name, otherwise null.
            var buttons = JArray.Parse(Data("buttons.json")).Select(b =>
            {
                var button = Button(machines, (string)b["name"], (string)b["name"]).gameObject;
                var icon = (string)b["icon"] == null ? null : new Sprite { name = (string)b["icon"] };
                return Add<LinksMachineButton>(button, ("namingPatterns", b["patterns"].Values<string>().ToList()), ("icon", icon));
            }).ToList();
            var all = Add<LinksAllMachinesUI>(machines, ("machineDetails", details.GetComponent<MachineDataUICard>()), ("buttons", buttons));
            // The Links component gets the hidden loading toggable, the templates, the mock JSON,
            // the buttons' parent and an updatesInterval of 1.
            Add<Cydazo.Links.Links>(Obj("Links", canvas), ("loading", Toggable("Loading", canvas, false)), ("dataTemplates", dataTemplates),
                ("mockJSON", new TextAsset(Data("mock.json"))), ("allMachinesUI", all), ("updatesInterval", 1f),
                ("apiUrl", Server("/rest/Totem/GetData", "https://totem-data.example/rest/Totem/GetData")));

            // the static rows of one machine
            var panel = Obj("StaticData", canvas, false);
            // The row is built once, inactive, and becomes the UIList's rowTemplate; content is
            // the Content child's transform.
            var list = panel.AddComponent<UIList>();
            var row = Obj("Row", panel, false);
            Add<LinksDataRow>(row, ("icon", row.AddComponent<Image>()), ("dataText", Label(row, "Text", "")));
            list.rowTemplate = row;
            list.content = Obj("Content", panel).transform;
            // LinksManager is given the same endpoint as the Links component.
            var manager = Add<LinksManager>(panel, ("contentList", list), ("apiUrl", Server("/rest/Totem/GetData", "https://totem-data.example/rest/Totem/GetData")));
            Button(panel, "Close", "Close", manager, "Close");
            var linksMachine = Obj("GateMachine", canvas).AddComponent<LinksMachine>();
            linksMachine.linksData = JsonUtility.FromJson<LinksData>(Data("links-static.json"));
            // Each static entry gets a sprite named icon- plus its id, such as icon-3 for id 3.
            linksMachine.linksData.data.ForEach(e => e.icon = new Sprite { name = "icon-" + e.id });
            // One click makes the panel active first and then calls OpenWithMachine with the gate
            // machine.
            Button(canvas, "StaticRows", "Machine data", panel, new object[] { "SetActive", true }, manager, new object[] { "OpenWithMachine", linksMachine });
        }

        static void Ops()
        {
            var canvas = SceneCanvas();
            var status = Toggable("Status", canvas, false);
            // The switcher lives under the status view and holds the running and stopped states,
            // both starting hidden.
            var switcher = Obj("States", status.gameObject).AddComponent<SuperToggableSwitcher>();
            Label(Toggable("OPS Running", switcher.gameObject, false).gameObject, "Text", "OPS running");
            Label(Toggable("OPS Stopped", switcher.gameObject, false).gameObject, "Text", "OPS stopped");
            var register = Toggable("Register", canvas, false);
            // OPS gets callerScene, which QRScan's Back button also uses, together with opsId and
            // the status and register views.
            var ops = Add<OPS>(canvas, ("callerScene", callerScene), ("opsID", opsId), ("statusView", status), ("registerView", register),
                ("statusSwitcher", switcher), ("idInput", Input(register.gameObject, "Id")));
            // Scan is a scene button to QRScan whose click also calls ScanQR on OPS.
            Wire(SceneButton(register.gameObject, "Scan", "QRScan").GetComponent<Button>().onClick, ops, "ScanQR");
        }

        static void QRScan()
        {
            // This scene uses no SceneCanvas, because its Back returns to callerScene rather than
            // to Main.
            var canvas = Obj("Canvas");
            // The SceneTransition is looked up while the scene is built and is given the same
            // callerScene that OPS received as the scene to load.
            Button(canvas, "Back", "Back", Object.FindObjectOfType<SceneTransition>(), new object[] { "LoadScene", callerScene });
            var preview = Obj("Preview", canvas);
            var qrImage = Add<QRImage>(preview, ("image", preview.AddComponent<RawImage>()), ("rectTransform", preview.transform));
            var result = Obj("Result", canvas, false);
            // The scanner gets its event, the preview, a beep AudioSource and the shared qrResult,
            // which the controller below reads as well.
            var scanner = Add<ScanQR>(canvas, ("onQrFound", new UnityEvent()), ("qRImage", qrImage), ("Audio", Obj("Beep", canvas).AddComponent<AudioSource>()), ("qrResult", qrResult));
            // The controller gets the hidden result panel with its QRCode input, the scanner, the
            // popups manager, userData and the QR code endpoint.
            var ops = Add<OPSController>(Obj("OPSController", canvas), ("UI", result), ("qrID", Input(result, "QRCode")), ("qrResult", qrResult), ("scanQR", scanner),
                ("popupsManager", popups), ("userData", userData), ("url", Server("/api/QRCode/SendQRCode", "https://gate.example/api/QRCode/SendQRCode")));
            // A found code calls OnQrResult, and Scan again calls ScanAgain.
            Wire(scanner.onQrFound, ops, "OnQrResult");
            Button(result, "ScanAgain", "Scan again", ops, "ScanAgain");

            // the other readers, each behind its own buttons
            var readers = Obj("Readers", canvas);
            // Each reader writes to its own label named after it, such as VuforiaResult.
            Text Output(string name) => Label(readers, name + "Result", "");
            var camUi = Obj("QRCamUI", readers, false);
            // qrCam runs with debugOn set and shows results in QRCamResult; its hidden UI holds
            // the scan-again, close and cancel buttons.
            var qrCam = Add<qrCam>(readers, ("scanAgainButton", Button(camUi, "CamScanAgain", "Scan again")), ("UI", camUi), ("debugOn", true), ("debugResultText", Output("QRCam")));
            Button(readers, "OpenScanner", "Open scanner", qrCam, new object[] { "OpenScanner", true });
            Button(camUi, "CloseScanner", "Close scanner", qrCam, "CloseScanner");
            Button(camUi, "CancelScan", "Cancel", qrCam, "CancelQRREading");
            var detection = Add<QRDetection>(readers, ("OnQrReady", new StringUnityEvent()));
            // set_text is the Text.text setter, so a code reaching OnQrReady becomes the label's
            // text.
            Wire(detection.OnQrReady, Output("Detection"), "set_text");
            Button(readers, "Detect", "Detect", detection, "StartScanning");
            var vuforia = Add<QRVuforiaCam>(readers, ("OnQrReady", new StringUnityEvent()));
            Wire(vuforia.OnQrReady, Output("Vuforia"), "set_text");
            Button(readers, "VuforiaScan", "Vuforia scan", vuforia, "StartScanning");
            var camImage = Obj("WebCam", readers);
            // QRScanner shows the webcam in a RawImage and writes its result to ScannerResult.
            var webScanner = Add<QRScanner>(readers, ("camImage", camImage.AddComponent<RawImage>()), ("resultText", Output("Scanner")));
            Button(readers, "WebCamScan", "WebCam scan", webScanner, "StartScanning");
        }

        static void AR()
        {
            var canvas = SceneCanvas();
            // The 3D part sits under its own World root, outside the canvas.
            var world = new GameObject("World");
            var marker = Thing("Marker", world.transform, Vector3.zero);
            var augmentation = Thing("Augmentation", marker.transform, Vector3.zero);
            // The model is scaled to 0.4 by 0.2 by 0.3.
            Thing("Model", augmentation.transform, Vector3.zero, true).transform.localScale = new Vector3(0.4f, 0.2f, 0.3f);
            var machine = Asset<CydazoMachine>("GateMachine");
            // FieraMarkerExperience gets the gate machine, the augmentation transform, the marker
            // endpoint and a ModelTransformSaver added to the augmentation with modelName Gate.
            var xp = Add<FieraMarkerExperience>(marker, ("machine", machine), ("augmentation", augmentation.transform),
                ("apiUrl", Server("/api/Marker", "https://gate.example/api/Marker")), ("modelTransformSaver", Add<ModelTransformSaver>(augmentation, ("modelName", "Gate"))));
            var panel = Obj("TweakPanel", canvas);
            var axis = Dropdown(panel, "Axis");
            axis.AddOptions(new List<string> { "X", "Y", "Z" });
            var tweak = Add<ARTweakControlPanel>(panel, ("currentMarkerName", Label(panel, "MarkerName", "")), ("pos", Label(panel, "Position", "")),
                ("scale", Label(panel, "Scale", "")), ("bounds", Label(panel, "Size", "")), ("axisDropdown", new ARTweakControlPanel.AxisDropdown { dropdown = axis }), ("currentMarker", currentMarker));
            // The tweak panel starts disabled, and the marker buttons call OnCurrentMarkerChanged
            // on it.
            tweak.enabled = false;
            // Marker found sets currentMarker.CurrentXP to this experience through its setter and
            // then tells the panel; Marker lost sets it to null the same way.
            Button(canvas, "MarkerFound", "Marker found", currentMarker, new object[] { "set_CurrentXP", xp }, tweak, "OnCurrentMarkerChanged");
            Button(canvas, "MarkerLost", "Marker lost", currentMarker, new object[] { "set_CurrentXP", null }, tweak, "OnCurrentMarkerChanged");
            // Each hold button calls its start method on press and StopMove on release, so the
            // press and release commands bracket the motion.
            foreach (var start in new[] { "StartLeft", "StartRight", "StartLeftScale", "StartRightScale" })
            {
                var hold = Add<HoldButton>(Button(panel, start, start).gameObject);
                Wire(hold.onPress, tweak, start);
                Wire(hold.onRelease, tweak, "StopMove");
            }
            // This is the same saver handed to the experience above, found again for the Save and
            // Load buttons.
            var saver = augmentation.GetComponent<ModelTransformSaver>();
            Button(panel, "Send", "Send", tweak, "SendCurrentMarker");
            Button(panel, "Save", "Save", saver, "SaveTransformToFile");
            Button(panel, "Load", "Load", saver, "LoadTransformFromFile");
            var messages = Obj("Messages", canvas);
            // The message box starts hidden under Messages; MessagesUI gets its title and body
            // labels and the box itself as wrapper.
            var box = Obj("MessageBox", messages, false);
            Add<MessagesUI>(messages, ("title", Label(box, "Title", "")), ("body", Label(box, "Body", "")), ("wrapper", box));
        }

        static void Map()
        {
            var canvas = SceneCanvas();
            // A portrait viewport of 1080 by 1920 holds a 4000 by 2000 map, so the map is larger
            // than the view on both axes.
            var viewport = Obj("Viewport", canvas);
            ((RectTransform)viewport.transform).sizeDelta = new Vector2(1080, 1920);
            var map = Obj("Map", viewport);
            ((RectTransform)map.transform).sizeDelta = new Vector2(4000, 2000);
            // Adding the map to Watched lets Screen list its position, rotation and scale after
            // each command.
            Watched.Add(map.transform);
            var state = Label(canvas, "ZoomState", "idle");
            var scaler = Add<MapScaler>(canvas, ("map", map.transform), ("viewport", viewport.transform), ("OnStartZoom", new UnityEvent()), ("OnEndZoom", new UnityEvent()));
            // ZoomState starts as idle; OnStartZoom sets it to zooming and OnEndZoom sets it back
            // to idle.
            Wire(scaler.OnStartZoom, state, new object[] { "set_text", "zooming" });
            Wire(scaler.OnEndZoom, state, new object[] { "set_text", "idle" });
        }
    }
}
