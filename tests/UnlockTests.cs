using System;
using Prime31;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UnlockTests : IDisposable
    {
        /// <summary>
        /// Store product id of the basketball puzzle, added as owned to make a purchase or restore
        /// succeed.
        /// </summary>
        const string BasketballProduct = "com.telranix.interactivepuzzles.basketball";

        /// <summary>
        /// xUnit calls this after each test on its own instance, so the reachability switched off
        /// by the offline command and owned products do not reach the next test.
        /// </summary>
        public void Dispose()
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            GoogleIAB.TestOnly_ClearOwnedProducts();
        }

        /// <summary>
        /// Basketball starts locked, so tapping it opens the unlock screen instead of the puzzle.
        /// </summary>
        static Scene LockedBasketball() { return new Scene().Do("tap PlayButton", "tap Basketball"); }

        /// Types a code and lets the check run; the window it ends on.
        static void CodeEndsOn(Scene s, string code, string window)
        {
            // Three frames are enough for the check to finish and show its result window.
            s.Do("type CodeInput " + code, "frames 3");
            Assert.True(Scene.Active(window), window + " not shown:\n" + s.Show());
            s.Do("tap " + window + "/OkButton");
            Assert.False(Scene.Active(window));
        }

        [Fact]
        public void ACodeForALockedPuzzleIsCheckedAndRefused()
        {
            // The busy window is shown from typing until the check finishes three frames later.
            var s = LockedBasketball().Do("tap CodeOrIAP/CodeButton", "type CodeInput ABCD1234");
            Assert.True(Scene.Active("CR_Busy"));
            s.Do("frames 3");
            Assert.False(Scene.Active("CR_Busy"));
            Assert.Equal("Invalid code", Scene.Text("CR_Bad_InvalidCode/Message"));
            s.Do("tap CR_Bad_InvalidCode/OkButton");
            // An empty code ends on the same invalid-code window as a wrong one.
            CodeEndsOn(s, "", "CR_Bad_InvalidCode");
            s.Do("offline on");
            // With the network off, the check ends on the no-internet window instead.
            CodeEndsOn(s, "ABCD1234", "CR_Bad_NoInternet");
            Assert.Equal(0, PlayerPrefs.GetInt("Basketball_IsUnlocked"));
        }

        [Fact]
        public void TheMainMenuCodeScreenChecksACodeWithNoPuzzleChosen()
        {
            // Opened from the main menu no puzzle is chosen; input of only dashes starts no check,
            // so the busy window stays hidden.
            var s = new Scene().Do("tap EnterCodeButton", "type CodeInput -----------");
            Assert.True(Scene.Active("CodeNoSelection"));
            Assert.False(Scene.Active("CR_Busy"));
            CodeEndsOn(s, "ABCD1234", "CR_Bad_InvalidCode");
            s.Do("offline on");
            CodeEndsOn(s, "ABCD1234", "CR_Bad_NoInternet");
            s.Do("tap CodeNoSelection/CloseButton");
            Assert.True(Scene.Active("MainMenu"));
        }

        [Fact]
        public void BuyingFailsUnpaidAndRestoringFindsNothing()
        {
            // Nothing is owned in the store, so the purchase shows the processing alert and then
            // fails two frames later.
            var s = LockedBasketball().Do("tap BuyButton", "tap PurchaseButton");
            Assert.True(Scene.Active("AlertProcessing"));
            s.Do("frames 2", "tap AlertPurchaseFail/OkButton");
            Assert.False(Scene.Active("IAPAlerts"));
            // Restore with nothing owned reports not found; each OK button closes the whole alert
            // group.
            s.Do("tap RestoreButton", "frames 3", "tap AlertPurchaseNotFound/OkButton");
            Assert.False(Scene.Active("IAPAlerts"));
            Assert.Equal(0, PlayerPrefs.GetInt("Basketball_IsUnlocked"));
        }

        [Fact]
        public void AnOwnedProductUnlocksThePuzzle()
        {
            GoogleIAB.TestOnly_AddOwnedProduct(BasketballProduct);
            // With the product owned, the purchase succeeds and sets the unlocked flag to 1.
            var s = LockedBasketball().Do("tap BuyButton", "tap PurchaseButton", "frames 3", "tap AlertPurchaseSuccessful/OkButton");
            Assert.Equal(1, PlayerPrefs.GetInt("Basketball_IsUnlocked"));
            s.Do("tap CodeRedemptionAndIAP/CloseButton", "tap Basketball");
            // Once unlocked, tapping the puzzle opens its confirmation instead of the unlock
            // screen.
            Assert.True(Scene.Active("ExploreConfirmation"));
            Assert.Equal("Basketball", Scene.Text("ExploreConfirmation/Title"));
        }

        [Fact]
        public void CloseReturnsToThePuzzleListAndTheScreenReopensOnItsChoice()
        {
            // Closing returns to the puzzle list, not the main menu.
            var s = LockedBasketball().Do("tap BuyButton", "tap CodeRedemptionAndIAP/CloseButton");
            Assert.True(Scene.Active("SelectPuzzle"));
            Assert.False(Scene.Active("MainMenu"));
            // Another locked puzzle reopens on the code-or-buy choice, not on the purchase window
            // left open before.
            s.Do("tap Soccer");
            Assert.True(Scene.Active("CodeOrIAP"));
            Assert.False(Scene.Active("IAP"));
        }

        [Fact]
        public void TheMenusBuyButtonListsThePuzzlesToChooseOneToBuy()
        {
            // Choosing a puzzle in the list closes it and shows that puzzle's purchase window and
            // preview.
            new Scene().Do("tap BuyPuzzleButton", "tap SoccerIAP");
            Assert.False(Scene.Active("SelectIAP"));
            Assert.True(Scene.Active("PurchaseButton"));
            Assert.True(Scene.Active("Examples/Soccer"));
        }

        [Fact]
        public void RestoreAsksForTheChosenPuzzlesProduct()
        {
            GoogleIAB.TestOnly_AddOwnedProduct(BasketballProduct);
            // Restore succeeds only if it asks for the chosen puzzle's product, which is the only
            // one owned.
            LockedBasketball().Do("tap BuyButton", "tap RestoreButton", "frames 3", "tap AlertPurchaseRestored/OkButton");
            Assert.Equal(1, PlayerPrefs.GetInt("Basketball_IsUnlocked"));
        }

        [Fact]
        public void SavedUnlocksAreReadOnAwake()
        {
            GoogleIAB.TestOnly_AddOwnedProduct(BasketballProduct);
            // During the first three frames the owned products are read and written to the
            // savedUnlocks pref.
            var s = new Scene().Do("frames 3");
            // Cleared before the restart, so the unlock after it can only come from the saved
            // pref.
            GoogleIAB.TestOnly_ClearOwnedProducts();
            Assert.Contains(BasketballProduct, PlayerPrefs.GetString("savedUnlocks"));
            s.Restart();
            Assert.True(IAPHandler.IsProductUnlocked(BasketballProduct));
        }

        [Fact]
        public void ADeviceKeyIsRefusedWithNoKeyList()
        {
            // The key label reads Invalid for this key, as no key list is available.
            var s = new Scene().Do("tap DeviceKeyButton", "type KeyInput ABCD-1234");
            Assert.Equal("Invalid", Scene.Text("KeyInput/Label"));
            // Asking to buy the key fails too, the device-key window stays open and the device is
            // not marked authorized.
            s.Do("tap PurchaseKeyButton", "frames 3", "tap AlertPurchaseFail/OkButton");
            Assert.True(Scene.Active("DeviceKey"));
            Assert.Equal(0, PlayerPrefs.GetInt("isAuthorizedDevice"));
        }

        [Fact]
        public void TheCodeServiceRefusesEveryCheckAndRedemption()
        {
            // Statuses are collected in order from the two static events.
            var checks = new System.Collections.Generic.List<CodeRedemption.CheckCodeStatus>();
            var redeems = new System.Collections.Generic.List<CodeRedemption.RedeemCodeStatus>();
            CodeRedemption.GetCodeInfo check = (c, status, uses) => checks.Add(status);
            CodeRedemption.UseCode redeem = (c, status) => redeems.Add(status);
            CodeRedemption.OnCheckCode += check;
            CodeRedemption.OnRedeemCode += redeem;
            try
            {
                // The scene is built before the calls, so the check service exists when it runs.
                var s = new Scene();
                CodeRedemption.puzzleID = "Basketball";
                CodeRedemption.CheckCode("ABCD1234");
                CodeRedemption.CheckCode("ABCD1234");
                CodeRedemption.RedeemCode("ABCD1234");
                // The frames let the pending check and redemption report before going offline.
                s.Do("frames 3", "offline on");
                CodeRedemption.CheckCode("ABCD1234");
                CodeRedemption.RedeemCode("ABCD1234");
                // Online the check reports busy first, then invalid; offline it reports a
                // connection error.
                Assert.Equal(new[] { CodeRedemption.CheckCodeStatus.CODE_BUSY, CodeRedemption.CheckCodeStatus.CODE_BAD_INVALID, CodeRedemption.CheckCodeStatus.CODE_BAD_CONNECTION }, checks);
                // Redeeming online reports that the code is out of uses; offline it reports not
                // checked or offline.
                Assert.Equal(new[] { CodeRedemption.RedeemCodeStatus.CODE_BAD_MAXUSES, CodeRedemption.RedeemCodeStatus.CODE_BAD_NOTCHECKED_OR_OFFLINE }, redeems);
            }
            finally
            {
                // Static events keep their handlers across tests, so they are removed even when an
                // assert fails.
                CodeRedemption.OnCheckCode -= check;
                CodeRedemption.OnRedeemCode -= redeem;
            }
        }
    }
}
