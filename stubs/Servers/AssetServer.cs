// Stand-in for the game's asset (bundle download) server: lays out in a folder what AssetBundleUpdate downloads, for file:// URLs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using LitJson;

namespace Servers
{
    /// <summary>
    /// Layout (root = the folder given):
    ///   requestdownload        text: the bundle base URL, file://root/bundles/ (what requestDownloadURL answers; meta SJSH_GGURL)
    ///   bundles/version.txt    ["version", hash of assetbundleinfo, hash of newversionlist]
    ///   bundles/&lt;platform&gt;     manifest bundle: AssetBundleManifest = lines "bundle&lt;TAB&gt;hash128&lt;TAB&gt;dep1,dep2"
    ///   bundles/assetbundleinfo     TextAsset assetbundleinfo = {bundle: size}, every size above 0
    ///   bundles/newversionlist      TextAsset newversionlist = {"newVersionList":[]}
    ///   bundles/bundlerequestlist   "0", "1", "2", "FightAsset": BundleRequestListScriptableObject as JsonUtility JSON (.asset entries)
    ///   bundles/db                  _db = the SQLite database built from data/*.sql
    ///   bundles/&lt;bundle&gt;          one .prefab entry per asset of the prefab table (prefabs.json): text = the root's component class
    /// Each bundle is a zip archive, as the asset bundle contract says.
    /// </summary>
    public static class AssetServer
    {
        public static readonly string[] List0 = { "loadmanager/resources", "db", "shadervariant", "language" };
        public static readonly string[] List1 = { "town/ui", "town/scene", "town/sceneref" };
        public static readonly string[] List2 = { "fight/ui", "fight/eff", "fight/role" };
        /// <summary>The bundles the game loads at login besides the lists (LogoScript.initAsset).</summary>
        public static readonly string[] Login = { "font", "icon/equip", "icon/head", "icon/hero", "icon/item", "icon/money", "icon/title", "icon/rune", "icon/gem",
            "icon/skill", "icon/dress", "icon/ride", "icon/maid", "town/notice", "icon/science", "icon/artifact", "icon/egg", "common/eff", "common/ui",
            "common/roleref", "fight/roleref", "fight/enemyref", "fight/data" };
        // bundles of scenes: loading one of their scenes makes the objects the start's scene table names
        public static readonly string[] SceneBundles = { "fight/scene" };

        public static string DefaultPrefabTable
        {
            get { return Path.Combine(AppContext.BaseDirectory, "prefabs.json"); }
        }

        /// <summary>
        /// Writes the layout into root; returns the URL the game asks for the bundle address (SJSH_GGURL).
        /// </summary>
        public static string Layout(string root, string dataDir, string platformName, string prefabTable)
        {
            string bundles = Path.Combine(root, "bundles");
            Directory.CreateDirectory(bundles);
            string baseUrl = new Uri(Path.GetFullPath(bundles) + Path.DirectorySeparatorChar).AbsoluteUri;

            JsonData table = JsonMapper.ToObject(File.ReadAllText(prefabTable));
            var contents = new SortedDictionary<string, Dictionary<string, byte[]>>(StringComparer.Ordinal);
            foreach (string name in List0.Concat(List1).Concat(List2).Concat(Login).Concat(SceneBundles))
                contents[name] = new Dictionary<string, byte[]>();
            foreach (string bundle in table.Keys)
            {
                if (!contents.ContainsKey(bundle))
                    contents[bundle] = new Dictionary<string, byte[]>();
                foreach (string asset in table[bundle].Keys)
                    contents[bundle][asset + ".prefab"] = Encoding.UTF8.GetBytes(table[bundle][asset].ToString());
            }
            contents["db"]["_db.bytes"] = BuildDatabase(dataDir, root);

            var lists = new Dictionary<string, byte[]>();
            lists["0.asset"] = RequestList("0", List0);
            lists["1.asset"] = RequestList("1", List1);
            lists["2.asset"] = RequestList("2", List2);
            lists["FightAsset.asset"] = RequestList("FightAsset", List2);
            contents["bundlerequestlist"] = lists;

            var sizes = new Dictionary<string, long>();
            var manifest = new StringBuilder();
            foreach (var bundle in contents)
            {
                sizes[bundle.Key] = WriteBundle(bundles, bundle.Key, bundle.Value);
                manifest.Append(bundle.Key).Append('\t').Append(Hash(File.ReadAllBytes(BundlePath(bundles, bundle.Key)))).Append('\t').Append('\n');
            }
            WriteBundle(bundles, platformName, new Dictionary<string, byte[]> {
                { "AssetBundleManifest.txt", Encoding.UTF8.GetBytes(manifest.ToString()) } });

            JsonData info = new JsonData();
            info.SetJsonType(JsonType.Object);
            foreach (var size in sizes)
                info[size.Key] = (int)Math.Max(1, size.Value);
            byte[] infoBytes = Encoding.UTF8.GetBytes(info.ToJson());
            WriteBundle(bundles, "assetbundleinfo", new Dictionary<string, byte[]> { { "assetbundleinfo.txt", infoBytes } });
            byte[] versionBytes = Encoding.UTF8.GetBytes("{\"newVersionList\":[]}");
            WriteBundle(bundles, "newversionlist", new Dictionary<string, byte[]> { { "newversionlist.txt", versionBytes } });

            string[] version = { "1", Hash(infoBytes), Hash(versionBytes) };
            File.WriteAllText(Path.Combine(bundles, "version.txt"), JsonMapper.ToJson(version));

            string request = Path.Combine(root, "requestdownload");
            File.WriteAllText(request, baseUrl);
            return new Uri(Path.GetFullPath(request)).AbsoluteUri;
        }

        private static byte[] RequestList(string key, string[] bundles)
        {
            JsonData infos = new JsonData();
            infos["key"] = key;
            infos["bundles"] = JsonMapper.ToObject(JsonMapper.ToJson(bundles));
            JsonData obj = new JsonData();
            obj["BundleListInfos"] = infos;
            return Encoding.UTF8.GetBytes(obj.ToJson());
        }

        private static string Hash(byte[] bytes)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", string.Empty).ToLowerInvariant();
        }

        private static string BundlePath(string dir, string name)
        {
            return Path.Combine(dir, name.Replace('/', Path.DirectorySeparatorChar));
        }

        private static long WriteBundle(string dir, string name, Dictionary<string, byte[]> entries)
        {
            string path = BundlePath(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (File.Exists(path))
                File.Delete(path);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                foreach (var entry in entries)
                {
                    using (Stream s = zip.CreateEntry(entry.Key).Open())
                        s.Write(entry.Value, 0, entry.Value.Length);
                }
            }
            return new FileInfo(path).Length;
        }

        /// <summary>The SQLite database from the .sql files of dataDir, in name order.</summary>
        public static byte[] BuildDatabase(string dataDir, string workDir)
        {
            string path = Path.Combine(workDir, "game.db");
            if (File.Exists(path))
                File.Delete(path);
            string[] scripts = Directory.Exists(dataDir)
                ? Directory.GetFiles(dataDir, "*.sql").OrderBy(f => f, StringComparer.Ordinal).Select(File.ReadAllText).ToArray()
                : new string[0];
            Sqlite.Build(path, scripts);
            return File.ReadAllBytes(path);
        }
    }
}
