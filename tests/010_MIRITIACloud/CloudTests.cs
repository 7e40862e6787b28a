/*
 * Exercises the cloud service end to end for one provider, then checks how provider names map to
 * server types. The first test makes a GUID-named temporary folder tree and points
 * DropboxClient.ServerFolder at its server part. The Jobs files written there are what the service
 * later lists, downloads from and uploads into. The access token is stored in the DropBoxAPI
 * shared preferences and committed before each InitCloudService call. The test expects a second
 * InitCloudService call to pick up the changed token.
 */
using System.IO;
using Android.App;
using Android.Content;
using Dropbox.Api;
using MIRITIA.Cloud;
using Xunit;

namespace Surveying.Tests.Cloud
{
    public class CloudTests
    {
        [Fact]
        public void DropBox_SignedInListsFiltersDownloadsAndShares()
        {
            string root = Path.Combine(Path.GetTempPath(), "cloud" + System.Guid.NewGuid().ToString("N"));
            DropboxClient.ServerFolder = Path.Combine(root, "server");
            Directory.CreateDirectory(Path.Combine(DropboxClient.ServerFolder, "Jobs"));
            File.WriteAllText(Path.Combine(DropboxClient.ServerFolder, "Jobs", "site1.xpad"), "job");
            File.WriteAllText(Path.Combine(DropboxClient.ServerFolder, "Jobs", "notes.txt"), "n");

            var activity = new Activity();
            var prefs = activity.GetSharedPreferences("DropBoxAPI", FileCreationMode.Private).Edit();
            prefs.PutString("access_token", "");
            prefs.Commit();
            CloudService.InitCloud("key", "secret", "gkey", "okey");
            CloudService.InitCloudService(CloudServerType.DropBox, activity, "Jobs");
            Assert.False(CloudService.IsAvailableAccessToken());
            // Before sign-in nothing is listed, even though Jobs already holds a matching .xpad
            // file.
            Assert.Empty(CloudService.GetFiles(".xpad").Result);

            prefs.PutString("access_token", "token");
            prefs.Commit();
            CloudService.InitCloudService(CloudServerType.DropBox, activity, "Jobs");
            Assert.True(CloudService.IsAvailableAccessToken());
            Assert.True(CloudService.IsLogged);
            var files = CloudService.GetFiles(".xpad").Result;
            // Assert.Single proves the .xpad filter dropped notes.txt from the same folder; the
            // entry is the Metadata type that DownloadFile takes.
            var file = Assert.IsAssignableFrom<Dropbox.Api.Files.Metadata>(Assert.Single(files));
            Assert.Equal("site1.xpad", file.Name);

            Directory.CreateDirectory(Path.Combine(root, "down"));
            // DownloadFile writes into the given folder under the entry's own name, which the
            // read-back of "job" confirms.
            Assert.True(MIRITIA.Cloud.DropBox.DropBoxAPI.DownloadFile(file, Path.Combine(root, "down")).Result);
            Assert.Equal("job", File.ReadAllText(Path.Combine(root, "down", "site1.xpad")));

            // The local copy is uploaded into Jobs under the new name, and a non-empty share link
            // comes back through the out parameter.
            Assert.True(CloudService.UploadFileAndShare(Path.Combine(root, "down", "site1.xpad"), "shared.xpad", out string link));
            Assert.True(File.Exists(Path.Combine(DropboxClient.ServerFolder, "Jobs", "shared.xpad")));
            Assert.NotEqual("", link);
            Directory.Delete(root, true);
        }

        [Fact]
        public void CloudService_ServerNamesMapToTypes()
        {
            // Display names map to CloudServerType values, and an unrecognised name gives None
            // rather than throwing.
            Assert.Equal(CloudServerType.SkyDrive, CloudService.GetCloudServerType("OneDrive"));
            Assert.Equal(CloudServerType.GDrive, CloudService.GetCloudServerType("Google Drive"));
            Assert.Equal(CloudServerType.None, CloudService.GetCloudServerType("FTP"));
        }
    }
}
