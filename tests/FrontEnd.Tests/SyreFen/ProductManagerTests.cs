/*
 * Exercises EvvovikProductManager against real HKLM uninstall and dependency keys and a temporary
 * install folder. It covers product detection, previous-product policy, version comparison,
 * removal of registry entries and folders, and the static registry and folder helpers. Each test
 * writes its keys through WriteKey or Install, which record them so Dispose can delete them and
 * the temp root after the test. Install points InstallLocation below root, so every folder
 * assertion derives from that one path. Tests that need entries shared with no other test build
 * fresh uppercase braced GUID codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using SyreFen;
using Xunit;

namespace FrontEnd.Tests.SyreFen
{
    /// <summary>
    /// Works on uninstall and dependency entries that each test writes under its own keys (the
    /// product codes of ProductDefinitions.xml, or fresh GUIDs) and deletes again.
    /// </summary>
    public class ProductManagerTests : IDisposable
    {
        // Two generations of one product in ProductDefinitions.xml: 2.0 lists 1.0 as previous.
        const string NewCode = "{595C52FE-3265-4F78-BACE-0C81DD25A5A8}";
        const string OldCode = "{EB299DFE-10AC-480D-B2FD-66670D4E3BEA}";

        /// <summary>
        /// Every key path written during one test; Dispose deletes each subtree. xUnit creates a
        /// new instance per test, so this list and root belong to one test only.
        /// </summary>
        readonly List<string> keys = new List<string>();
        /// <summary>
        /// Unique temporary folder for this instance; nothing creates it until a test does, so
        /// Dispose removes it only when it exists.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "SpmTest_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Creates or opens the HKLM subkey and, when a name is given, sets that one value; the
        /// path is returned so callers can nest further keys under it or pass it to Exists.
        /// </summary>
        string WriteKey(string key, string name = null, object value = null)
        {
            // Recorded before creation, so Dispose still tries to remove the key if CreateSubKey
            // or SetValue throws.
            keys.Add(key);
            using (RegistryKey created = Registry.LocalMachine.CreateSubKey(key))
            {
                if (name != null)
                {
                    // The stored kind follows the object passed: the string arrays the bundle test
                    // passes become multi-string values.
                    created.SetValue(name, value);
                }
            }
            return key;
        }

        /// <summary>
        /// Simulates an installed product: an uninstall entry named after the code, with
        /// InstallLocation and DisplayVersion set; the key path is returned for Exists checks.
        /// </summary>
        string Install(string code, string displayversion = "1.0.0")
        {
            // InstallLocation is root\CADCAM\CEREC with a trailing forward slash; the detection
            // test expects the reported install root to come back as root plus a backslash.
            string key = WriteKey(EvvovikProductManager.UninstallKey + "\\" + code, "InstallLocation", Path.Combine(root, "CADCAM", "CEREC") + "/");
            // The key is reopened writable to add DisplayVersion; WriteKey has already recorded
            // it, so cleanup covers it.
            Registry.LocalMachine.OpenSubKey(key, true).SetValue("DisplayVersion", displayversion);
            return key;
        }

        /// <summary>
        /// Uses the hive name as the string HKLM, the same form the static helpers take.
        /// </summary>
        static bool Exists(string key) => EvvovikProductManager.RegkeyExists("HKLM", key);

        /// <summary>
        /// Passing false to DeleteSubKeyTree means keys already removed by the code under test,
        /// such as deleted uninstall entries, raise no error here.
        /// </summary>
        public void Dispose()
        {
            foreach (string key in keys)
            {
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
            if (Directory.Exists(root))
            {
                // Recursive delete, since tests leave nested folders and files under root.
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Checks that the definition is found before anything is installed and that detection
        /// fails then; after Install, detection must succeed and fill its ref arguments from the
        /// definition and the registry.
        /// </summary>
        [Fact]
        public void DetectsInstalledProductWithDefinitionAndFolders()
        {
            EvvovikProductManager spm = new EvvovikProductManager();
            string name = "unchanged", basename = "", installroot = "", path = "", dir = "", fullname = "", version = "", build = "";
            Assert.True(spm.CheckProductDefinitions(OldCode));
            Assert.False(spm.IsProductInstalled(OldCode, ref name, ref basename, ref installroot, ref path, ref dir, ref fullname, ref version, ref build));
            // A false result must leave the ref values alone, so name still holds its sentinel.
            Assert.Equal("unchanged", name);

            Install(OldCode);
            Assert.True(spm.IsProductInstalled(OldCode, ref name, ref basename, ref installroot, ref path, ref dir, ref fullname, ref version, ref build));
            Assert.Equal(new[] { "CEREC", "CEREC", "1.0.0", "100" }, new[] { name, dir, version, build });
            // The install root is expected two levels above the CEREC install folder, ending in a
            // backslash.
            Assert.Equal(root + "\\", installroot);
            // The path filled in by IsProductInstalled must agree with the definition's
            // application path.
            Assert.Equal(path, spm.GetProductDefinitionApplicationPath(OldCode));
            // The installed product counts under type App only; type Service finds none.
            Assert.Equal(1, spm.FindInstalledProducts("CEREC", "App"));
            Assert.Equal(0, spm.FindInstalledProducts("CEREC", "Service"));
            // The latest version is taken from the DisplayVersion that Install wrote.
            Assert.Equal("1.0.0", spm.GetLatestInstalledProductVersion("CEREC"));

            string appname = "", baseversion = "", upgrade = "", created = "";
            // NewCode has no uninstall entry here, yet its definition values are expected to be
            // read.
            Assert.True(spm.GetProductDefinitionValues(NewCode, ref name, ref appname, ref basename, ref dir, ref fullname, ref baseversion, ref version, ref build, ref upgrade, ref created, ref installroot, ref path));
            Assert.Equal(new[] { "2.0", "2.0.0", "200" }, new[] { baseversion, version, build });
            Assert.False(spm.GetProductDefinitionValues("{00000000-0000-0000-0000-000000000000}", ref name, ref appname, ref basename, ref dir, ref fullname, ref baseversion, ref version, ref build, ref upgrade, ref created, ref installroot, ref path));
            Assert.False(spm.CheckProductDefinitions("{00000000-0000-0000-0000-000000000000}"));
        }

        /// <summary>
        /// Before any install the lookup gives an empty policy and an empty list; once the older
        /// generation is installed, asking from the newer code yields its policy and lists OldCode.
        /// </summary>
        [Fact]
        public void InstalledPreviousProductGivesItsPolicy()
        {
            EvvovikProductManager spm = new EvvovikProductManager();
            ArrayList previous = new ArrayList();
            Assert.Equal(string.Empty, spm.FindInstalledPreviousProducts(NewCode, ref previous));
            Assert.Empty(previous);

            Install(OldCode);
            Assert.Equal("UpdateReplace", spm.FindInstalledPreviousProducts(NewCode, ref previous));
            Assert.Equal(new ArrayList { OldCode }, previous);
            // The oldest generation has no previous products.
            Assert.Equal(string.Empty, spm.FindInstalledPreviousProducts(OldCode, ref previous));
        }

        /// <summary>
        /// Each case compares a written DisplayVersion with base 2.0: 2.0.0 counts as equal despite
        /// having one more part, 1.9.5 as lower. With no entry, or with an unparsable base, the
        /// answer is false.
        /// </summary>
        [Theory]
        [InlineData("2.0.0", true)]   // equal
        [InlineData("1.9.5", false)]  // installed is older
        public void ComparesInstalledVersion(string installed, bool expected)
        {
            // Fresh code so this test's uninstall entry is its own.
            string code = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            EvvovikProductManager spm = new EvvovikProductManager();
            Assert.False(spm.IsHigherOrEqualProductVersionInstalled(code, "2.0"));
            Install(code, installed);
            Assert.Equal(expected, spm.IsHigherOrEqualProductVersionInstalled(code, "2.0"));
            Assert.False(spm.IsHigherOrEqualProductVersionInstalled(code, "not a version"));
        }

        /// <summary>
        /// Sets up a product entry, its dependency-provider key, a second provider listing OldCode
        /// among its Dependents, and an uninstall entry for the running bundle. It then checks
        /// which of these a definition-driven removal deletes.
        /// </summary>
        [Fact]
        public void RemovesProductEntriesButKeepsTheRunningBundle()
        {
            string bundle = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            string other = "SpmTestProvider_" + Guid.NewGuid().ToString("N");
            string product = Install(OldCode);
            string dependency = WriteKey(EvvovikProductManager.DependenciesKey + "\\" + OldCode);
            string otherProvider = WriteKey(EvvovikProductManager.DependenciesKey + "\\" + other);
            string dependent = WriteKey(otherProvider + "\\Dependents\\" + OldCode);
            string bundleEntry = WriteKey(EvvovikProductManager.UninstallKey + "\\" + bundle);
            Directory.CreateDirectory(Path.Combine(root, "CADCAM", "CEREC", "bin"));
            List<string> steps = new List<string>();
            // IgnoreUninstallCode protects the bundle's own entry; DeleteAppDataFolders and
            // InstallRootCADCAM let the removal reach the folders under root.
            EvvovikProductManager spm = new EvvovikProductManager { IgnoreUninstallCode = bundle, DeleteAppDataFolders = true, InstallRootCADCAM = Path.Combine(root, "CADCAM") };
            // Collects the item of every progress notification for the count check at the end.
            spm.OnProgressUpdate += (step, item) => steps.Add(item);

            // A product type that does not match the definition is expected to delete nothing and
            // return false.
            Assert.False(spm.DeleteProductRegistryByProductDefinition(OldCode, bundle, "Service"));
            Assert.True(Exists(product));

            // With type App the product entry, its provider key and its dependent entry under the
            // other provider must go, while that provider and the bundle entry stay. The CEREC
            // folder goes with its bin subfolder, but the CADCAM folder stays.
            Assert.True(spm.DeleteProductRegistryByProductDefinition(OldCode, bundle, "App"));
            Assert.False(Exists(product));
            Assert.False(Exists(dependency));
            Assert.False(Exists(dependent));
            Assert.True(Exists(otherProvider));
            Assert.True(Exists(bundleEntry));
            Assert.False(Directory.Exists(Path.Combine(root, "CADCAM", "CEREC")));
            Assert.True(Directory.Exists(Path.Combine(root, "CADCAM")));
            // Four progress notifications are expected for this removal.
            Assert.Equal(4, steps.Count);
        }

        /// <summary>
        /// Four bundle entries: the first has no upgrade code, the second and third share one, and
        /// the fourth holds a different one. The third is also the ignored code.
        /// </summary>
        [Fact]
        public void RemovesBundleEntriesOfTheSameUpgradeCode()
        {
            string upgrade = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            string[] bundles = new string[4];
            for (int i = 0; i < bundles.Length; i++)
            {
                bundles[i] = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            }
            WriteKey(EvvovikProductManager.UninstallKey + "\\" + bundles[0]);
            WriteKey(EvvovikProductManager.UninstallKey + "\\" + bundles[1], "BundleUpgradeCode", new[] { upgrade });
            WriteKey(EvvovikProductManager.UninstallKey + "\\" + bundles[2], "BundleUpgradeCode", new[] { upgrade });
            WriteKey(EvvovikProductManager.UninstallKey + "\\" + bundles[3], "BundleUpgradeCode", new[] { "{OTHER}" });
            EvvovikProductManager spm = new EvvovikProductManager { IgnoreUninstallCode = bundles[2] };

            // Two deletions are expected, bundles[0] and bundles[1]. bundles[2] carries the
            // upgrade code but is ignored, and bundles[3] holds another code.
            Assert.Equal(2, spm.DeleteBAUninstallEntries(bundles[0], string.Empty, upgrade));
            Assert.False(Exists(EvvovikProductManager.UninstallKey + "\\" + bundles[0]));
            Assert.False(Exists(EvvovikProductManager.UninstallKey + "\\" + bundles[1]));
            Assert.True(Exists(EvvovikProductManager.UninstallKey + "\\" + bundles[2]));
            Assert.True(Exists(EvvovikProductManager.UninstallKey + "\\" + bundles[3]));
            spm.IgnoreUninstallCode = string.Empty;
            // Passing bundles[3] in both code arguments, with an upgrade code no entry holds, is
            // expected to delete nothing.
            Assert.Equal(0, spm.DeleteBAUninstallEntries(bundles[3], bundles[3], upgrade + "X"));
        }

        [Fact]
        public void RegistryHelpersReadWhatWasWritten()
        {
            string key = @"SOFTWARE\SpmTest_" + Guid.NewGuid().ToString("N");
            // Added by hand because the helpers, not WriteKey, create this key.
            keys.Add(key);
            Assert.False(EvvovikProductManager.RegvalueExists("HKLM", key, "ImagePath", string.Empty));
            // A missing value reads as an empty string rather than throwing.
            Assert.Equal(string.Empty, EvvovikProductManager.GetRegvalueContent("HKLM", key, "ImagePath"));
            EvvovikProductManager.AddRegkeyEntry("HKLM", key, "ImagePath", @"C:\Service\Service.exe");
            Assert.True(EvvovikProductManager.RegvalueExists("HKLM", key, "ImagePath", string.Empty));
            // A non-empty expected value is compared without regard to case, so this differently
            // cased path still matches.
            Assert.True(EvvovikProductManager.RegvalueExists("HKLM", key, "ImagePath", @"c:\service\SERVICE.exe"));
            Assert.False(EvvovikProductManager.RegvalueExists("HKLM", key, "ImagePath", @"C:\Other.exe"));
            Assert.Equal(@"C:\Service\Service.exe", EvvovikProductManager.GetRegvalueContent("HKLM", key, "ImagePath"));
            // An unrecognised hive name is expected to raise ArgumentException rather than return
            // false.
            Assert.Throws<ArgumentException>(() => EvvovikProductManager.RegkeyExists("HKXX", key));
        }

        /// <summary>
        /// Empty folders are removed even when nested (a, b and c all go). A folder holding a file
        /// stays while its empty child goes, and the starting folder itself is kept.
        /// </summary>
        [Fact]
        public void DeletesOnlyEmptySubfolders()
        {
            Directory.CreateDirectory(Path.Combine(root, "a", "b", "c"));
            Directory.CreateDirectory(Path.Combine(root, "d", "e"));
            File.WriteAllText(Path.Combine(root, "d", "keep.txt"), "x");

            EvvovikProductManager.DeleteEmptySubDirectories(root);

            Assert.False(Directory.Exists(Path.Combine(root, "a")));
            Assert.False(Directory.Exists(Path.Combine(root, "d", "e")));
            Assert.True(File.Exists(Path.Combine(root, "d", "keep.txt")));
            Assert.True(Directory.Exists(root));
        }
    }
}
