// Stand-in for Prime31's Etcetera plug-in (EtceteraAndroid): native alerts and prompts printed to the console and answered by the player; gallery save copies the picture into a folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        private class Dialog
        {
            public bool isPrompt;
            public string[] buttons;
        }

        public static string galleryFolder = Path.Combine(Path.GetTempPath(), "InteractivePuzzles", "Gallery");

        private static readonly Stack<Dialog> pending = new Stack<Dialog>();

        public static void showAlert(string title, string message, string positiveButton)
        {
            Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "]");
            pending.Push(new Dialog { isPrompt = false, buttons = new[] { positiveButton } });
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
            pending.Push(new Dialog { isPrompt = false, buttons = new[] { positiveButton, negativeButton } });
        }

        /// <summary>
        /// The hint and preset text are ignored here; the Android plug-in shows them in the
        /// prompt's text field.
        /// </summary>
        public static void showAlertPrompt(string title, string message, string promptHint, string promptText, string positiveButton, string negativeButton)
        {
            Console.WriteLine("[prompt] " + title + ": " + message);
            pending.Push(new Dialog { isPrompt = true, buttons = new[] { positiveButton, negativeButton } });
        }

        public static bool Answer(string text)
        {
            if (pending.Count == 0)
            {
                Console.WriteLine("[answer] nothing is waiting for an answer");
                return false;
            }

            Dialog dialog = pending.Peek();
            if (dialog.isPrompt)
            {
                pending.Pop();
                if (text == null)
                {
                    EtceteraAndroidManager.OnPromptCancelled();
                }
                else
                {
                    EtceteraAndroidManager.OnPromptFinishedWithText(text);
                }
                return true;
            }

            if (text == null)
            {
                pending.Pop();
                Console.WriteLine("[alert] cancelled");
                return true;
            }

            foreach (string button in dialog.buttons)
            {
                if (string.Equals(button, text.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    pending.Pop();
                    EtceteraAndroidManager.OnAlertButtonClicked(button);
                    return true;
                }
            }
            Console.WriteLine("[alert] no button \"" + text + "\"; the buttons are [" + string.Join("] [", dialog.buttons) + "]");
            return false;
        }

        public static bool saveImageToGallery(string pathToPhoto, string title)
        {
            if (string.IsNullOrEmpty(pathToPhoto) || !File.Exists(pathToPhoto))
            {
                Console.WriteLine("[gallery] no picture at " + pathToPhoto);
                return false;
            }

            Directory.CreateDirectory(galleryFolder);
            string extension = Path.GetExtension(pathToPhoto);
            string target = Path.Combine(galleryFolder, title + extension);
            for (int copy = 2; File.Exists(target); copy++)
            {
                target = Path.Combine(galleryFolder, title + " (" + copy + ")" + extension);
            }
            File.Copy(pathToPhoto, target);
            Console.WriteLine("[gallery] saved " + target);
            return true;
        }
    }
}
