// The file dialog over the device's storage (/sdcard/ on the phone; made for the test where it is absent).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FileDialogTests : GameTest
    {
        /// <summary>
        /// Records whether /sdcard had to be made, so Dispose deletes the whole root in that case
        /// and only the test folder otherwise; the GUID keeps the folder name unique.
        /// </summary>
        readonly bool madeRoot = !Directory.Exists("/sdcard");
        readonly string folder = "/sdcard/dialog-" + Guid.NewGuid().ToString("N");

        string Entry(string label)
        {
            // Finds the first listed item whose line ends in the label and returns its first
            // token, which is the name passed to click.
            string line = Do("list").Split('\n').First(l => l.Contains("/Items/") && l.EndsWith(" " + label));
            return line.Split(' ')[0];
        }

        [Fact]
        public void TheDialogListsFoldersAndFilesByExtensionGoesUpPicksAFileAndRemembersTheFolder()
        {
            Directory.CreateDirectory(folder + "/sub");
            File.WriteAllText(folder + "/level.xml", "");
            File.WriteAllText(folder + "/image.png", "");
            host.Start();
            Do("load Widgets");
            Do("click OpenFileButton");
            Do("click " + Entry(Path.GetFileName(folder)));
            string items = string.Join(",", Do("list").Split('\n').Where(l => l.Contains("/Items/")).Select(l => l.Split(' ').Last()));
            // The listing shows .., then folders, then only .xml files, so image.png is left out.
            Assert.Equal("..,sub,level.xml", items);

            Do("click " + Entry("sub"));
            Do("click " + Entry(".."));
            Do("click " + Entry("level.xml"));
            Assert.Equal(folder + "/level.xml", Path.GetFullPath(GameObject.Find("PickedFile").GetComponent<UnityEngine.UI.Text>().text));
            // Picking a file shows its full path and saves its folder as last_file_path.
            Assert.Equal(folder + "/", Path.GetFullPath(PlayerPrefs.GetString("last_file_path")));

            // Reopening starts in the saved folder. Clicking a deleted folder replies with no text
            // and shows a listing without level.xml, and .. goes back to the folder.
            Do("click OpenFileButton");
            Assert.Contains(" level.xml", Do("list"));
            Directory.Delete(folder + "/sub");
            Assert.Equal("", Do("click " + Entry("sub")));
            Assert.DoesNotContain(" level.xml", Do("list"));
            Do("click " + Entry(".."));
            Assert.Contains(" level.xml", Do("list"));
        }

        public override void Dispose()
        {
            Directory.Delete(madeRoot ? "/sdcard" : folder, true);
            base.Dispose();
        }
    }
}
