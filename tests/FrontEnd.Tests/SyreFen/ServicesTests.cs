/*
 * Checks SCUtils process and service helpers, reading values from zlib-compressed config files,
 * and the EvvovikRegion list. The process test starts a uniquely named copy of sleep so that
 * lookups by name can match only that process. The config test writes its own temporary file; both
 * tests delete their files in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zlib;
using SyreFen;
using Xunit;

namespace FrontEnd.Tests.SyreFen
{
    public class ServicesTests
    {
        [Fact]
        public void FindsAndKillsARunningProcessByExeName()
        {
            // A copy of sleep under a name of our own, so that only this test's process matches.
            string name = "fes" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string exe = Path.Combine(Path.GetTempPath(), name);
            // The copy gets a unique file name with no extension, which is the name the process
            // then runs under.
            File.Copy("/bin/sleep", exe);
            try
            {
                // Waiting for chmod to exit ensures the copy is executable before it is started.
                Process.Start("chmod", "+x " + exe).WaitForExit();
                // Sleeping 60 seconds keeps the process alive through the assertions; KillProcess
                // ends it long before that.
                using (Process process = Process.Start(exe, "60"))
                {
                    // The helpers are given the name with .exe appended, and are expected to match
                    // the process running under the bare name.
                    Assert.True(SCUtils.IsProcessOpen(name + ".exe"));
                    Assert.EndsWith(name, SCUtils.GetOpenProcessPath(name + ".exe"));
                    // After the kill every lookup must report absence: no process, an empty path
                    // and a zero window handle.
                    Assert.True(SCUtils.KillProcess(name + ".exe"));
                    Assert.True(process.HasExited);
                    Assert.False(SCUtils.IsProcessOpen(name + ".exe"));
                    Assert.Equal(string.Empty, SCUtils.GetOpenProcessPath(name + ".exe"));
                    Assert.Equal(IntPtr.Zero, SCUtils.GetProcessWindowHandle(name + ".exe"));
                }
            }
            finally
            {
                File.Delete(exe);
            }
        }

        [Fact]
        public void MissingServiceIsNeitherFoundNorStarted()
        {
            // Random names ensure no installed service can match.
            Assert.False(SCUtils.CheckServiceInSCM("NoSuchService_" + Guid.NewGuid().ToString("N")));
            Assert.False(SCUtils.StartService("NoSuchService_" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void ReadsValuesFromZlibConfigFile()
        {
            string cfg = Path.GetTempFileName();
            try
            {
                // Spacing around the equals sign and key casing differ between lines. Lookups
                // expect trimmed values and case-insensitive keys, and an absent key gives an
                // empty string.
                File.WriteAllBytes(cfg, ZlibStream.CompressBuffer(Encoding.UTF8.GetBytes("[Paths]\nExternalDataPath = D:\\Data\\\ncommondatapath=E:\\Common\n")));
                Assert.Equal("D:\\Data\\", ZLibCfg.ZLibCfg.GetCfgValue(cfg, "ExternalDataPath"));
                Assert.Equal("E:\\Common", ZLibCfg.ZLibCfg.GetCfgValue(cfg, "CommonDataPath"));
                Assert.Equal(string.Empty, ZLibCfg.ZLibCfg.GetCfgValue(cfg, "ExternalStackDataPath"));

                // Plain uncompressed text is expected to fail decompression and surface as an
                // exception.
                File.WriteAllText(cfg, "ExternalDataPath=D:\\Data\\");
                Assert.ThrowsAny<Exception>(() => ZLibCfg.ZLibCfg.GetCfgValue(cfg, "ExternalDataPath"));
            }
            finally
            {
                File.Delete(cfg);
            }
        }

        [Fact]
        public void RegionsHaveNumericCodesAndNames()
        {
            EvvovikRegion germany = EvvovikRegion.List.Single(r => r.NumericCode == "276");
            Assert.Equal("Germany", germany.LocalizedName("en-US"));
            // No German name in the data: the en-US one is shown.
            Assert.Equal("Germany", germany.LocalizedName("de-DE"));
            Assert.All(EvvovikRegion.List, r => Assert.Matches("^[0-9]{3}$", r.NumericCode));
            // Codes are unique, which keeps the Single lookup above unambiguous.
            Assert.Equal(EvvovikRegion.List.Count, EvvovikRegion.List.Select(r => r.NumericCode).Distinct().Count());
        }
    }
}
