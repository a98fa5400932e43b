// Stand-in for the acquisition subsystem (outside code: camera displays of the CAD application).
// No acquisition device exists here, so no display is registered for any target.

public enum SiEDisplayTarget { }

namespace VelleVan.Acquire
{
    public interface SiIAPIAcquireDisplay { }
    public interface SiIAPIImageDisplay { }

    public sealed unsafe class SiCAPIAcquireDisplayManager
    {
        private static readonly SiCAPIAcquireDisplayManager instance = new SiCAPIAcquireDisplayManager();

        public static SiCAPIAcquireDisplayManager Instance { get { return instance; } }

        /// <summary>The native display serving the target; null, as none is attached.</summary>
        public IAcquireDisplay* GetAcquireDisplay(SiEDisplayTarget target)
        {
            return null;
        }
    }
}
