// Scene "Main", its unlock part: the code / purchase screen (RedemptionScreen), the store alerts (IAPHandler),
// the code screen with no puzzle chosen (RedemptionScreen_NoSelection) and the device key screen (AuthCheck).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    public static partial class MainScene
    {
        /// <summary>
        /// Builds one alert or code-check window: an inactive child with the given name and a
        /// "Message" label carrying the text and localisation key. Every window in this file goes
        /// through it, so each has its message under the same child name.
        /// </summary>
        static GameObject Window(GameObject parent, string name, string text, string key)
        {
            var w = Go(name, parent, false);
            Label(w, "Message", text, key);
            return w;
        }

        /// <summary>
        /// Each name is used three ways: as the window object's name, as the field on the screen
        /// component that gets the window, and as the message's key. Six of the nine start with
        /// "CR_Bad", and only those get an OK button.
        /// </summary>
        static readonly string[] CodeWindowNames = { "CR_Busy", "CR_CodeValid", "CR_Bad_NoMoreUses", "CR_Bad_NoInternet", "CR_Bad_InvalidCode", "CR_Bad_CodeTooShort", "CR_Bad_CodeTooLong", "CR_Good_Success", "CR_Bad_ErrorRedeeming" };

        /// The code check's windows, fields of the same names on both code screens; each bad one closes with its OK button.
        static Dictionary<string, GameObject> CodeWindows(MonoBehaviour screen, GameObject parent)
        {
            // The window text is left empty, so each message comes from its key. ToDictionary
            // throws on a duplicate name, so each entry in CodeWindowNames must be distinct.
            var windows = CodeWindowNames.ToDictionary(n => n, n => Window(parent, n, "", n));
            foreach (var w in windows)
            {
                // Set assigns by field name, so both screen components must declare a field for
                // every name in CodeWindowNames.
                Set(screen, w.Key, w.Value);
                // The OK button shows nothing and hides only its own window, which returns the
                // user to the code input underneath.
                if (w.Key.StartsWith("CR_Bad")) Label(ShowHide(w.Value, "OkButton", null, new[] { w.Value }), "Label", "OK", "OK");
            }
            // These two labels sit inside their windows and fill in the puzzle type. They are
            // wired by field name, like the windows.
            Set(screen, "CR_Label_CodeValid_TypeUses", Label(windows["CR_CodeValid"], "TypeUses"));
            Set(screen, "CR_Label_GoodSuccess_Type", Label(windows["CR_Good_Success"], "Type"));
            return windows;
        }

        /// The store alerts (IAPHandler) under the UI root: shared with the periodic table's key gate.
        internal static void StoreAlerts(GameObject parent)
        {
            // The handler gets its own root object, while its alert container "IAPAlerts" hangs
            // under the given parent. The alerts below read the container back from mLocalMenu.
            var iap = Add<IAPHandler>(Go("IAPHandler"), h => h.mLocalMenu = Go("IAPAlerts", parent));
            var alerts = iap.mLocalMenu;
            // Ten alerts are built. Only the eight below, from AlertPurchaseFail on, get an OK
            // button; the processing and checking alerts have none.
            iap.alertProcessing = Window(alerts, "AlertProcessing", "Processing...", "IAP_Processing");
            iap.alertCheckingPurchase = Window(alerts, "AlertCheckingPurchase", "Checking your purchases...", "IAP_Checking");
            iap.alertCannotPurchase = Window(alerts, "AlertCannotPurchase", "Purchases need an internet connection", "IAP_CannotPurchase");
            iap.alertPurchaseFail = Window(alerts, "AlertPurchaseFail", "The purchase failed", "IAP_PurchaseFail");
            iap.alertPurchaseCancelled = Window(alerts, "AlertPurchaseCancelled", "The purchase was cancelled", "IAP_PurchaseCancelled");
            iap.alertPurchaseSuccessful = Window(alerts, "AlertPurchaseSuccessful", "Thank you for your purchase", "IAP_PurchaseSuccessful");
            iap.alertPurchaseRestored = Window(alerts, "AlertPurchaseRestored", "Your purchase was restored", "IAP_PurchaseRestored");
            iap.alertRestoreFailed = Window(alerts, "AlertRestoreFailed", "The restore failed", "IAP_RestoreFailed");
            iap.alertPurchaseNotFound = Window(alerts, "AlertPurchaseNotFound", "No purchase of this puzzle was found", "IAP_PurchaseNotFound");
            iap.alertStoreListFail = Window(alerts, "AlertStoreListFail", "The store list failed", "IAP_StoreListFail");
            // Each OK button calls one of four handler methods: a good and a bad one for purchase,
            // and a good and a bad one for restore, plus ButtonOtherBad. The not-found alert
            // shares ButtonRestoreBad with the failed restore.
            Label(Button(iap.alertPurchaseSuccessful, "OkButton", iap, "ButtonPurchaseGood"), "Label", "OK", "OK");
            Label(Button(iap.alertPurchaseFail, "OkButton", iap, "ButtonPurchaseBad"), "Label", "OK", "OK");
            Label(Button(iap.alertPurchaseRestored, "OkButton", iap, "ButtonRestoreGood"), "Label", "OK", "OK");
            Label(Button(iap.alertRestoreFailed, "OkButton", iap, "ButtonRestoreBad"), "Label", "OK", "OK");
            Label(Button(iap.alertPurchaseNotFound, "OkButton", iap, "ButtonRestoreBad"), "Label", "OK", "OK");
            foreach (var w in new[] { iap.alertCannotPurchase, iap.alertPurchaseCancelled, iap.alertStoreListFail })
                Label(Button(w, "OkButton", iap, "ButtonOtherBad"), "Label", "OK", "OK");
        }

        /// The device key screen's contents on an (inactive) object: its title, the key input and Buy/Restore.
        internal static GameObject DeviceKey(GameObject device)
        {
            // The title has no text of its own; its wording comes from the key.
            Label(device, "Title", "", "DeviceKeyTitle");
            // The component is added disabled. The reason is given in BuildUnlock's comment about
            // OnEnable.
            var auth = Add<AuthCheck>(device, a => a.enabled = false);
            // Submitting the key input calls OnCodeSubmit on the same AuthCheck, whose codeEntry
            // is this input.
            auth.codeEntry = Add<UIInput>(Go("KeyInput", device), i => { i.label = Label(i.gameObject, "Label"); i.onSubmit.Add(Call(auth, "OnCodeSubmit")); });
            Label(Button(device, "PurchaseKeyButton", auth, "PurchaseKey"), "Label", "Buy", "Buy");
            Label(Button(device, "RestoreKeyButton", auth, "RestoreKey"), "Label", "Restore", "Restore");
            return device;
        }

        /// <summary>
        /// Builds the unlock screens under uiRoot and wires them to the main controller.
        /// main.screen_SelectBuildPuzzle must already hold a SelectBuildPuzzleController, because
        /// its menu and selections are read further down.
        /// </summary>
        static partial void BuildUnlock(MainController main, ContentManager content)
        {
            var screen = main.screen_CodeRedemptionAndIAP = Go("CodeRedemptionAndIAP", uiRoot, false);
            var r = Add<RedemptionScreen>(screen);
            r.mainController = main;
            // The new-node marks live under uiRoot rather than the unlock screen, so they stay
            // independent of whether that screen is shown.
            r.newNodeController = Add<NewNodeController>(Go("NewNodes", uiRoot));
            // One inactive node is made per PuzzleType name, in enum order. For a type named X,
            // the node is called "New_X".
            r.newNodeController.newNodes = System.Enum.GetNames(typeof(CodeRedemption.PuzzleType)).Select(n => Go("New_" + n, r.newNodeController.gameObject, false)).ToArray();
            var examples = Go("Examples", screen);
            // One preview texture per puzzle, in Puzzles order. Each is named after the puzzle and
            // loaded under the name plus "_Preview".
            r.digitalPuzzlesExamples = Puzzles.Select(p => Texture(examples, p.name, p.name + "_Preview").gameObject).ToArray();

            // code or purchase
            r.Screen_CodeOrIAP = Go("CodeOrIAP", screen);
            // Of the five sub-screens, only CodeOrIAP starts active. The other four stay hidden
            // until a button reveals them.
            r.Screen_CodeRedemption = Go("CodeRedemption", screen, false);
            r.Screen_IAP = Go("IAP", screen, false);
            r.Screen_SelectIAP = Go("SelectIAP", screen, false);
            r.Screen_UnlockSuccess = Go("UnlockSuccess", screen, false);
            // The Code and Buy buttons each swap the choice screen for their own sub-screen.
            Label(ShowHide(r.Screen_CodeOrIAP, "CodeButton", new[] { r.Screen_CodeRedemption }, new[] { r.Screen_CodeOrIAP }), "Label", "Code", "Code");
            Label(ShowHide(r.Screen_CodeOrIAP, "BuyButton", new[] { r.Screen_IAP }, new[] { r.Screen_CodeOrIAP }), "Label", "Buy", "Buy");
            // Close hides the whole unlock screen, with whichever sub-screen was showing.
            ShowHide(screen, "CloseButton", null, new[] { screen });
            // Each time the screen is enabled, the code-or-buy choice is shown again and the other
            // four sub-screens are hidden. A later visit therefore does not reopen where the last
            // one stopped.
            Add<ToggleChildrenOnEnable>(screen, t => { t.showThese = new[] { r.Screen_CodeOrIAP }; t.hideThese = new[] { r.Screen_CodeRedemption, r.Screen_IAP, r.Screen_SelectIAP, r.Screen_UnlockSuccess }; });

            // code entry and its windows
            var code = r.Screen_CodeRedemption;
            // Submitting the code calls EnterCode on the RedemptionScreen.
            r.codeInput = Add<UIInput>(Go("CodeInput", code), i => { i.label = Label(i.gameObject, "Label"); i.onSubmit.Add(Call(r, "EnterCode")); });
            // The dictionary CodeWindows returns is not needed here, because the windows already
            // reach the screen through its fields.
            CodeWindows(r, code);

            // purchase: the puzzle list to choose from, then buy or restore
            r.Screen_SelectIAP.SetActive(true);
            // The puzzle buttons are built while the list is active, and the list is switched off
            // again afterwards so it starts hidden like its siblings. A puzzle named P gives a
            // button called "PIAP".
            for (int i = 0; i < Puzzles.Length; i++) PuzzleButton(r.Screen_SelectIAP, i, r).name = Puzzles[i].name + "IAP";
            r.Screen_SelectIAP.SetActive(false);
            Label(Button(r.Screen_IAP, "PurchaseButton", r, "PurchaseIAP"), "Label", "Buy", "Buy");
            Label(Button(r.Screen_IAP, "RestoreButton", r, "RestoreIAP"), "Label", "Restore", "Restore");

            // unlocked
            var success = r.Screen_UnlockSuccess;
            r.label_UnlockSuccess = Label(success, "Title");
            // The Explore and Build buttons keep their labels in fields with no text set here, so
            // the screen can fill them in.
            r.label_UnlockSuccessExplore = Label(Button(success, "ExploreButton", r, "PlayWithUnlockedPuzzle"), "Label");
            r.label_UnlockSuccessBuild = Label(Button(success, "BuildButton", r, "BuildUnlockedPuzzle"), "Label");
            r.textureThumbnail_UnlockSuccess = Texture(success, "Thumbnail");
            Label(Button(success, "OkButton", r, "ConfirmSuccessfulUnlock"), "Label", "OK", "OK");
            // The unlock screen borrows the build-puzzle menu, so that after an unlock it can use
            // the same category menu and selections.
            var build = main.screen_SelectBuildPuzzle.GetComponent<SelectBuildPuzzleController>();
            r.buildPuzzleSelectionMenu = build.puzzleCategory;
            r.buildPuzzleSelections = build.puzzleCategorySelections;

            // the store alerts
            StoreAlerts(uiRoot);

            // the main menu's code button: the code screen with no puzzle chosen
            var menu = main.screen_MainMenu;
            var any = Go("CodeNoSelection", uiRoot, false);
            // The no-selection screen is a separate inactive object under uiRoot, with its own
            // component and its own copies of the code windows.
            var n = Add<RedemptionScreen_NoSelection>(any, x => x.mainController = main);
            // Unlike the input at the CodeInput above, this one is wired through Bound with the
            // input itself as the bound object.
            n.codeInput = Add<UIInput>(Go("CodeInput", any), i => { i.label = Label(i.gameObject, "Label"); i.onSubmit.Add(Bound(n, "EnterCode", i)); });
            // Only this screen adds a Redeem button, and it goes inside its CR_CodeValid window.
            Label(Button(CodeWindows(n, any)["CR_CodeValid"], "RedeemButton", n, "RedeemCode"), "Label", "Redeem", "RedeemCode");
            // Closing brings the main menu back, as well as hiding this screen.
            ShowHide(any, "CloseButton", new[] { menu }, new[] { any });
            // Buy from the main menu asks to show the unlock screen together with its puzzle list,
            // and to hide the code-or-buy choice.
            Label(ShowHide(menu, "BuyPuzzleButton", new[] { screen, r.Screen_SelectIAP }, new[] { r.Screen_CodeOrIAP }), "Label", "Buy", "Buy");
            Label(ShowHide(menu, "EnterCodeButton", new[] { any }, new[] { menu }), "Label", "Code", "Code");

            // the device key screen; no key list is shipped (internationalKeysSource none). The component is
            // disabled as in the inspector: enabled, its OnEnable would authorise the device as soon as shown.
            var device = DeviceKey(Go("DeviceKey", uiRoot, false));
            // The device key screen's Close hides it and shows the main menu again, matching the
            // menu's DeviceKeyButton below.
            ShowHide(device, "CloseButton", new[] { menu }, new[] { device });
            Label(ShowHide(menu, "DeviceKeyButton", new[] { device }, new[] { menu }), "Label", "Device key", "DeviceKey");
        }
    }
}
