// Stand-in for the acquisition subsystem (outside code: camera displays of the CAD application).
// No acquisition device exists here, so no display is registered for any target.
using System.Collections.Generic;

public enum SiEDisplayTarget { eDT_Ignore = 0 }

namespace VelleVan.Acquire
{
    public interface SiIAPIAcquireDisplay { }
    public interface SiIAPIImageDisplay { }

    public sealed unsafe class SiCAPIAcquireDisplayManager
    {
        private static readonly SiCAPIAcquireDisplayManager instance = new SiCAPIAcquireDisplayManager();
        private readonly Dictionary<SiEDisplayTarget, System.IntPtr> m_displays = new Dictionary<SiEDisplayTarget, System.IntPtr>();

        public static SiCAPIAcquireDisplayManager Instance { get { return instance; } }

        /// <summary>The native display serving the target; null when none is attached.</summary>
        public IAcquireDisplay* GetAcquireDisplay(SiEDisplayTarget target)
        {
            System.IntPtr display;
            return m_displays.TryGetValue(target, out display) ? (IAcquireDisplay*)display : null;
        }
    }
}
