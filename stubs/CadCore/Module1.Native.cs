// Stand-in for the native CAD core functions and the C runtime that Module1 links (outside code).
// The records are opaque here (NativeTypes.g.cs), so their destructors and copy helpers have nothing
// of their own to release or copy; deleting destructors free the block, creators allocate one, and
// the C runtime heap maps onto Marshal's unmanaged memory.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CrtImplementationDetails;

internal static unsafe partial class Module1
{
    // C runtime heap.
    internal static int s_nAllocatedBlocks;

    /// <summary>
    /// Unlike C malloc, which returns null when memory runs out, Marshal.AllocHGlobal throws
    /// OutOfMemoryException. This stub also counts each block in s_nAllocatedBlocks, which free
    /// decrements.
    /// </summary>
    internal static void* malloc(ulong size)
    {
        void* p = (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
        s_nAllocatedBlocks++;
        return p;
    }

    internal static void free(void* p)
    {
        if (p == null) return;
        Marshal.FreeHGlobal((IntPtr)p);
        s_nAllocatedBlocks--;
    }

    // C runtime start-up and exit state of the mixed-mode module.
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static bool gsf, gsi, gsm, gsh, grs;
    internal static int gsd, gsb, gsj;
    internal static Progress.State grq, gry, gsg, grv;
    private static readonly List<IntPtr> s_atexit = new List<IntPtr>();

    internal static int _atexit_m(delegate*<void> pfn)
    {
        s_atexit.Add((IntPtr)pfn);
        return 0;
    }

    /// <summary>Runs the atexit functions, last registered first.</summary>
    internal static void _cexit()
    {
        for (int i = s_atexit.Count - 1; i >= 0; i--) ((delegate*<void>)s_atexit[i])();
        s_atexit.Clear();
    }

    internal static void _exit_callback() { }
    internal static void _app_exit_callback() { }
    internal static void kuz() { }
    internal static bool lmu() { return !gsf; }
    internal static bool lmv() { return !gsi; }
    internal static void lmy() { }
    internal static void lnp() { }
    internal static void SetLoadFailureMessage(NativeModuleHandle* d, string sFailureMessage) { }

    /// <summary>No window system here: every message gets the default answer 0.</summary>
    internal static long DefWindowProcW(HWND__* hWnd, uint msg, ulong wParam, long lParam) { return 0; }

    // ATL strings: the record starts with the pointer to its UTF-16 text.
    internal static ushort* GetAtlStringText(AtlStringRef* s) { return (ushort*)s->m_pszData; }

    internal static void DestroyAtlString(void* s)
    {
        free(((AtlStringRef*)s)->m_pszData);
        ((AtlStringRef*)s)->m_pszData = null;
    }

    internal static void DestroyCaseRef(ATL.AtlCaseRef* s) { DestroyAtlString(s); }

    /// <summary>Frees the GCHandle whose value the holder keeps.</summary>
    internal static void FreeGcHandle(long hHandle) { GCHandle.FromIntPtr((IntPtr)hHandle).Free(); }

    internal static void DeleteMessageHandle(StdMessageHandle* d, bool bDelete, int nFlags) { if (bDelete) free(d); }

    // Destructors of opaque records.
    internal static void hbh(void* p) { }
    internal static void hce(void* p) { }
    internal static void hgq(void* p) { }
    internal static void hic(void* p) { }
    internal static void hjn(void* p) { }
    internal static void hmk(void* p) { }
    internal static void hmn(void* p) { }
    internal static void hmu(void* p) { }
    internal static void hmx(void* p) { }
    internal static void hna(void* p) { }
    internal static void hnd(void* p) { }
    internal static void hpt(void* p) { }
    internal static void hso(void* p) { }
    internal static void hsr(void* p) { }
    internal static void htk(void* p) { }
    internal static void htm(void* p) { }
    internal static void htz(void* p) { }
    internal static void hvm(void* p) { }
    internal static void hvq(void* p) { }
    internal static void hxl(void* p) { }
    internal static void hyu(void* p) { }
    internal static void ivg(void* p) { }
    internal static void ivn(void* p) { }
    internal static void ivr(void* p) { }
    internal static void ivz(void* p) { }
    internal static void iwj(void* p) { }
    internal static void iwo(void* p) { }
    internal static void iww(void* p) { }
    internal static void ixa(void* p) { }
    internal static void ixe(void* p) { }
    internal static void ixi(void* p) { }
    internal static void ixm(void* p) { }
    internal static void ixt(void* p) { }
    internal static void jbi(void* p) { }
    internal static void jeo(void* p) { }
    internal static void jes(void* p) { }
    internal static void jew(void* p) { }
    internal static void jfa(void* p) { }
    internal static void jfe(void* p) { }
    internal static void jfi(void* p) { }
    internal static void jfm(void* p) { }
    internal static void jfq(void* p) { }
    internal static void jfu(void* p) { }
    internal static void jfy(void* p) { }
    internal static void jgc(void* p) { }
    internal static void jgg(void* p) { }
    internal static void jgk(void* p) { }
    internal static void jgo(void* p) { }
    internal static void jgs(void* p) { }
    internal static void jgw(void* p) { }
    internal static void jha(void* p) { }
    internal static void jhe(void* p) { }
    internal static void jhi(void* p) { }
    internal static void jhm(void* p) { }
    internal static void jhq(void* p) { }
    internal static void jhu(void* p) { }
    internal static void jhy(void* p) { }
    internal static void ken(void* p) { }
    internal static void keo(void* p) { }
    internal static void kep(void* p) { }
    internal static void keq(void* p) { }
    internal static void kes(void* p) { }
    internal static void kfe(void* p) { }
    internal static void kfg(void* p) { }
    internal static void kfj(void* p) { }
    internal static void kfl(void* p) { }
    internal static void kfm(void* p) { }
    internal static void kfo(void* p) { }
    internal static void kft(void* p) { }
    internal static void kfu(void* p) { }
    internal static void kgr(void* p) { }
    internal static void kgs(void* p) { }
    internal static void kgt(void* p) { }
    internal static void khb(void* p) { }
    internal static void khc(void* p) { }
    internal static void khq(void* p) { }
    internal static void khr(void* p) { }
    internal static void khs(void* p) { }
    internal static void lnv(void* p) { }
    internal static void lnw(void* p) { }
    internal static void DestroyDragDropFileInfo(void* p) { }
    internal static void DestroyListInfo(void* p) { }
    internal static void DestroyMessageGUIMenuData(void* p) { }
    internal static void DestroyMessageGUISelectionListData(void* p) { }
    internal static void DestroyMessageWFASelectionListData(void* p) { }
    internal static void DestroySidePanelLabelValueInfo(void* p) { }
    internal static void DestroySidePanelOptions(void* p) { }
    internal static void DestroyStackAdditionalInfo(void* p) { }
    internal static void DestroyStackBlockInfo(void* p) { }
    internal static void DestroyToothSelectorItemResponseInfo(void* p) { }

    // Deleting destructors: 1 in the flags frees the block.
    internal static void hsj(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) free(p); }
    /// <summary>
    /// Like an MSVC deleting destructor, bit 1 of the flags decides whether the block is freed.
    /// Unlike one, no destructor body runs before the free.
    /// </summary>
    internal static void hts(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) free(p); }
    internal static void kyj(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) free(p); }
    internal static void lco(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) free(p); }
    internal static void lct(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) free(p); }
    internal static void ldk(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) free(p); }
    internal static void ldn(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) free(p); }
    internal static void ldq(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) free(p); }
    internal static void ldt(void* p, uint uiFlags) { if ((uiFlags & 1u) != 0) free(p); }

    // Copy helpers of opaque records: no field of them is read here, so they copy nothing.
    internal static void hnw(void* d, void* source) { }
    internal static void ial(void* d, void* source) { }
    internal static void iar(void* d, void* source) { }
    internal static void iav(void* d, void* source) { }
    internal static void ibc(void* d, void* source) { }
    internal static void ibn(void* d, void* source) { }
    internal static void ibu(void* d, void* source) { }
    internal static void iby(void* d, void* source) { }
    internal static void icc(void* d, void* source) { }
    internal static void icg(void* d, void* source) { }
    internal static void ick(void* d, void* source) { }
    internal static void iff(void* d, void* source) { }
    internal static void ihr(void* d, void* source) { }
    internal static void ihv(void* d, void* source) { }
    internal static void ihz(void* d, void* source) { }
    internal static void iid(void* d, void* source) { }
    internal static void iih(void* d, void* source) { }
    internal static void iil(void* d, void* source) { }
    internal static void iip(void* d, void* source) { }
    internal static void iit(void* d, void* source) { }
    internal static void iix(void* d, void* source) { }
    internal static void ijb(void* d, void* source) { }
    internal static void ijf(void* d, void* source) { }
    internal static void ijj(void* d, void* source) { }
    internal static void ijn(void* d, void* source) { }
    internal static void ijr(void* d, void* source) { }
    internal static void ijv(void* d, void* source) { }
    internal static void ijz(void* d, void* source) { }
    internal static void ikd(void* d, void* source) { }
    internal static void ikh(void* d, void* source) { }
    internal static void ikl(void* d, void* source) { }
    internal static void ikp(void* d, void* source) { }
    internal static void ikt(void* d, void* source) { }
    internal static void ikx(void* d, void* source) { }
    internal static void ilb(void* d, void* source) { }
    internal static void juy(void* d, void* source) { }
    internal static void jwa(void* d, void* source) { }

    // Creators: allocate a new opaque record of the type; the source is not read.
    internal static AiaEntry* kju(void* source) { return (AiaEntry*)malloc((ulong)sizeof(AiaEntry)); }
    internal static AjeEntry* kke(void* source) { return (AjeEntry*)malloc((ulong)sizeof(AjeEntry)); }
    internal static AjnEntry* kkh(void* source) { return (AjnEntry*)malloc((ulong)sizeof(AjnEntry)); }
    internal static AlaEntry* kku(void* source) { return (AlaEntry*)malloc((ulong)sizeof(AlaEntry)); }
}
