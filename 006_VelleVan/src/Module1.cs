/*
 * Provides static helpers on the partial Module1 class that link native memory with managed
 * objects. Allocate methods push raw chunks onto singly linked lists, and the matching Free
 * methods release those lists. Release wrappers hand a native holder to a single cleanup routine,
 * Assign helpers follow a copy-assignment shape, converters build VelleVan managed types from
 * native records, and a few routines derive scale and offset fields from stored values. The chunk
 * lists all keep the link to the next chunk in a chunk's first eight bytes, so the head an
 * Allocate method updates is the one its Free method later walks. Each offset routine reads a
 * scale field written by its own scale routine, so that scale must be computed first.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1 {
    /// <summary>
    /// All release work goes through DeleteMessageHandle, which receives the holder pointer itself
    /// with the fixed flag true and the value 0. This wrapper adds no checks, so a null d reaches
    /// DeleteMessageHandle unchanged.
    /// </summary>
    internal static unsafe void ReleaseStdMessage(StdMessageHandle* d) {
        DeleteMessageHandle(d, true, 0);
    }

    /// <summary>
    /// Passes the eight-byte handle value stored at d to FreeGcHandle, not the address of the holder itself.
    /// </summary>
    internal static unsafe void ReleaseManagedHandle(ManagedHandleRef* d) {
        FreeGcHandle(*(long*)d);
    }

    /// <summary>
    /// The body is empty, so neither p nor place is changed and no memory is released by this call.
    /// </summary>
    internal static unsafe void delete(void* p, void* place) {
    }

    /// <summary>
    /// Maps the signed 32-bit value at the start of the tristate to a nullable bool by its sign: 0
    /// gives null, any positive value gives true and any negative value gives false. For example, 5
    /// becomes true and -1 becomes false.
    /// </summary>
    internal static unsafe bool? ConvertTriStateToNullableBool(SiCTristate* d) {
        bool? x;
        // Only the first four bytes at d are read, as a signed int. The zero case and the sign
        // test below both work on that one value.
        switch (*(int*)d) {
        case 0: {
    x = null;
    break;
        }
        default: {
    // Zero never reaches this branch because case 0 handles it, so the >= 0 test here only
    // separates positive values from negative ones.
    if (*(int*)d >= 0) {
        x = true;
    } else {
        x = false;
    }
    break;
        }}
        return x;
    }

    /// <summary>
    /// Empty body: the scratch buffer pointer is accepted, and nothing is freed or written.
    /// </summary>
    internal static unsafe void ReleaseScratchBuffer(ScratchBufferHandle* d) {
    }

    /// <summary>
    /// Empty body, so the pointed-to object is left exactly as it was.
    /// </summary>
    internal static unsafe void ReleaseNonCopyable(CbINonCopyable* d) {
    }

    /// <summary>
    /// Walks the chunk list that AllocateEventNodeChunks builds, where each chunk's first eight
    /// bytes hold the address of the next chunk, and frees every chunk including d itself. A null d
    /// frees nothing, and the walk ends at the first chunk whose link is null.
    /// </summary>
    internal static unsafe void FreeEventNodeChain(EventNodeChunk* d) {
        EventNodeChunk* pCounted;
        pCounted = d;
        if (d != null) {
            EventNodeChunk* ptr;
            do {
                // The link is read before the free because a released chunk may no longer be read;
                // reading it afterwards would lose the rest of the list.
                ptr = *(EventNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    internal static unsafe void ReleaseCriticalSection(bt.CriticalSectionAuto* d) {
    }

    /// <summary>
    /// The new chunk becomes the head at *rpHead and links to the previous head, so the list grows
    /// at the front. Passing *rpHead to FreeEventNodeChain later releases the newest chunk first
    /// and then every older one.
    /// </summary>
    internal static unsafe void AllocateEventNodeChunks(EventNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)3340530119 < uiElementCount) {
            uiMemoryIncrease = ((3340530118 - uiElementCount) / 954437177 + 1);
            do {
                EventNodeChunk* pNewElement;

                pNewElement = (EventNodeChunk*)malloc(18446744073709551608ul);
                *(EventNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 954437177);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        // A zero count skips the allocation entirely and leaves *rpHead unchanged.
        if (0 < uiElementCount) {
            // The old head is stored in the new chunk's first eight bytes before *rpHead is
            // replaced. In the reverse order the chunk would link to itself and the earlier chunks
            // would be lost.
            EventNodeChunk* pNewElement;
            // The size is 0x90, or 144, bytes per element plus 8 leading bytes for the link. For a
            // count of 2 that is 2 * 144 + 8 = 296 bytes. The multiply happens in ulong, so the
            // product does not wrap at 32 bits.
            pNewElement = (EventNodeChunk*)malloc(uiElementCount * 0x90ul + 8);

            *(EventNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// Releases a list built by AllocateFormatNodeChunks from the head d onward. Each chunk's next
    /// pointer is taken before the chunk is freed, and a null d is a no-op.
    /// </summary>
    internal static unsafe void FreeFormatNodeChain(FormatNodeChunk* d) {
        FormatNodeChunk* pCounted;
        pCounted = d;
        if (d != null) {
            FormatNodeChunk* ptr;
            do {
                ptr = *(FormatNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// Pushes a fresh chunk in front of *rpHead so that FreeFormatNodeChain, started from the head,
    /// reaches it and every older chunk.
    /// </summary>
    internal static unsafe void AllocateFormatNodeChunks(FormatNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)572662306 < uiElementCount) {
            uiMemoryIncrease = ((uiElementCount - 572662307) / 572662306 + 1);
            do {
                FormatNodeChunk* pNewElement;

                pNewElement = (FormatNodeChunk*)malloc(18446744073709551608ul);
                *(FormatNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 3722304990);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            FormatNodeChunk* pNewElement;
            // Each element takes 120 bytes, plus 8 for the link at offset 0. A count of 3 gives 3
            // * 120 + 8 = 368 bytes.
            pNewElement = (FormatNodeChunk*)malloc(uiElementCount * 120ul + 8);

            *(FormatNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// Returns d as given; rList is never read, so nothing is copied into d.
    /// </summary>
    internal static unsafe RecordListItem* AssignRecordListItem(RecordListItem* d, RecordListItem* rList) {
        return d;
    }

    /// <summary>
    /// Release is delegated to hbh with the same pointer, and this wrapper does nothing else.
    /// </summary>
    internal static unsafe void ReleaseSessionWrapper(NativeBlock8Slot65* d) {
        hbh(d);
    }

    /// <summary>
    /// Same walk as the other chunk-list frees, for lists built by AllocateDeviceNodeChunks. The
    /// successor is saved first, each chunk is freed, and the walk stops at a null link.
    /// </summary>
    internal static unsafe void FreeDeviceNodeChain(DeviceNodeChunk* d) {
        DeviceNodeChunk* pCounted;
        pCounted = d;
        if (d != null) {
            DeviceNodeChunk* ptr;
            do {
                ptr = *(DeviceNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// The caller's head pointer is updated in place, so the caller must pass the address of its
    /// own head variable for the new chunk to stay reachable.
    /// </summary>
    internal static unsafe void AllocateDeviceNodeChunks(DeviceNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)1982292598 < uiElementCount) {
            uiMemoryIncrease = ((uiElementCount - 1982292599) / 1982292598 + 1);
            do {
                DeviceNodeChunk* pNewElement;

                pNewElement = (DeviceNodeChunk*)malloc(18446744073709551608ul);
                *(DeviceNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 2312674698);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            DeviceNodeChunk* pNewElement;
            // 104 bytes per element plus the 8-byte link. For 4 elements that is 4 * 104 + 8 = 424
            // bytes.
            pNewElement = (DeviceNodeChunk*)malloc(uiElementCount * 104ul + 8);

            *(DeviceNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// Hands d to hce unchanged; any release logic is there.
    /// </summary>
    internal static unsafe void ReleasePointerHolderA(NativeBlock8Slot59* d) {
        hce(d);
    }

    /// <summary>
    /// Frees the AllocateHandleNodeChunks list starting at d. A null head frees nothing.
    /// </summary>
    internal static unsafe void FreeHandleNodeChain(HandleNodeChunk* d) {
        HandleNodeChunk* pCounted;
        pCounted = d;
        if (d != null) {
            HandleNodeChunk* ptr;
            do {
                ptr = *(HandleNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// The chunk allocated last is freed first, because it sits at the head the free routine starts
    /// from.
    /// </summary>
    internal static unsafe void AllocateHandleNodeChunks(HandleNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)1431655765 < uiElementCount) {
            uiMemoryIncrease = ((uiElementCount - 1431655766) / 1431655765 + 1);
            do {
                HandleNodeChunk* pNewElement;

                pNewElement = (HandleNodeChunk*)malloc(18446744073709551608ul);
                *(HandleNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 2863311531);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            HandleNodeChunk* pNewElement;
            // 48 bytes per element plus 8 for the link. For 10 elements that is 10 * 48 + 8 = 488
            // bytes.
            pNewElement = (HandleNodeChunk*)malloc(uiElementCount * 48ul + 8);

            *(HandleNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// The native configuration is reinterpreted as its base item-info record, and
    /// MarshalSiSPortalItemInfoBaseToManaged fills the new managed object from it. Only what that
    /// routine copies appears in the result.
    /// </summary>
    internal static unsafe VelleVan.Consts.SiSPortalComConfiguration MarshalPortalComConfiguration(SiSPortalComConfiguration* from) {
        VelleVan.Consts.SiSPortalComConfiguration x = new VelleVan.Consts.SiSPortalComConfiguration();
        MarshalSiSPortalItemInfoBaseToManaged((SiSPortalItemInfoBase*)from, x);
        return x;
    }

    /// <summary>
    /// Identity assign: d is returned untouched and rList is ignored.
    /// </summary>
    internal static unsafe LayoutRecord61* AssignClipRecord(LayoutRecord61* d, LayoutRecord61* rList) {
        return d;
    }

    /// <summary>
    /// Frees every chunk of an AllocateDataNodeChunks list from d onward, reading each link before
    /// releasing its chunk.
    /// </summary>
    internal static unsafe void FreeDataNodeChain(DataNodeChunk* d) {
        DataNodeChunk* pCounted;
        pCounted = d;
        if (d != null) {
            DataNodeChunk* ptr;
            do {
                ptr = *(DataNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// Follows the same head-push scheme as the other allocators, with 24-byte elements.
    /// </summary>
    internal static unsafe void AllocateDataNodeChunks(DataNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)2863311530 < uiElementCount) {
            uiMemoryIncrease = ((2863311529 - uiElementCount) / 1431655766 + 1);
            do {
                DataNodeChunk* pNewElement;

                pNewElement = (DataNodeChunk*)malloc(18446744073709551608ul);
                *(DataNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 1431655766);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            DataNodeChunk* pNewElement;
            // 24 bytes per element plus the 8-byte link. A single element needs 1 * 24 + 8 = 32
            // bytes.
            pNewElement = (DataNodeChunk*)malloc(uiElementCount * 24ul + 8);

            *(DataNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// Returns d without reading rList.
    /// </summary>
    internal static unsafe NativeEmber* AssignExchangeRecord(NativeEmber* d, NativeEmber* rList) {
        return d;
    }

    internal static unsafe LayoutRecord24* AssignJournalRecord(LayoutRecord24* d, LayoutRecord24* rList) {
        return d;
    }

    internal static unsafe JournalRow* AssignJournalRow(JournalRow* d, JournalRow* rList) {
        return d;
    }

    /// <summary>
    /// Releases a list built by AllocateJumpNodeChunks, newest chunk first. A null d is a no-op.
    /// </summary>
    internal static unsafe void FreeJumpNodeChain(JumpNodeChunk* d) {
        JumpNodeChunk* pCounted;
        pCounted = d;
        if (d != null) {
            JumpNodeChunk* ptr;
            do {
                ptr = *(JumpNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// Links the new chunk in front of the existing head, as the other allocators do.
    /// </summary>
    internal static unsafe void AllocateJumpNodeChunks(JumpNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)858993459 < uiElementCount) {
            uiMemoryIncrease = ((uiElementCount - 858993460) / 858993459 + 1);
            do {
                JumpNodeChunk* pNewElement;

                pNewElement = (JumpNodeChunk*)malloc(18446744073709551608ul);
                *(JumpNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 3435973837);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            JumpNodeChunk* pNewElement;
            // 80 bytes per element plus 8 for the link. Five elements need 5 * 80 + 8 = 408 bytes.
            pNewElement = (JumpNodeChunk*)malloc(uiElementCount * 80ul + 8);

            *(JumpNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// Passes d straight to hgq, and performs no other release work.
    /// </summary>
    internal static unsafe void ReleaseKeyPoolHolder(NativeBlock8Slot67* d) {
        hgq(d);
    }

    /// <summary>
    /// Walks and frees an AllocateHostNodeChunks list, saving each successor before the free.
    /// </summary>
    internal static unsafe void FreeHostNodeChain(HostNodeChunk* d) {
        HostNodeChunk* pCounted;
        pCounted = d;
        if (d != null) {
            HostNodeChunk* ptr;
            do {
                ptr = *(HostNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// Uses the same push-to-head scheme, so the head in *rpHead always points at the most recently
    /// allocated chunk.
    /// </summary>
    internal static unsafe void AllocateHostNodeChunks(HostNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)3789677025 < uiElementCount) {
            uiMemoryIncrease = ((3789677024 - uiElementCount) / 505290271 + 1);
            do {
                HostNodeChunk* pNewElement;

                pNewElement = (HostNodeChunk*)malloc(18446744073709551504ul);
                *(HostNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 505290271);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            HostNodeChunk* pNewElement;
            // 136 bytes per element plus the 8-byte link. Two elements need 2 * 136 + 8 = 280
            // bytes.
            pNewElement = (HostNodeChunk*)malloc(uiElementCount * 136ul + 8);

            *(HostNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// Divides dex by 1000 in float arithmetic, so dex 2500 gives det 2.5. ComputeDelOffset and
    /// ComputeDejOffset both read det, so this must run before them.
    /// </summary>
    internal static void ComputeDetScale() {
        det = (dex / 1000.0f);
    }

    /// <summary>
    /// Scales dew down by 1000 into der; for example, dew 750 gives 0.75.
    /// </summary>
    internal static void ComputeDerScale() {
        der = (dew / 1000.0f);
    }

    /// <summary>
    /// Scales dev down by 1000 into dep; for example, dev 1200 gives 1.2.
    /// </summary>
    internal static void ComputeDepScale() {
        dep = (dev / 1000.0f);
    }

    /// <summary>
    /// With det 2.5, 11.08 / 2.5 is about 4.43, which truncates toward zero to 4, so del is 547. A
    /// larger positive det shrinks the subtracted part toward 0, so del rises toward 551.
    /// </summary>
    internal static void ComputeDelOffset() {
        del = (551 - (int)((double)11.08f / det));
    }

    /// <summary>
    /// With det 2.5, 13.81 / 2.5 is about 5.52, which truncates to 5, so dej is 655.
    /// </summary>
    internal static void ComputeDejOffset() {
        dej = (660 - (int)((double)13.81f / det));
    }

    /// <summary>
    /// The holder is reinterpreted as NativeBlock8Slot01 so that hic can accept it, and no other
    /// work is done here.
    /// </summary>
    internal static unsafe void ReleaseLegacyRefHandle(LegacyRefHandle* d) {
        hic((NativeBlock8Slot01*)d);
    }

    /// <summary>
    /// Reads the handle value from the holder's first eight bytes, frees that GCHandle, then writes
    /// 0 back so the holder no longer carries the freed value. Once freed, the handle no longer
    /// keeps its target alive.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandleHolderA(GcHandleHolderA* d) {
        IntPtr intPtr;
        GCHandle gchandle;

        // The value is read as a signed 64-bit integer regardless of process bitness, so the
        // holder must always reserve eight bytes for it.
        intPtr = new IntPtr(*(long*)d);
        gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(long*)d = 0;
    }

    /// <summary>
    /// Reads the same eight-byte slot that FreeGcHandleHolderA clears and returns the handle's
    /// target cast to SiIAPIAcquireDisplay. The handle must still be allocated. A null target comes
    /// back as null, and a target of another type makes the cast throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe VelleVan.Acquire.SiIAPIAcquireDisplay GetTargetFromGcHandleA(GcHandleHolderA* d) {
        IntPtr intPtr;
        GCHandle gchandle;

        intPtr = new IntPtr(*(long*)d);
        gchandle = (GCHandle)intPtr;
        return (VelleVan.Acquire.SiIAPIAcquireDisplay)gchandle.Target;
    }

    /// <summary>
    /// Divides dgg by 1000 into dgc; dgg 1500 gives 1.5. ComputeDfuOffset and ComputeDfsOffset read
    /// dgc, so this call must come first.
    /// </summary>
    internal static void ComputeDgcScale() {
        dgc = (dgg / 1000.0f);
    }

    /// <summary>
    /// Scales dgf down by 1000; dgf 800 gives dga 0.8.
    /// </summary>
    internal static void ComputeDgaScale() {
        dga = (dgf / 1000.0f);
    }

    /// <summary>
    /// Scales dge down by 1000; dge 3000 gives dfy 3.0.
    /// </summary>
    internal static void ComputeDfyScale() {
        dfy = (dge / 1000.0f);
    }

    /// <summary>
    /// Uses the same formula as ComputeDelOffset but divides by dgc. With dgc 1.5, 11.08 / 1.5 is
    /// about 7.39, which truncates to 7, so dfu is 544.
    /// </summary>
    internal static void ComputeDfuOffset() {
        dfu = (551 - (int)((double)11.08f / dgc));
    }

    /// <summary>
    /// With dgc 1.5, 13.81 / 1.5 is about 9.21, which truncates to 9, so dfs is 651.
    /// </summary>
    internal static void ComputeDfsOffset() {
        dfs = (660 - (int)((double)13.81f / dgc));
    }

    /// <summary>
    /// Uses the same free-then-zero sequence as FreeGcHandleHolderA, on GcHandleHolderB's
    /// eight-byte slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandleHolderB(GcHandleHolderB* d) {
        IntPtr intPtr;
        GCHandle gchandle;

        intPtr = new IntPtr(*(long*)d);
        gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(long*)d = 0;
    }

    /// <summary>
    /// Returns the target of the handle held in GcHandleHolderB, cast to SiIAPIImageDisplay. It
    /// must be called before FreeGcHandleHolderB zeroes the slot.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe VelleVan.Acquire.SiIAPIImageDisplay GetTargetFromGcHandleB(GcHandleHolderB* d) {
        IntPtr intPtr;
        GCHandle gchandle;

        intPtr = new IntPtr(*(long*)d);
        gchandle = (GCHandle)intPtr;
        return (VelleVan.Acquire.SiIAPIImageDisplay)gchandle.Target;
    }

    /// <summary>
    /// Divides dhr by 1000; dhr 4000 gives dhn 4.0. ComputeDhfOffset and ComputeDhdOffset read dhn.
    /// </summary>
    internal static void ComputeDhnScale() {
        dhn = (dhr / 1000.0f);
    }

    /// <summary>
    /// Scales dhq down by 1000 into dhl; for example, 500 gives 0.5.
    /// </summary>
    internal static void ComputeDhlScale() {
        dhl = (dhq / 1000.0f);
    }

    /// <summary>
    /// Scales dhp down by 1000 into dhj; for example, 2000 gives 2.0.
    /// </summary>
    internal static void ComputeDhjScale() {
        dhj = (dhp / 1000.0f);
    }

    /// <summary>
    /// With dhn 4.0, 11.08 / 4 is 2.77, which truncates to 2, so dhf is 549.
    /// </summary>
    internal static void ComputeDhfOffset() {
        dhf = (551 - (int)((double)11.08f / dhn));
    }

    /// <summary>
    /// With dhn 4.0, 13.81 / 4 is about 3.45, which truncates to 3, so dhd is 657.
    /// </summary>
    internal static void ComputeDhdOffset() {
        dhd = (660 - (int)((double)13.81f / dhn));
    }

    /// <summary>
    /// rSelf is not used. The display always comes from the shared
    /// SiCAPIAcquireDisplayManager.Instance, so every caller asking for the same target goes
    /// through that one manager.
    /// </summary>
    internal static unsafe IAcquireDisplay* GetAcquireDisplayForTarget(VelleVan.Acquire.SiCAcquireDisplaySourceImpl* rSelf, SiEDisplayTarget target) {
        return VelleVan.Acquire.SiCAPIAcquireDisplayManager.Instance.GetAcquireDisplay(target);
    }

    /// <summary>
    /// Forwards the adapter pointer to hjn and does nothing else.
    /// </summary>
    internal static unsafe void ReleaseNativeAdapter(NativeAdapter* d) {
        hjn(d);
    }

    /// <summary>
    /// Frees a NodeBlockChunk list from d onward, taking each link before its chunk is released.
    /// </summary>
    internal static unsafe void FreeNodeBlockChain(NodeBlockChunk* d) {
        NodeBlockChunk* pCounted;
        pCounted = d;
        if (d != null) {
            NodeBlockChunk* ptr;
            do {
                ptr = *(NodeBlockChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// The chunk allocated here is placed in front of the current head, as in the other allocators.
    /// </summary>
    internal static unsafe void AllocateNodeBlockChunks(NodeBlockChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)uint.MaxValue < uiElementCount) {
            uiMemoryIncrease = (uint.MaxValue - uiElementCount);
            do {
                NodeBlockChunk* pNewElement;

                pNewElement = (NodeBlockChunk*)malloc(18446744073709551592ul);
                *(NodeBlockChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 1);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            NodeBlockChunk* pNewElement;
            // 32 bytes per element plus the 8-byte link. Three elements need 3 * 32 + 8 = 104
            // bytes.
            pNewElement = (NodeBlockChunk*)malloc(uiElementCount * 32ul + 8);

            *(NodeBlockChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// Returns d unchanged; rList is not consulted.
    /// </summary>
    internal static unsafe LayoutRecord53* AssignNotifyRecord(LayoutRecord53* d, LayoutRecord53* rList) {
        return d;
    }

    internal static unsafe OverlayDescriptor* AssignOverlayDescriptor(OverlayDescriptor* d, OverlayDescriptor* rList) {
        return d;
    }

    /// <summary>
    /// When d and rList are different addresses, hpt is called on d and then hnw on d and rList, in
    /// that order. When they are the same address, both calls are skipped, so assigning a cursor to
    /// itself leaves it untouched. d is returned in both cases.
    /// </summary>
    internal static unsafe NativeBlock32Q* AssignQueryCursor(NativeBlock32Q* d, NativeBlock32Q* rList) {
        if ((int*)rList != (int*)d) {
            hpt((LayoutRecord07*)d);
            hnw((LayoutRecord07*)d, rList);
        }
        return d;
    }

    internal static unsafe LayoutRecord06* AssignQueueItem(LayoutRecord06* d, LayoutRecord06* rList) {
        return d;
    }

    internal static unsafe LayoutRecord55* AssignQueueOutput(LayoutRecord55* d, LayoutRecord55* rList) {
        return d;
    }

    internal static unsafe LayoutRecord56* AssignQueryResult(LayoutRecord56* d, LayoutRecord56* rList) {
        return d;
    }

    internal static unsafe LayoutRecord18* AssignQueueUnit(LayoutRecord18* d, LayoutRecord18* rList) {
        return d;
    }

    internal static unsafe LayoutRecord07* AssignQueryContext(LayoutRecord07* d, LayoutRecord07* rList) {
        return d;
    }

    internal static unsafe RouteObject* AssignRouteObject(RouteObject* d, RouteObject* rList) {
        return d;
    }

    internal static unsafe ReportPacket* AssignReportPacket(ReportPacket* d, ReportPacket* rList) {
        return d;
    }

    /// <summary>
    /// Releases an AllocateSummaryNodeChunks list, newest chunk first. A null d frees nothing.
    /// </summary>
    internal static unsafe void FreeSummaryNodeChain(SummaryNodeChunk* d) {
        SummaryNodeChunk* pCounted;

        pCounted = d;
        if (d != null) {
            SummaryNodeChunk* ptr;
            do {
                ptr = *(SummaryNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// Walks a SessionNodeChunk list through the first-word links, freeing each chunk after saving
    /// its successor.
    /// </summary>
    internal static unsafe void FreeSessionNodeChain(SessionNodeChunk* d) {
        SessionNodeChunk* pCounted;

        pCounted = d;
        if (d != null) {
            SessionNodeChunk* ptr;
            do {
                ptr = *(SessionNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// Frees every SocketNodeChunk from d to the end of the chain.
    /// </summary>
    internal static unsafe void FreeSocketNodeChain(SocketNodeChunk* d) {
        SocketNodeChunk* pCounted;
        pCounted = d;
        if (d != null) {
            SocketNodeChunk* ptr;
            do {
                ptr = *(SocketNodeChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// Pushes new memory at the head, using 112-byte elements.
    /// </summary>
    internal static unsafe void AllocateSummaryNodeChunks(SummaryNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)1227133513 < uiElementCount) {
            uiMemoryIncrease = ((uiElementCount - 1227133514) / 1227133513 + 1);
            do {
                SummaryNodeChunk* pNewElement;
                pNewElement = (SummaryNodeChunk*)malloc(18446744073709551608ul);
                *(SummaryNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 3067833783);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            SummaryNodeChunk* pNewElement;
            // Two elements need 2 * 112 + 8 = 232 bytes, with the first 8 bytes holding the link.
            pNewElement = (SummaryNodeChunk*)malloc(uiElementCount * 112ul + 8);

            *(SummaryNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// Builds the list that FreeSessionNodeChain releases, adding each new chunk at the head.
    /// </summary>
    internal static unsafe void AllocateSessionNodeChunks(SessionNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)2454267026 < uiElementCount) {
            uiMemoryIncrease = ((2454267025 - uiElementCount) / 1840700270 + 1);
            do {
                SessionNodeChunk* pNewElement;

                pNewElement = (SessionNodeChunk*)malloc(18446744073709551608ul);
                *(SessionNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 1840700270);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            SessionNodeChunk* pNewElement;
            // 56 bytes per element plus the 8-byte link. Seven elements need 7 * 56 + 8 = 400
            // bytes.
            pNewElement = (SessionNodeChunk*)malloc(uiElementCount * 56ul + 8);

            *(SessionNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// This allocator feeds the list that FreeSocketNodeChain walks, and it has the largest element
    /// size in this class.
    /// </summary>
    internal static unsafe void AllocateSocketNodeChunks(SocketNodeChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)3054198966 < uiElementCount) {
            uiMemoryIncrease = ((3054198965 - uiElementCount) / 1240768330 + 1);
            do {
                SocketNodeChunk* pNewElement;

                pNewElement = (SocketNodeChunk*)malloc(18446744073709551608ul);
                *(SocketNodeChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 1240768330);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            SocketNodeChunk* pNewElement;
            // 360 bytes per element plus the 8-byte link. A single element already needs 368
            // bytes.
            pNewElement = (SocketNodeChunk*)malloc(uiElementCount * 360ul + 8);

            *(SocketNodeChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// A null string pointer from GetAtlStringText is kept as a null GUID rather than an empty string. Otherwise
    /// the UTF-16 text up to its terminating zero is copied into a new managed string, so the
    /// result does not depend on native memory afterwards.
    /// </summary>
    internal static unsafe VelleVan.Consts.SiSPortalComDongleInfo MarshalPortalComDongleInfo(SiSPortalComDongleInfo* from) {
        ushort* i;
        VelleVan.Consts.SiSPortalComDongleInfo t;
        string a;

        t = new VelleVan.Consts.SiSPortalComDongleInfo();
        // The record pointer itself is reinterpreted as a string reference, so the text is read
        // from the string at the very start of the native record.
        i = GetAtlStringText((AtlStringRef*)from);
        if (i == null) {
            a = null;
        } else {
            a = new string((char*)i);
        }
        t.m_sGUID = a;
        return t;
    }

    /// <summary>
    /// The case record is handed to DestroyAtlString as an AtlCaseRef, so releasing it is entirely
    /// that routine's work.
    /// </summary>
    internal static unsafe void ReleasePortalComCaseInfo(SiSPortalComCaseInfo* d) {
        DestroyAtlString((AtlCaseRef*)d);
    }

    /// <summary>
    /// Works like the dongle conversion but stores the copied text in m_sCaseID. A null text
    /// pointer leaves the field null, while a native string that is empty at once gives an empty
    /// managed string.
    /// </summary>
    internal static unsafe VelleVan.Consts.SiSPortalComCaseInfo MarshalPortalComCaseInfo(SiSPortalComCaseInfo* from) {
        ushort* i;
        VelleVan.Consts.SiSPortalComCaseInfo t;
        string a;

        t = new VelleVan.Consts.SiSPortalComCaseInfo();
        i = GetAtlStringText((AtlStringRef*)from);
        if (i == null) {
            a = null;
        } else {
            a = new string((char*)i);
        }
        t.m_sCaseID = a;
        return t;
    }

    /// <summary>
    /// Returns d as passed; rList has no effect.
    /// </summary>
    internal static unsafe LayoutRecord63* AssignCommandMap(LayoutRecord63* d, LayoutRecord63* rList) {
        return d;
    }

    internal static unsafe CommandNode* AssignCommandNode(CommandNode* d, CommandNode* rList) {
        return d;
    }

    /// <summary>
    /// Frees an AllocateDataAreaChunks list from d onward. A null head does nothing.
    /// </summary>
    internal static unsafe void FreeDataAreaChain(DataAreaChunk* d) {
        DataAreaChunk* pCounted;

        pCounted = d;
        if (d != null) {
            DataAreaChunk* ptr;
            do {
                ptr = *(DataAreaChunk**)pCounted;
                free((void*)pCounted);
                pCounted = ptr;
            } while (ptr != null);
        }
    }

    /// <summary>
    /// Like the other allocators, this one moves *rpHead to the chunk it allocates.
    /// </summary>
    internal static unsafe void AllocateDataAreaChunks(DataAreaChunk** rpHead, uint uiElementCount) {
        uint uiMemoryIncrease;

        if ((uint)1717986918 < uiElementCount) {
            uiMemoryIncrease = ((uiElementCount - 1717986919) / 1717986918 + 1);
            do {
                DataAreaChunk* pNewElement;

                pNewElement = (DataAreaChunk*)malloc(18446744073709551608ul);
                *(DataAreaChunk**)pNewElement = *rpHead;
                *rpHead = pNewElement;
                uiElementCount = (uiElementCount + 2576980378);
                uiMemoryIncrease = (uiMemoryIncrease - 1);
            }
            while (0 < uiMemoryIncrease);
        }

        if (0 < uiElementCount) {
            DataAreaChunk* pNewElement;
            // 40 bytes per element plus the 8-byte link. Three elements need 3 * 40 + 8 = 128
            // bytes.
            pNewElement = (DataAreaChunk*)malloc(uiElementCount * 40ul + 8);

            *(DataAreaChunk**)pNewElement = *rpHead;
            *rpHead = pNewElement;
        }
    }

    /// <summary>
    /// Uses the same guarded two-step as AssignQueryCursor: ivg runs on d first, then ial with d
    /// and rList. Both are skipped for self-assignment.
    /// </summary>
    internal static unsafe NativeBlock32CL* AssignViewGroup(NativeBlock32CL* d, NativeBlock32CL* rList) {
        if ((int*)rList != (int*)d) {
            ivg((NativeLayoutRecord033*)d);
            ial((NativeLayoutRecord033*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// When rList differs from d, ivn is applied to d before iar receives both pointers. Returning
    /// d lets the caller chain on the result.
    /// </summary>
    internal static unsafe NativeBlock32C* AssignValueKeyCache(NativeBlock32C* d, NativeBlock32C* rList) {
        if ((int*)rList != (int*)d) {
            ivn((NativeBloom*)d);
            iar((NativeBloom*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// Calls ivr then iav only when the two addresses differ.
    /// </summary>
    internal static unsafe NativeBlock32AX* AssignVisualNode(NativeBlock32AX* d, NativeBlock32AX* rList) {
        if ((int*)rList != (int*)d) {
            ivr((LayoutRecord40*)d);
            iav((LayoutRecord40*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// Runs ivz on d and then ibc with rList, but only when the two addresses differ.
    /// </summary>
    internal static unsafe NativeBlock32BA* AssignVectorTable(NativeBlock32BA* d, NativeBlock32BA* rList) {
        if ((int*)rList != (int*)d) {
            ivz((LayoutRecord43*)d);
            ibc((LayoutRecord43*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// On distinct addresses, iwo runs on d first and ibn second.
    /// </summary>
    internal static unsafe NativeBlock32CD* AssignWriteBuffer(NativeBlock32CD* d, NativeBlock32CD* rList) {
        if ((int*)rList != (int*)d) {
            iwo((NativeLayoutRecord017*)d);
            ibn((NativeLayoutRecord017*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// Skips iww and ibu when d and rList are the same block.
    /// </summary>
    internal static unsafe NativeBlock32CW* AssignWindowHandle(NativeBlock32CW* d, NativeBlock32CW* rList) {
        if ((int*)rList != (int*)d) {
            iww((NativeLayoutRecord055*)d);
            ibu((NativeLayoutRecord055*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32AG* AssignWorkKey(NativeBlock32AG* d, NativeBlock32AG* rList) {
        if ((int*)rList != (int*)d) {
            ixa((LayoutRecord23*)d);
            iby((LayoutRecord23*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32AY* AssignWorkNode(NativeBlock32AY* d, NativeBlock32AY* rList) {
        if ((int*)rList != (int*)d) {
            ixe((LayoutRecord41*)d);
            icc((LayoutRecord41*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32CG* AssignWorkQueue(NativeBlock32CG* d, NativeBlock32CG* rList) {
        if ((int*)rList != (int*)d) {
            ixi((NativeLayoutRecord023*)d);
            icg((NativeLayoutRecord023*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32CE* AssignWorkTable(NativeBlock32CE* d, NativeBlock32CE* rList) {
        if ((int*)rList != (int*)d) {
            ixm((NativeLayoutRecord019*)d);
            ick((NativeLayoutRecord019*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32X* AssignZoneKey(NativeBlock32X* d, NativeBlock32X* rList) {
        if ((int*)rList != (int*)d) {
            jbi((LayoutRecord14*)d);
            iff((LayoutRecord14*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// Each of these binding helpers first reinterprets d as a layout record type, then calls its
    /// two helpers in a fixed order; jeo runs before ihr here.
    /// </summary>
    internal static unsafe NativeBlock32CN* AssignAbvBinding(NativeBlock32CN* d, NativeBlock32CN* rList) {
        if ((int*)rList != (int*)d) {
            jeo((NativeLayoutRecord037*)d);
            ihr((NativeLayoutRecord037*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32CM* AssignAbyBinding(NativeBlock32CM* d, NativeBlock32CM* rList) {
        if ((int*)rList != (int*)d) {
            jes((NativeLayoutRecord035*)d);
            ihv((NativeLayoutRecord035*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32BH* AssignAcbBinding(NativeBlock32BH* d, NativeBlock32BH* rList) {
        if ((int*)rList != (int*)d) {
            jew((LayoutRecord50*)d);
            ihz((LayoutRecord50*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32BE* AssignAceBinding(NativeBlock32BE* d, NativeBlock32BE* rList) {
        if ((int*)rList != (int*)d) {
            jfa((LayoutRecord47*)d);
            iid((LayoutRecord47*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32AI* AssignAchBinding(NativeBlock32AI* d, NativeBlock32AI* rList) {
        if ((int*)rList != (int*)d) {
            jfe((LayoutRecord25*)d);
            iih((LayoutRecord25*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32AK* AssignAckBinding(NativeBlock32AK* d, NativeBlock32AK* rList) {
        if ((int*)rList != (int*)d) {
            jfi((LayoutRecord27*)d);
            iil((LayoutRecord27*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32BF* AssignAcnBinding(NativeBlock32BF* d, NativeBlock32BF* rList) {
        if ((int*)rList != (int*)d) {
            jfm((LayoutRecord48*)d);
            iip((LayoutRecord48*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32AC* AssignAcqBinding(NativeBlock32AC* d, NativeBlock32AC* rList) {
        if ((int*)rList != (int*)d) {
            jfq((LayoutRecord19*)d);
            iit((LayoutRecord19*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// Runs jfu then iix for distinct addresses. A self-assignment returns d with no calls.
    /// </summary>
    internal static unsafe NativeBlock32AA* AssignActBinding(NativeBlock32AA* d, NativeBlock32AA* rList) {
        if ((int*)rList != (int*)d) {
            jfu((LayoutRecord17*)d);
            iix((LayoutRecord17*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32CC* AssignAcwBinding(NativeBlock32CC* d, NativeBlock32CC* rList) {
        if ((int*)rList != (int*)d) {
            jfy((NativeLayoutRecord015*)d);
            ijb((NativeLayoutRecord015*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32AL* AssignAczBinding(NativeBlock32AL* d, NativeBlock32AL* rList) {
        if ((int*)rList != (int*)d) {
            jgc((LayoutRecord28*)d);
            ijf((LayoutRecord28*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32K* AssignAdcBinding(NativeBlock32K* d, NativeBlock32K* rList) {
        if ((int*)rList != (int*)d) {
            jgg((LayoutRecord01*)d);
            ijj((LayoutRecord01*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32CJ* AssignAdgBinding(NativeBlock32CJ* d, NativeBlock32CJ* rList) {
        if ((int*)rList != (int*)d) {
            jgk((NativeLayoutRecord029*)d);
            ijn((NativeLayoutRecord029*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32CK* AssignAdjBinding(NativeBlock32CK* d, NativeBlock32CK* rList) {
        if ((int*)rList != (int*)d) {
            jgo((NativeLayoutRecord031*)d);
            ijr((NativeLayoutRecord031*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32BJ* AssignAdmBinding(NativeBlock32BJ* d, NativeBlock32BJ* rList) {
        if ((int*)rList != (int*)d) {
            jgs((LayoutRecord52*)d);
            ijv((LayoutRecord52*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32AM* AssignAdpBinding(NativeBlock32AM* d, NativeBlock32AM* rList) {
        if ((int*)rList != (int*)d) {
            jgw((LayoutRecord29*)d);
            ijz((LayoutRecord29*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// jha receives d as a NativeNut before ikd receives d and rList.
    /// </summary>
    internal static unsafe NativeBlock32H* AssignAdsBinding(NativeBlock32H* d, NativeBlock32H* rList) {
        if ((int*)rList != (int*)d) {
            jha((NativeNut*)d);
            ikd((NativeNut*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32BQ* AssignAdvBinding(NativeBlock32BQ* d, NativeBlock32BQ* rList) {
        if ((int*)rList != (int*)d) {
            jhe((LayoutRecord59*)d);
            ikh((LayoutRecord59*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32AN* AssignAdyBinding(NativeBlock32AN* d, NativeBlock32AN* rList) {
        if ((int*)rList != (int*)d) {
            jhi((LayoutRecord30*)d);
            ikl((LayoutRecord30*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32BI* AssignAebBinding(NativeBlock32BI* d, NativeBlock32BI* rList) {
        if ((int*)rList != (int*)d) {
            jhm((LayoutRecord51*)d);
            ikp((LayoutRecord51*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// NativeInfoRomeo is reinterpreted as NativeLadle for both calls, jhq first and ikt second.
    /// </summary>
    internal static unsafe NativeInfoRomeo* AssignAeeBinding(NativeInfoRomeo* d, NativeInfoRomeo* rList) {
        if ((int*)rList != (int*)d) {
            jhq((NativeLadle*)d);
            ikt((NativeLadle*)d, rList);
        }
        return d;
    }

    internal static unsafe NativeBlock32AS* AssignAehBinding(NativeBlock32AS* d, NativeBlock32AS* rList) {
        if ((int*)rList != (int*)d) {
            jhu((LayoutRecord35*)d);
            ikx((LayoutRecord35*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// The last of this run of guarded assigns: jhy runs first, then ilb, and only for distinct
    /// pointers.
    /// </summary>
    internal static unsafe NativeBlock32CI* AssignAekBinding(NativeBlock32CI* d, NativeBlock32CI* rList) {
        if ((int*)rList != (int*)d) {
            jhy((NativeLayoutRecord027*)d);
            ilb((NativeLayoutRecord027*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// Identity assign: d comes back unchanged and rList is never read, so a caller that chains on
    /// the result gets its own target back.
    /// </summary>
    internal static unsafe NativeMold* AssignUrRecord(NativeMold* d, NativeMold* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord033* AssignVeRecord(NativeLayoutRecord033* d, NativeLayoutRecord033* rList) {
        return d;
    }

    internal static unsafe NativeBloom* AssignViRecord(NativeBloom* d, NativeBloom* rList) {
        return d;
    }

    internal static unsafe LayoutRecord40* AssignVlRecord(LayoutRecord40* d, LayoutRecord40* rList) {
        return d;
    }

    internal static unsafe NativeSlag* AssignVoRecord(NativeSlag* d, NativeSlag* rList) {
        return d;
    }

    internal static unsafe LayoutRecord43* AssignVrRecord(LayoutRecord43* d, LayoutRecord43* rList) {
        return d;
    }

    internal static unsafe LayoutRecord49* AssignVwRecord(LayoutRecord49* d, LayoutRecord49* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord017* AssignVzRecord(NativeLayoutRecord017* d, NativeLayoutRecord017* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord049* AssignWcRecord(NativeLayoutRecord049* d, NativeLayoutRecord049* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord055* AssignWfRecord(NativeLayoutRecord055* d, NativeLayoutRecord055* rList) {
        return d;
    }

    internal static unsafe LayoutRecord23* AssignWiRecord(LayoutRecord23* d, LayoutRecord23* rList) {
        return d;
    }

    internal static unsafe LayoutRecord41* AssignWlRecord(LayoutRecord41* d, LayoutRecord41* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord023* AssignWoRecord(NativeLayoutRecord023* d, NativeLayoutRecord023* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord019* AssignWrRecord(NativeLayoutRecord019* d, NativeLayoutRecord019* rList) {
        return d;
    }

    internal static unsafe LayoutRecord16* AssignWvRecord(LayoutRecord16* d, LayoutRecord16* rList) {
        return d;
    }

    /// <summary>
    /// Returns d as is, ignoring rList.
    /// </summary>
    internal static unsafe NativeCrucible* AssignApkRecord(NativeCrucible* d, NativeCrucible* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord059* AssignXaRecord(NativeLayoutRecord059* d, NativeLayoutRecord059* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord057* AssignXdRecord(NativeLayoutRecord057* d, NativeLayoutRecord057* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord025* AssignXgRecord(NativeLayoutRecord025* d, NativeLayoutRecord025* rList) {
        return d;
    }

    internal static unsafe LayoutRecord60* AssignXjRecord(LayoutRecord60* d, LayoutRecord60* rList) {
        return d;
    }

    internal static unsafe NativeDowel* AssignXmRecord(NativeDowel* d, NativeDowel* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord013* AssignXpRecord(NativeLayoutRecord013* d, NativeLayoutRecord013* rList) {
        return d;
    }

    internal static unsafe LayoutRecord20* AssignXsRecord(LayoutRecord20* d, LayoutRecord20* rList) {
        return d;
    }

    internal static unsafe LayoutRecord45* AssignXvRecord(LayoutRecord45* d, LayoutRecord45* rList) {
        return d;
    }

    internal static unsafe LayoutRecord46* AssignXyRecord(LayoutRecord46* d, LayoutRecord46* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord041* AssignYbRecord(NativeLayoutRecord041* d, NativeLayoutRecord041* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord061* AssignYeRecord(NativeLayoutRecord061* d, NativeLayoutRecord061* rList) {
        return d;
    }

    internal static unsafe NativeAnvil* AssignYhRecord(NativeAnvil* d, NativeAnvil* rList) {
        return d;
    }

    internal static unsafe LayoutRecord13* AssignYkRecord(LayoutRecord13* d, LayoutRecord13* rList) {
        return d;
    }

    internal static unsafe LayoutRecord15* AssignYnRecord(LayoutRecord15* d, LayoutRecord15* rList) {
        return d;
    }

    internal static unsafe LayoutRecord09* AssignYqRecord(LayoutRecord09* d, LayoutRecord09* rList) {
        return d;
    }

    internal static unsafe LayoutRecord04* AssignYtRecord(LayoutRecord04* d, LayoutRecord04* rList) {
        return d;
    }

    internal static unsafe LayoutRecord12* AssignYwRecord(LayoutRecord12* d, LayoutRecord12* rList) {
        return d;
    }

    internal static unsafe LayoutRecord05* AssignYzRecord(LayoutRecord05* d, LayoutRecord05* rList) {
        return d;
    }

    internal static unsafe LayoutRecord10* AssignZcRecord(LayoutRecord10* d, LayoutRecord10* rList) {
        return d;
    }

    internal static unsafe LayoutRecord11* AssignZfRecord(LayoutRecord11* d, LayoutRecord11* rList) {
        return d;
    }

    internal static unsafe NativeBillet* AssignZlRecord(NativeBillet* d, NativeBillet* rList) {
        return d;
    }

    internal static unsafe NativeBolt* AssignZoRecord(NativeBolt* d, NativeBolt* rList) {
        return d;
    }

    internal static unsafe NativeHammer* AssignZrRecord(NativeHammer* d, NativeHammer* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord011* AssignZuRecord(NativeLayoutRecord011* d, NativeLayoutRecord011* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord065* AssignZxRecord(NativeLayoutRecord065* d, NativeLayoutRecord065* rList) {
        return d;
    }

    /// <summary>
    /// Performs no copy: the result is always the d pointer passed in.
    /// </summary>
    internal static unsafe NativeTongs* AssignAaaRecord(NativeTongs* d, NativeTongs* rList) {
        return d;
    }

    internal static unsafe LayoutRecord21* AssignAadRecord(LayoutRecord21* d, LayoutRecord21* rList) {
        return d;
    }

    internal static unsafe LayoutRecord22* AssignAagRecord(LayoutRecord22* d, LayoutRecord22* rList) {
        return d;
    }

    internal static unsafe LayoutRecord57* AssignAajRecord(LayoutRecord57* d, LayoutRecord57* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord053* AssignAamRecord(NativeLayoutRecord053* d, NativeLayoutRecord053* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord051* AssignAapRecord(NativeLayoutRecord051* d, NativeLayoutRecord051* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord045* AssignAasRecord(NativeLayoutRecord045* d, NativeLayoutRecord045* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord043* AssignAavRecord(NativeLayoutRecord043* d, NativeLayoutRecord043* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord039* AssignAayRecord(NativeLayoutRecord039* d, NativeLayoutRecord039* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord047* AssignAbbRecord(NativeLayoutRecord047* d, NativeLayoutRecord047* rList) {
        return d;
    }

    internal static unsafe NativeForge* AssignAbeRecord(NativeForge* d, NativeForge* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord021* AssignAbhRecord(NativeLayoutRecord021* d, NativeLayoutRecord021* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord003* AssignAbkRecord(NativeLayoutRecord003* d, NativeLayoutRecord003* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord063* AssignAbnRecord(NativeLayoutRecord063* d, NativeLayoutRecord063* rList) {
        return d;
    }

    internal static unsafe LayoutRecord26* AssignAbqRecord(LayoutRecord26* d, LayoutRecord26* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord037* AssignAbtRecord(NativeLayoutRecord037* d, NativeLayoutRecord037* rList) {
        return d;
    }

    /// <summary>
    /// Returns d unchanged for the apr type.
    /// </summary>
    internal static unsafe apr* AssignAprRecord(apr* d, apr* rList) {
        return d;
    }

    internal static unsafe apt* AssignAptRecord(apt* d, apt* rList) {
        return d;
    }

    internal static unsafe apu* AssignAhuRecord(apu* d, apu* rList) {
        return d;
    }

    internal static unsafe apw* AssignApwRecord(apw* d, apw* rList) {
        return d;
    }

    internal static unsafe apx* AssignApxRecord(apx* d, apx* rList) {
        return d;
    }

    internal static unsafe apy* AssignApyRecord(apy* d, apy* rList) {
        return d;
    }

    internal static unsafe apz* AssignApzRecord(apz* d, apz* rList) {
        return d;
    }

    internal static unsafe aqa* AssignAqaRecord(aqa* d, aqa* rList) {
        return d;
    }

    internal static unsafe aqb* AssignAqbRecord(aqb* d, aqb* rList) {
        return d;
    }

    internal static unsafe aqc* AssignAqcRecord(aqc* d, aqc* rList) {
        return d;
    }

    internal static unsafe aqd* AssignAqdRecord(aqd* d, aqd* rList) {
        return d;
    }

    internal static unsafe aqe* AssignAqeRecord(aqe* d, aqe* rList) {
        return d;
    }

    internal static unsafe aqf* AssignAqfRecord(aqf* d, aqf* rList) {
        return d;
    }

    /// <summary>
    /// Calls iwj on d and then juy with rList, both only when the addresses differ.
    /// </summary>
    internal static unsafe NativeBlock32DC* AssignVvBinding(NativeBlock32DC* d, NativeBlock32DC* rList) {
        if ((int*)rList != (int*)d) {
            iwj((NativeLayoutRecord067*)d);
            juy((NativeLayoutRecord067*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// Under the same guard, ixt runs on d as a NativeWasher before jwa receives both pointers.
    /// </summary>
    internal static unsafe NativeBlock32G* AssignWuBinding(NativeBlock32G* d, NativeBlock32G* rList) {
        if ((int*)rList != (int*)d) {
            ixt((NativeWasher*)d);
            jwa((NativeWasher*)d, rList);
        }
        return d;
    }

    /// <summary>
    /// Returns d without touching rList.
    /// </summary>
    internal static unsafe NativeSpike* AssignHcRecord(NativeSpike* d, NativeSpike* rList) {
        return d;
    }

    internal static unsafe LayoutRecord37* AssignAokRecord(LayoutRecord37* d, LayoutRecord37* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord072* AssignAoqRecord(NativeLayoutRecord072* d, NativeLayoutRecord072* rList) {
        return d;
    }

    internal static unsafe NativeLayoutRecord001* AssignAosRecord(NativeLayoutRecord001* d, NativeLayoutRecord001* rList) {
        return d;
    }

    internal static unsafe LayoutRecord02* AssignAoyRecord(LayoutRecord02* d, LayoutRecord02* rList) {
        return d;
    }

    /// <summary>
    /// Like every plain Assign in this class, this returns d with no copying from rList.
    /// </summary>
    internal static unsafe NativeIngot* AssignApaRecord(NativeIngot* d, NativeIngot* rList) {
        return d;
    }
}
