// Stand-in for the C++ runtime helpers the msclr marshalling owners call (outside code): in-place
// destruction and operator delete on blocks from the C runtime heap. The records are opaque here,
// so destroying one has nothing of its own to release.
namespace msclr.interop
{
    internal static unsafe class NativeMemory
    {
        internal static void Destroy<T>(T* p) where T : unmanaged { }
        internal static void Delete(void* p) { Module1.free(p); }
        internal static void DeletingDestructor<T>(T* p, uint uiFlags) where T : unmanaged { if ((uiFlags & 1u) != 0) Module1.free(p); }
    }

    internal static unsafe class NativeHeap
    {
        internal static void Delete(void* p) { Module1.free(p); }
    }

    internal static unsafe class NativeMethods
    {
        internal static void Delete(void* p) { Module1.free(p); }
        internal static void DestroyBlockCompanyInfo(void* p) { }
        internal static void DestroyBlockInfo(void* p) { }
        internal static void DestroyCaseInfo(void* p) { }
        internal static void DestroyCaseRestorationInfo(void* p) { }
        internal static void DestroyConfigParametersInfo(void* p) { }
        internal static void DestroyDeviceInfo(void* p) { }
        internal static void DestroyLayerInfo(void* p) { }
        internal static void DeleteBlockColorInfo(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) Module1.free(p); }
        internal static void DeleteBridgeElementInfo(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) Module1.free(p); }
        internal static void DeleteRestorationElement(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) Module1.free(p); }
    }
}
