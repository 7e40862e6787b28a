// Stand-in for the Dropbox client library and its server: DropboxClient with the file and sharing
// calls, over a folder on this machine that plays the server's part (ServerFolder; paths are
// relative to it). A client needs an access token, which only a sign-in gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Dropbox.Api
{
    public enum OAuthResponseType { Token, Code }

    public static class DropboxOAuth2Helper
    {
        public static Uri GetAuthorizeUri(OAuthResponseType oauthResponseType, string clientId, Uri redirectUri, string state = null, bool forceReapprove = false, bool disableSignup = false)
            => new Uri("https://www.dropbox.com/oauth2/authorize?response_type=" + (oauthResponseType == OAuthResponseType.Token ? "token" : "code")
                       + "&client_id=" + Uri.EscapeDataString(clientId ?? "") + "&redirect_uri=" + Uri.EscapeDataString(redirectUri?.ToString() ?? "") + "&state=" + state);
    }

    public class DropboxException : Exception { public DropboxException(string message) : base(message) { } }

    public class DropboxClient : IDisposable
    {
        /// <summary>The folder that stands for the Dropbox server (SURVEYING_DROPBOX_DIR, else the app's "dropbox" folder).</summary>
        public static string ServerFolder = Environment.GetEnvironmentVariable("SURVEYING_DROPBOX_DIR") ?? System.IO.Path.Combine(Android.OS.Environment.DataDirectory.AbsolutePath, "dropbox");

        public DropboxClient(string oauth2AccessToken)
        {
            if (string.IsNullOrEmpty(oauth2AccessToken)) throw new ArgumentException("An access token is needed.", nameof(oauth2AccessToken));
            Files = new Files.FilesUserRoutes();
            Sharing = new Sharing.SharingUserRoutes();
        }
        public Files.FilesUserRoutes Files { get; }
        public Sharing.SharingUserRoutes Sharing { get; }
        public void Dispose() { }

        internal static string Local(string path) => System.IO.Path.Combine(ServerFolder, (path ?? "").TrimStart('/').Replace('/', System.IO.Path.DirectorySeparatorChar));
    }
}

namespace Dropbox.Api.Files
{
    public abstract class Metadata
    {
        public string Name { get; internal set; }
        public string PathLower => PathDisplay?.ToLowerInvariant();
        public string PathDisplay { get; internal set; }
        public virtual bool IsFile => false;
        public virtual bool IsFolder => false;
        public FileMetadata AsFile => this as FileMetadata;
        public FolderMetadata AsFolder => this as FolderMetadata;
    }

    public class FileMetadata : Metadata
    {
        public override bool IsFile => true;
        public ulong Size { get; internal set; }
        public DateTime ServerModified { get; internal set; }
    }

    public class FolderMetadata : Metadata { public override bool IsFolder => true; }

    public class ListFolderResult
    {
        public IList<Metadata> Entries { get; } = new List<Metadata>();
        /// <summary>
        /// Always false because ListFolderAsync puts every entry into one result. The service may
        /// split a listing into pages that need a continue call.
        /// </summary>
        public bool HasMore => false;
    }

    public class WriteMode
    {
        public static readonly WriteMode Overwrite = new WriteMode(), Add = new WriteMode();
        WriteMode() { }
    }

    public interface IDownloadResponse<out T> : IDisposable
    {
        T Response { get; }
        Task<byte[]> GetContentAsByteArrayAsync();
        Task<Stream> GetContentAsStreamAsync();
    }

    public class FilesUserRoutes
    {
        static Metadata Of(string path)
        {
            var local = DropboxClient.Local(path);
            var display = "/" + (path ?? "").TrimStart('/');
            if (Directory.Exists(local)) return new FolderMetadata { Name = System.IO.Path.GetFileName(local.TrimEnd(System.IO.Path.DirectorySeparatorChar)), PathDisplay = display };
            if (File.Exists(local)) { var fi = new FileInfo(local); return new FileMetadata { Name = fi.Name, PathDisplay = display, Size = (ulong)fi.Length, ServerModified = fi.LastWriteTimeUtc }; }
            throw new DropboxException("path/not_found/: " + path);
        }

        public Task<ListFolderResult> ListFolderAsync(string path)
        {
            var local = DropboxClient.Local(path);
            if (!Directory.Exists(local)) throw new DropboxException("path/not_found/: " + path);
            var r = new ListFolderResult();
            foreach (var e in Directory.EnumerateFileSystemEntries(local))
                r.Entries.Add(Of((path ?? "").TrimEnd('/') + "/" + System.IO.Path.GetFileName(e)));
            return Task.FromResult(r);
        }

        /// <summary>
        /// Directory.CreateDirectory succeeds even when the folder exists, so no error comes back
        /// here. The service reports a conflict for an existing path.
        /// </summary>
        public Task<Metadata> CreateFolderAsync(string path) { Directory.CreateDirectory(DropboxClient.Local(path)); return Task.FromResult(Of(path)); }

        /// <summary>
        /// mode, autorename, clientModified and mute are ignored, and File.Create always replaces
        /// an existing file. With the real WriteMode.Add, an existing file is not replaced.
        /// </summary>
        public Task<FileMetadata> UploadAsync(string path, WriteMode mode = null, bool autorename = false, DateTime? clientModified = null, bool mute = false, Stream body = null)
        {
            var local = DropboxClient.Local(path);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(local));
            using (var f = File.Create(local)) body?.CopyTo(f);
            return Task.FromResult((FileMetadata)Of(path));
        }

        public Task<IDownloadResponse<FileMetadata>> DownloadAsync(string path) => Task.FromResult<IDownloadResponse<FileMetadata>>(new Download((FileMetadata)Of(path), DropboxClient.Local(path)));

        class Download : IDownloadResponse<FileMetadata>
        {
            readonly string local;
            public Download(FileMetadata m, string local) { Response = m; this.local = local; }
            public FileMetadata Response { get; }
            public Task<byte[]> GetContentAsByteArrayAsync() => Task.FromResult(File.ReadAllBytes(local));
            public Task<Stream> GetContentAsStreamAsync() => Task.FromResult<Stream>(File.OpenRead(local));
            public void Dispose() { }
        }
    }
}

namespace Dropbox.Api.Sharing
{
    public class SharedLinkMetadata
    {
        public string Url { get; internal set; }
        public string Name { get; internal set; }
    }

    public class SharingUserRoutes
    {
        /// <summary>The link to a file of the server stand-in is its file URI.</summary>
        public Task<SharedLinkMetadata> CreateSharedLinkWithSettingsAsync(string path)
        {
            var local = DropboxClient.Local(path);
            if (!System.IO.File.Exists(local)) throw new DropboxException("path/not_found/: " + path);
            return Task.FromResult(new SharedLinkMetadata { Url = new Uri(local).AbsoluteUri, Name = System.IO.Path.GetFileName(local) });
        }
    }
}
