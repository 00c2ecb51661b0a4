// Scene "TestScene": the developers' bundle loading test (TestSceneController) as its scene file would hold it.
using UnityEngine;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    [Player.Scene("TestScene")]
    public static class TestScene
    {
        public static void Build(string scene)
        {
            var root = Go("UI Root");
            Add<UIRoot>(root);
            UICamera(root);
            // AssetBundleReference sits on its own object outside the UI root; its no-internet
            // prompt starts inactive under the root.
            var bundles = Add<AssetBundleReference>(Go("AssetBundleReference"));
            bundles.cannotConnectToInternetPrompt = Go("CannotConnectPrompt", root, false);
            var test = Add<TestSceneController>(Go("TestSceneController", root));
            test.assetBundleVersionNumber = 1;
            test.buttons = Go("Buttons", root);
            // Each load button calls the TestSceneController method of the same name, so the
            // "LoadSolar" button calls LoadSolar.
            foreach (var load in new[] { "LoadDinosaurs", "LoadInsects", "LoadSeaLife", "LoadSolar" }) Button(test.buttons, load, test, load);
            QuitButton(test.buttons);
            test.loadingBar = Go("LoadingBar", root, false);
            // The progress bar's percent label and fill are created inside the setup callback,
            // both under the inactive loading bar.
            Add<SceneLoadProgressBar>(test.loadingBar, p =>
            {
                p.percLabel = Label(test.loadingBar, "Percent");
                p.fillBar = Add<UIProgressBar>(Go("Fill", test.loadingBar));
            });
            var prompt = bundles.cannotConnectToInternetPrompt;
            // The prompt's OK button gets the button row in ShowHide's first list and the prompt
            // and loading bar in its second.
            Label(ShowHide(prompt, "OkButton", new[] { test.buttons }, new[] { prompt, test.loadingBar }), "Label", "OK", "OK");
        }
    }
}
