// Scene "Main", its unlock part: the code / purchase screen (RedemptionScreen) and the store alerts (IAPHandler).
using System.Linq;
using UnityEngine;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    public static partial class MainScene
    {
        static GameObject Window(GameObject parent, string name, string text, string key)
        {
            var w = Go(name, parent, false);
            Label(w, "Message", text, key);
            return w;
        }

        static partial void BuildUnlock(MainController main, ContentManager content)
        {
            var screen = main.screen_CodeRedemptionAndIAP = Go("CodeRedemptionAndIAP", uiRoot, false);
            var r = Add<RedemptionScreen>(screen);
            r.mainController = main;
            r.newNodeController = Add<NewNodeController>(Go("NewNodes", uiRoot));
            r.newNodeController.newNodes = System.Enum.GetNames(typeof(CodeRedemption.PuzzleType)).Select(n => Go("New_" + n, r.newNodeController.gameObject, false)).ToArray();
            var examples = Go("Examples", screen);
            r.digitalPuzzlesExamples = Puzzles.Select(p => Texture(examples, p.name, p.name + "_Preview").gameObject).ToArray();

            // code or purchase
            r.Screen_CodeOrIAP = Go("CodeOrIAP", screen);
            r.Screen_CodeRedemption = Go("CodeRedemption", screen, false);
            r.Screen_IAP = Go("IAP", screen, false);
            r.Screen_SelectIAP = Go("SelectIAP", screen, false);
            r.Screen_UnlockSuccess = Go("UnlockSuccess", screen, false);
            Label(ShowHide(r.Screen_CodeOrIAP, "CodeButton", new[] { r.Screen_CodeRedemption }, new[] { r.Screen_CodeOrIAP }), "Label", "Code", "Code");
            Label(ShowHide(r.Screen_CodeOrIAP, "BuyButton", new[] { r.Screen_IAP }, new[] { r.Screen_CodeOrIAP }), "Label", "Buy", "Buy");
            ShowHide(screen, "CloseButton", new[] { main.screen_MainMenu }, new[] { screen });

            // code entry and its windows
            var code = r.Screen_CodeRedemption;
            r.codeInput = Add<UIInput>(Go("CodeInput", code), i => { i.label = Label(i.gameObject, "Label"); i.onSubmit.Add(Call(r, "EnterCode")); });
            r.CR_Busy = Window(code, "CR_Busy", "Checking your code...", "CR_Busy");
            r.CR_CodeValid = Window(code, "CR_CodeValid", "Code valid", "CR_CodeValid");
            r.CR_Label_CodeValid_TypeUses = Label(r.CR_CodeValid, "TypeUses");
            r.CR_Bad_NoMoreUses = Window(code, "CR_Bad_NoMoreUses", "This code has no more uses", "CR_Bad_NoMoreUses");
            r.CR_Bad_NoInternet = Window(code, "CR_Bad_NoInternet", "No internet connection", "CR_Bad_NoInternet");
            r.CR_Bad_InvalidCode = Window(code, "CR_Bad_InvalidCode", "Invalid code", "CR_Bad_InvalidCode");
            r.CR_Bad_CodeTooShort = Window(code, "CR_Bad_CodeTooShort", "Code too short", "CR_Bad_CodeTooShort");
            r.CR_Bad_CodeTooLong = Window(code, "CR_Bad_CodeTooLong", "Code too long", "CR_Bad_CodeTooLong");
            r.CR_Good_Success = Window(code, "CR_Good_Success", "Success", "CR_Good_Success");
            r.CR_Label_GoodSuccess_Type = Label(r.CR_Good_Success, "Type");
            r.CR_Bad_ErrorRedeeming = Window(code, "CR_Bad_ErrorRedeeming", "Error redeeming the code", "CR_Bad_ErrorRedeeming");
            foreach (var w in new[] { r.CR_Bad_NoMoreUses, r.CR_Bad_NoInternet, r.CR_Bad_InvalidCode, r.CR_Bad_CodeTooShort, r.CR_Bad_CodeTooLong, r.CR_Bad_ErrorRedeeming })
                Label(ShowHide(w, "OkButton", null, new[] { w }), "Label", "OK", "OK");

            // purchase: the puzzle list to choose from, then buy or restore
            r.Screen_SelectIAP.SetActive(true);
            for (int i = 0; i < Puzzles.Length; i++) PuzzleButton(r.Screen_SelectIAP, i, r).name = Puzzles[i].name + "IAP";
            r.Screen_SelectIAP.SetActive(false);
            Label(Button(r.Screen_IAP, "PurchaseButton", r, "PurchaseIAP"), "Label", "Buy", "Buy");
            Label(Button(r.Screen_IAP, "RestoreButton", r, "RestoreIAP"), "Label", "Restore", "Restore");

            // unlocked
            var success = r.Screen_UnlockSuccess;
            r.label_UnlockSuccess = Label(success, "Title");
            r.label_UnlockSuccessExplore = Label(Button(success, "ExploreButton", r, "PlayWithUnlockedPuzzle"), "Label");
            r.label_UnlockSuccessBuild = Label(Button(success, "BuildButton", r, "BuildUnlockedPuzzle"), "Label");
            r.textureThumbnail_UnlockSuccess = Texture(success, "Thumbnail");
            Label(Button(success, "OkButton", r, "ConfirmSuccessfulUnlock"), "Label", "OK", "OK");
            var build = main.screen_SelectBuildPuzzle.GetComponent<SelectBuildPuzzleController>();
            r.buildPuzzleSelectionMenu = build.puzzleCategory;
            r.buildPuzzleSelections = build.puzzleCategorySelections;

            // the store alerts
            var iap = Add<IAPHandler>(Go("IAPHandler"), h => h.mLocalMenu = Go("IAPAlerts", uiRoot));
            var alerts = iap.mLocalMenu;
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
            Label(Button(iap.alertPurchaseSuccessful, "OkButton", iap, "ButtonPurchaseGood"), "Label", "OK", "OK");
            Label(Button(iap.alertPurchaseFail, "OkButton", iap, "ButtonPurchaseBad"), "Label", "OK", "OK");
            Label(Button(iap.alertPurchaseRestored, "OkButton", iap, "ButtonRestoreGood"), "Label", "OK", "OK");
            Label(Button(iap.alertRestoreFailed, "OkButton", iap, "ButtonRestoreBad"), "Label", "OK", "OK");
            Label(Button(iap.alertPurchaseNotFound, "OkButton", iap, "ButtonRestoreBad"), "Label", "OK", "OK");
            foreach (var w in new[] { iap.alertCannotPurchase, iap.alertPurchaseCancelled, iap.alertStoreListFail })
                Label(Button(w, "OkButton", iap, "ButtonOtherBad"), "Label", "OK", "OK");
        }
    }
}
