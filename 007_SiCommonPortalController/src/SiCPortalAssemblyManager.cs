/*
 * Locates, repairs and loads a portal client library. The singleton is created on first access,
 * using a folder under the executable's directory. The constructor creates that folder and, if the
 * library is missing there, copies in the library of the same name from beside the executable.
 * LoadAssembly first tests the file in a throwaway AppDomain, running its
 * Costura.AssemblyLoader.Attach and creating the hub type. If that test fails, it replaces the
 * file with the executable-side copy and tests again, then loads the file into the current domain
 * and attaches its loader.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Policy;

namespace SiCommonPortalController
{
  internal class SiCPortalAssemblyManager
  {
    /// <summary>
    /// Result of LoadAssembly; ErrorUnknown is also what it returns whenever an exception was
    /// caught and logged.
    /// </summary>
    internal enum LoadAssemblyStates
    {
      Successful,
      ErrorFileNotFound,
      ErrorUnknown,
    }

    /// <summary>
    /// Full type name that the interface check creates from the library; a library that cannot
    /// create it fails the check.
    /// </summary>
    internal static string PortalManagerHubName = "Evvovik.PortalClient.PortalManagerHub";

    private readonly string assemblyFileName;
    /// <summary>
    /// Target folder with trailing backslashes stripped; both the file path and the fallback copy
    /// destination are built from it.
    /// </summary>
    private readonly string assemblyFileDictionary;
    private readonly string assemblyFilePath;

    private static SiCPortalAssemblyManager instance;

    /// <summary>
    /// Set once LoadAssembly has loaded the file; while it is non-null, later LoadAssembly calls
    /// return Successful without checking again.
    /// </summary>
    public Assembly UsedAssembly { get; set; }

    public static SiCPortalAssemblyManager Instance
    {
      get
      {
        InitInstance();
        return instance;
      }
    }

    /// <summary>
    /// Builds the singleton only on the first call; later calls keep the existing instance and its
    /// loaded assembly.
    /// </summary>
    public static void InitInstance()
    {
      if (instance == null)
      {
        // The folder and library that the controller's start-up client uses.
        instance = new SiCPortalAssemblyManager(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), SiCPortalController.portalClientAssemblyFolder), SiCPortalController.portalClientAssemblyName);
      }
    }


    public SiCPortalAssemblyManager(string connectPortalFolder, string assemblyFileName)
    {
      try
      {
        this.assemblyFileName = assemblyFileName;

        // The folder must exist before the fallback copy below can write into it.
        if (!Directory.Exists(connectPortalFolder))
        {
          Directory.CreateDirectory(connectPortalFolder);
        }

        this.assemblyFileDictionary = connectPortalFolder;

        // Strips every trailing backslash so exactly one is added when joining, e.g. "C:\Portal\\"
        // becomes "C:\Portal" and the path "C:\Portal\lib.dll".
        while (this.assemblyFileDictionary.LastIndexOf("\\") == this.assemblyFileDictionary.Length - 1)
        {
          this.assemblyFileDictionary = this.assemblyFileDictionary.Substring(0, this.assemblyFileDictionary.Length - 1); // Remove "\"
        }

        this.assemblyFilePath = this.assemblyFileDictionary + "\\" + this.assemblyFileName;

        string connectPortalFolderWithEndingBackslash = connectPortalFolder; // To load file from previous installation or not configured correctly

        while (connectPortalFolderWithEndingBackslash.LastIndexOf("\\") == connectPortalFolderWithEndingBackslash.Length - 1)
        {
          connectPortalFolderWithEndingBackslash = connectPortalFolderWithEndingBackslash.Substring(0, connectPortalFolderWithEndingBackslash.Length - 1); // Remove "\"
        }

        connectPortalFolderWithEndingBackslash += "\\";

        // A missing library is replaced with the copy beside the executable, so after construction
        // the file normally exists; a failed copy throws out of the constructor.
        if (!File.Exists(this.assemblyFilePath))
        {
          this.copyFallbackAssemblyToConnectPortalFolder();
          this.assemblyFilePath = connectPortalFolderWithEndingBackslash + assemblyFileName;
        }
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Overwrites any existing file in the target folder with the same-named library from the
    /// executable's directory.
    /// </summary>
    private void copyFallbackAssemblyToConnectPortalFolder()
    {
      string fallbackFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
      string fallbackPath = Path.Combine(fallbackFolder, this.assemblyFileName);
      string instdir = Path.Combine(this.assemblyFileDictionary, this.assemblyFileName);

      File.Copy(fallbackPath, instdir, true);
    }

    #region Portal Client Check

    /// <summary>
    /// Returns true only if the file exists and its hub type can be created in a separate
    /// AppDomain; that domain is unloaded afterwards, so nothing the test loads stays in the
    /// current domain.
    /// </summary>
    private bool checkPortalClientInterface(string portalClientAssemblyFilePath)
    {
      bool result = false;

      if (File.Exists(portalClientAssemblyFilePath))
      {
        AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
        Evidence evidence = new Evidence(AppDomain.CurrentDomain.Evidence);

        AppDomain testDomain = AppDomain.CreateDomain("PortalClientInterfaceTestDomain", evidence, setup);

        try
        {
          // The proxy runs inside testDomain, so the library's loader is attached there before the
          // hub type is created.
          var proxy = (CosturaLoaderProxy)testDomain.CreateInstanceAndUnwrap(typeof(CosturaLoaderProxy).Assembly.FullName, typeof(CosturaLoaderProxy).FullName);
          proxy.ExecuteCosturaLoader(portalClientAssemblyFilePath);

          testDomain.CreateInstanceFromAndUnwrap(portalClientAssemblyFilePath, PortalManagerHubName);
          result = true;
        }
        catch (System.Runtime.Serialization.SerializationException) // SerializationException accepted because there must also be other kind of errors in the installation routine.
        {
          result = true;
        }
        catch (Exception ex)
        {
          // Any other failure is logged and leaves result false.
          SiCPortalLogger.Instance.Warn("checkPortalClientInterface failed", ex);
        }

        // Reached after either catch, so the test domain is unloaded whether or not the check
        // passed.
        AppDomain.Unload(testDomain);
      }

      return result;
    }

    #endregion

    
    /// <summary>
    /// Attaches the loaded library's Costura.AssemblyLoader in the current domain by invoking its
    /// static parameterless Attach when that method is found.
    /// </summary>
    private void executeCosturaLoader()
    {
      Type assemblyLoaderType = this.UsedAssembly.GetType("Costura.AssemblyLoader", false, false);
      MethodInfo methodInfo = assemblyLoaderType.GetMethod("Attach");

      if (methodInfo != null)
      {
        methodInfo.Invoke(null, new object[] { });
      }
    }

    /// <summary>
    /// Missing file gives ErrorFileNotFound; a file failing the check is deleted, recopied from the
    /// executable's folder and checked again, giving ErrorUnknown if it still fails; any exception
    /// is logged and yields ErrorUnknown.
    /// </summary>
    internal LoadAssemblyStates LoadAssembly()
    {
      LoadAssemblyStates loadAssemblyState = LoadAssemblyStates.ErrorUnknown;

      try
      {
        if (this.UsedAssembly == null)
        {
          if (!File.Exists(assemblyFilePath))
          {
            loadAssemblyState = LoadAssemblyStates.ErrorFileNotFound;
          }
          else
          {
            if (!this.checkPortalClientInterface(assemblyFilePath))
            {
              File.Delete(assemblyFilePath);
              this.copyFallbackAssemblyToConnectPortalFolder();

              if (this.checkPortalClientInterface(assemblyFilePath))
              {
                this.UsedAssembly = Assembly.LoadFrom(assemblyFilePath);
                this.executeCosturaLoader();

                loadAssemblyState = LoadAssemblyStates.Successful;
              }
              else
              {
                loadAssemblyState = LoadAssemblyStates.ErrorUnknown;
              }
            }
            else
            {
              this.UsedAssembly = Assembly.LoadFrom(assemblyFilePath);
              this.executeCosturaLoader();

              loadAssemblyState = LoadAssemblyStates.Successful;
            }
          }
        }
        else
        {
          return LoadAssemblyStates.Successful;
        }
      }
      catch (Exception ex)
      {
        SiCPortalLogger.Instance.Warn("LoadAssembly() - Exception", ex);
      }
      
      return loadAssemblyState;
    }
  }

  /// <summary>
  /// Class to convince other AppDomains to not dead lock the assembly for the next update installation routine. SiPortalAssemblyManager Class can't be AppDomain capable.
  /// </summary>
  internal class CosturaLoaderProxy : MarshalByRefObject
  {
    /// <summary>
    /// Reading the bytes first means this load does not keep the file open; Attach then runs in
    /// whichever domain this proxy was created in.
    /// </summary>
    internal void ExecuteCosturaLoader(string fileName)
    {
      byte[] bytes = File.ReadAllBytes(fileName);
      Assembly assembly = Assembly.Load(bytes);
      Type assemblyLoaderType = assembly.GetType("Costura.AssemblyLoader");
      MethodInfo methodInfo = assemblyLoaderType.GetMethod("Attach");
      methodInfo.Invoke(null, new object[] { });
    }
  }
}
